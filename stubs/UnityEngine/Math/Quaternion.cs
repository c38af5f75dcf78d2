/*
 * Engine stand-in for Unity's Quaternion: a unit rotation with Euler angles in Unity's order (z, then
 * x, then y, in degrees), angle-axis construction, composition, rotating vectors, inverse and the
 * linear and spherical interpolations.
 */
using System;

namespace UnityEngine {
	/// <summary>
	/// Unlike Unity's Quaternion, this stub defines no == or != operator, so two rotations cannot
	/// be compared with == here; Unity treats rotations as equal when their dot product is within a
	/// small epsilon of 1.
	/// </summary>
	[Serializable]
	public struct Quaternion {
		public float x;
		public float y;
		public float z;
		public float w;

		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

		public static Quaternion AngleAxis(float angle, Vector3 axis) {
			Vector3 n = axis.normalized;
			double half = angle * Mathf.Deg2Rad * 0.5;
			float s = (float)Math.Sin(half);
			return new Quaternion(n.x * s, n.y * s, n.z * s, (float)Math.Cos(half));
		}

		public static Quaternion Euler(float x, float y, float z) {
			return AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);
		}

		public static Quaternion Euler(Vector3 euler) { return Euler(euler.x, euler.y, euler.z); }

		// The angles that Euler turns back into this rotation, each in [0, 360).
		public Vector3 eulerAngles {
			get {
				float m12 = 2 * (y * z - w * x);
				float ex, ey, ez;
				if (Math.Abs(m12) < 0.99999f) {
					ex = (float)Math.Asin(-m12);
					ey = (float)Math.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y));
					ez = (float)Math.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z));
				}
				else {
					ex = (float)(m12 < 0 ? Math.PI / 2 : -Math.PI / 2);
					ey = (float)Math.Atan2(-2 * (x * z - w * y), 1 - 2 * (y * y + z * z));
					ez = 0;
				}
				return new Vector3(Mathf.Repeat(ex * Mathf.Rad2Deg, 360), Mathf.Repeat(ey * Mathf.Rad2Deg, 360), Mathf.Repeat(ez * Mathf.Rad2Deg, 360));
			}
		}

		public static Quaternion Inverse(Quaternion q) { return new Quaternion(-q.x, -q.y, -q.z, q.w); }

		public static float Dot(Quaternion a, Quaternion b) { return a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w; }

		public static Quaternion Lerp(Quaternion a, Quaternion b, float t) {
			t = Mathf.Clamp01(t);
			float sign = Dot(a, b) < 0 ? -1 : 1;
			Quaternion q = new Quaternion(a.x + (sign * b.x - a.x) * t, a.y + (sign * b.y - a.y) * t,
				a.z + (sign * b.z - a.z) * t, a.w + (sign * b.w - a.w) * t);
			float length = (float)Math.Sqrt(Dot(q, q));
			return new Quaternion(q.x / length, q.y / length, q.z / length, q.w / length);
		}

		public static Quaternion Slerp(Quaternion a, Quaternion b, float t) {
			t = Mathf.Clamp01(t);
			float cos = Dot(a, b);
			if (cos < 0) {
				cos = -cos;
				b = new Quaternion(-b.x, -b.y, -b.z, -b.w);
			}
			if (cos > 0.9995f) {
				return Lerp(a, b, t);
			}
			double angle = Math.Acos(cos);
			float sa = (float)(Math.Sin((1 - t) * angle) / Math.Sin(angle));
			float sb = (float)(Math.Sin(t * angle) / Math.Sin(angle));
			return new Quaternion(a.x * sa + b.x * sb, a.y * sa + b.y * sb, a.z * sa + b.z * sb, a.w * sa + b.w * sb);
		}

		public static Quaternion operator *(Quaternion a, Quaternion b) {
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator *(Quaternion q, Vector3 v) {
			// v + 2w (q x v) + 2 q x (q x v), with q the vector part
			float tx = 2 * (q.y * v.z - q.z * v.y);
			float ty = 2 * (q.z * v.x - q.x * v.z);
			float tz = 2 * (q.x * v.y - q.y * v.x);
			return new Vector3(v.x + q.w * tx + q.y * tz - q.z * ty,
				v.y + q.w * ty + q.z * tx - q.x * tz,
				v.z + q.w * tz + q.x * ty - q.y * tx);
		}
	}
}

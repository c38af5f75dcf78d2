/*
 * Engine stand-in for Unity's Vector3: a 3D vector with the arithmetic, lengths, interpolation and
 * critically damped SmoothDamp the game and the transform hierarchy use.
 */
using System;

namespace UnityEngine {
	[Serializable]
	public struct Vector3 {
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public Vector3(float x, float y) { this.x = x; this.y = y; z = 0; }

		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public static Vector3 down { get { return new Vector3(0, -1, 0); } }
		public static Vector3 right { get { return new Vector3(1, 0, 0); } }

		public float sqrMagnitude { get { return x * x + y * y + z * z; } }
		public float magnitude { get { return (float)Math.Sqrt(sqrMagnitude); } }
		public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }

		public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { t = Mathf.Clamp01(t); return a + (b - a) * t; }
		public static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }

		// Moves towards target like a critically damped spring that reaches it in about smoothTime
		// seconds, over this frame's Time.deltaTime.
		public static Vector3 SmoothDamp(Vector3 current, Vector3 target, ref Vector3 currentVelocity, float smoothTime) {
			float deltaTime = Time.deltaTime;
			float omega = 2f / Mathf.Max(0.0001f, smoothTime);
			float k = omega * deltaTime;
			float decay = 1f / (1f + k + 0.48f * k * k + 0.235f * k * k * k);
			Vector3 change = current - target;
			Vector3 temp = (currentVelocity + change * omega) * deltaTime;
			currentVelocity = (currentVelocity - temp * omega) * decay;
			Vector3 output = target + (change + temp) * decay;
			if (Dot(target - current, output - target) > 0) {
				output = target;
				currentVelocity = zero;
			}
			return output;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator *(float d, Vector3 a) { return a * d; }
		public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
		public static bool operator ==(Vector3 a, Vector3 b) { return (a - b).sqrMagnitude < 1e-10f; }
		public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
		public override bool Equals(object other) { return other is Vector3 v && x == v.x && y == v.y && z == v.z; }
		/// <summary>
		/// HashCode.Combine is seeded randomly per process, so in this stub a vector's hash changes
		/// from run to run; Unity's Vector3 hash is a fixed mix of the components' own hashes.
		/// </summary>
		public override int GetHashCode() { return HashCode.Combine(x, y, z); }
		public override string ToString() { return string.Format("({0:F2}, {1:F2}, {2:F2})", x, y, z); }
	}
}

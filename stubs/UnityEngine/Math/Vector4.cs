/*
 * Engine stand-in for Unity's Vector4: four floats passed to shader properties, built from a Vector3
 * (w = 0) where the game hands one over.
 */
using System;

namespace UnityEngine {
	[Serializable]
	public struct Vector4 {
		public float x;
		public float y;
		public float z;
		public float w;

		public Vector4(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		public static Vector4 zero { get { return new Vector4(0, 0, 0, 0); } }

		public static Vector4 operator *(Vector4 a, float d) { return new Vector4(a.x * d, a.y * d, a.z * d, a.w * d); }
		public static implicit operator Vector4(Vector3 v) { return new Vector4(v.x, v.y, v.z, 0); }
	}
}

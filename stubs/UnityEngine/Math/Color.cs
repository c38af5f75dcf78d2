/*
 * Engine stand-in for Unity's Color: red, green, blue and alpha as floats (integer arguments are
 * stored as they are, not divided by 255), with the clamped interpolation the game uses.
 */
using System;

namespace UnityEngine {
	[Serializable]
	public struct Color {
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }

		public static Color black { get { return new Color(0, 0, 0, 1); } }
		public static Color white { get { return new Color(1, 1, 1, 1); } }

		public static Color Lerp(Color from, Color to, float t) {
			t = Mathf.Clamp01(t);
			return new Color(from.r + (to.r - from.r) * t, from.g + (to.g - from.g) * t, from.b + (to.b - from.b) * t, from.a + (to.a - from.a) * t);
		}
	}
}

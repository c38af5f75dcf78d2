/*
 * Engine stand-in for Unity's Mathf: the float helpers the game uses (clamping, interpolation,
 * wrapping, comparisons) and a 2D gradient noise in [0, 1] for PerlinNoise.
 */
using System;

namespace UnityEngine {
	public struct Mathf {
		public const float Deg2Rad = (float)(Math.PI / 180);
		public const float Rad2Deg = (float)(180 / Math.PI);

		public static float Abs(float f) { return Math.Abs(f); }
		public static float Pow(float f, float p) { return (float)Math.Pow(f, p); }
		public static float Atan2(float y, float x) { return (float)Math.Atan2(y, x); }
		public static float Min(float a, float b) { return a < b ? a : b; }
		public static int Min(int a, int b) { return a < b ? a : b; }
		public static float Min(params float[] values) { float min = values[0]; foreach (float v in values) { min = Min(min, v); } return min; }
		public static float Max(float a, float b) { return a > b ? a : b; }
		public static int Max(int a, int b) { return a > b ? a : b; }
		public static float Clamp(float value, float min, float max) { return value < min ? min : value > max ? max : value; }
		public static float Clamp01(float value) { return Clamp(value, 0, 1); }
		public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }

		public static bool Approximately(float a, float b) {
			return Math.Abs(b - a) < Math.Max(1e-6f * Math.Max(Math.Abs(a), Math.Abs(b)), float.Epsilon * 8);
		}

		// Wraps t into [0, length).
		public static float Repeat(float t, float length) { return Clamp(t - (float)Math.Floor(t / length) * length, 0, length); }

		// Runs t up to length and back down again.
		public static float PingPong(float t, float length) { t = Repeat(t, length * 2); return length - Math.Abs(t - length); }

		// Gradient noise: a pseudo-random unit gradient at each integer lattice point, blended with a
		// quintic fade; equal inputs give equal outputs and integer points give 0.5.
		public static float PerlinNoise(float x, float y) {
			int ix = (int)Math.Floor(x), iy = (int)Math.Floor(y);
			float fx = x - ix, fy = y - iy;
			float u = fx * fx * fx * (fx * (fx * 6 - 15) + 10), v = fy * fy * fy * (fy * (fy * 6 - 15) + 10);
			float bottom = Gradient(ix, iy, fx, fy) + (Gradient(ix + 1, iy, fx - 1, fy) - Gradient(ix, iy, fx, fy)) * u;
			float top = Gradient(ix, iy + 1, fx, fy - 1) + (Gradient(ix + 1, iy + 1, fx - 1, fy - 1) - Gradient(ix, iy + 1, fx, fy - 1)) * u;
			return Clamp01(0.5f + (bottom + (top - bottom) * v) * 0.7071f);
		}

		private static float Gradient(int ix, int iy, float dx, float dy) {
			uint h = (uint)(ix * 73856093 ^ iy * 19349663);
			h = (h ^ (h >> 13)) * 0x5bd1e995;
			double angle = ((h ^ (h >> 15)) & 7) * Math.PI / 4;
			return (float)(Math.Cos(angle) * dx + Math.Sin(angle) * dy);
		}
	}
}

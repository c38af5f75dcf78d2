/*
 * Engine stand-in for Unity's Random: uniform pseudo-random numbers from one shared generator.
 */
namespace UnityEngine {
	public static class Random {
		private static readonly System.Random Generator = new System.Random();

		// In [0, 1).
		public static float value { get { return (float)Generator.NextDouble(); } }

		public static float Range(float min, float max) { return min + (max - min) * value; }

		// max is excluded.
		public static int Range(int min, int max) { return min < max ? Generator.Next(min, max) : min; }
	}
}

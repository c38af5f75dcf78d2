/*
 * Engine stand-in for Unity's Random: uniform pseudo-random numbers from one shared generator.
 */
namespace UnityEngine {
	public static class Random {
		private static readonly System.Random Generator = new System.Random();

		// In [0, 1).
		public static float value { get { return (float)Generator.NextDouble(); } }
	}
}

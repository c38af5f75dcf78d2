/*
 * One random number generator shared by the whole game, for ints and floats in a range.
 */
using System;

namespace Renrebex.Util {

  public static class StaticRandom {
    private static readonly Random Random = new Random();

    /// <summary>
    /// Returns an int from minInclusive up to, but not including, maxExclusive.
    /// </summary>
    public static int Next(int minInclusive, int maxExclusive) {
      return Random.Next(minInclusive, maxExclusive);
    }

    /// <summary>
    /// Returns a float from min up to max.
    /// </summary>
    public static float NextFloat(float min, float max) {
      return min + (float) Random.NextDouble() * (max - min);
    }
  }
}

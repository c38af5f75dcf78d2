/*
 * Linear remapping helpers between numeric ranges.
 */
using UnityEngine;

namespace Renrebex.MiniGame.DiscSlide
{
    public static class MathUtils
    {
        /// <summary>
        /// Unclamped mapping. For example, 5 in 0..10 mapped to 100..200 gives 150.
        /// </summary>
        public static float RemapValue(float value, float a1, float a2, float b1, float b2)
        {
            return b1 + (value - a1) * (b2 - b1) / (a2 - a1);
        }

        public static float RemapValue(float value, float min, float max)
        {
            // Clamps first and then normalizes to 0..1. For example, 15 in 10..20 gives 0.5, and
            // 25 gives 1.
            return (Mathf.Clamp(value, min, max) - min) / (max - min);
        }
    }
}

/*
 * Random boolean helpers built on UnityEngine.Random.value.
 */
using UnityEngine;

namespace Utils
{
    public static class Rand
    {
        public static bool Bool()
        {
            return Random.value > 0.5f;
        }

        public static bool Bool(float chance)
        {
            // Chance 0.25 is true about a quarter of the time.
            return Random.value < chance;
        }
    }
}

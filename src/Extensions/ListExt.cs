/*
 * Extension helpers for lists: a check that treats null as empty, and picking a random element
 * with Unity's generator or a given System.Random.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace Extensions
{
    public static class ListExt
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool IsEmpty<T>(this List<T> list) => list == null || list.Count == 0;

        /// <summary>
        /// Unity's integer Range excludes its upper bound. For Count 3 it gives an index from 0 to
        /// 2. A null or empty list throws instead of returning a default.
        /// </summary>
        public static T GetRandom<T>(this IList<T> list)
        {
            if (list == null || list.Count == 0)
                throw new InvalidOperationException("Empty list");

            return list[UnityEngine.Random.Range(0, list.Count)];
        }

        /// <summary>
        /// Draws from the given System.Random, so the same seed gives the same sequence of picks.
        /// </summary>
        public static T GetRandom<T>(this IList<T> list, System.Random random)
        {
            if (list == null || list.Count == 0)
                throw new InvalidOperationException("Empty list");

            return list[random.Next(0, list.Count)];
        }
    }
}

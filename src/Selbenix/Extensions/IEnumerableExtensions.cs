/*
 * LINQ-style helpers for any sequence: a side-effecting ForEach, single-item Append and Except,
 * random picking, and shuffling. GetRandom reuses the array version in ArrayExtensions, while
 * Shuffle draws from Unity's random generator instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Selbenix.Extensions
{
    public static class IEnumerableExtensions
    {
        public static void ForEach<T>(this IEnumerable<T> enumerable, Action<T> action) {
            foreach (var anObject in enumerable) {
                action(anObject);
            }
        }
        
        public static IEnumerable<T> Append<T>(this IEnumerable<T> enumerable, T item){
            return enumerable.Concat(new[]{item});
        }

        /// <summary>
        /// This call binds to LINQ's set-based Except, so the result also drops repeated copies of
        /// the remaining items. For {a, a, b} without b, the result is {a}.
        /// </summary>
        public static IEnumerable<T> Except<T>(this IEnumerable<T> enumerable, T item){
            return enumerable.Except(new[]{item});
        }

        /// <summary>
        /// Copies the whole sequence into an array first, so each call enumerates the source
        /// completely. An empty source throws from the array version.
        /// </summary>
        public static T GetRandom<T>(this IEnumerable<T> enumerable){
            return enumerable.ToArray().GetRandom();
        }

        /// <summary>
        /// A Fisher–Yates shuffle on a copied list, so the source is left unchanged. Position i
        /// swaps with a random index from i to count-1, because Unity's integer Range excludes its
        /// upper bound. This lets {a,b,c} come out in any of its six orders.
        /// </summary>
        public static IEnumerable<T> Shuffle<T>(this IEnumerable<T> enumerable)
        {
            var list = enumerable.ToList();
            var count = list.Count;
            for (int i = 0; i < count - 1; i++)
            {
                var idRandom = UnityEngine.Random.Range(i, count);
                T tmp = list[i];
                list[i] = list[idRandom];
                list[idRandom] = tmp;
            }
            return list;
        }
    }
}

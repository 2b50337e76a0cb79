/*
 * Extension helpers over plain arrays: joining items into one string, linear membership tests,
 * random picking through one shared System.Random, and element-by-element comparison. ContainsAll
 * builds on Contains, so both compare with Equals rather than by reference.
 */
using System;

namespace Selbenix.Extensions
{
    public static class ArrayExtensions
    {
        /// <summary>
        /// One static generator serves every GetRandom call, so picks made in quick succession are
        /// drawn from a single sequence.
        /// </summary>
        private static readonly Random random = new Random();

        /// <summary>
        /// The first item starts the string and every later item is prefixed by separator. For {1,
        /// 2, 3} with ", " the result is "1, 2, 3", and an empty array gives an empty string.
        /// </summary>
        public static string Join(this object[] objectArray, string separator)
        {
            string result = null;

            foreach (var obj in objectArray)
            {
                if (result == null)
                    result = obj.ToString();
                else
                    result += separator + obj;
            }
            return result ?? string.Empty;
        }

        public static bool Contains<T>(this T[] array, T obj)
        {
            for (var index = 0; index < array.Length; index++)
            {
                if (Equals(obj, array[index]))
                    return true;
            }
            return false;
        }

        public static bool ContainsAll<T>(this T[] array, T[] objs)
        {
            for (var index = 0; index < objs.Length; index++)
            {
                var obj = objs[index];
                if (!array.Contains(obj))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Next(Length) returns 0 to Length-1, so every slot is equally likely. On an empty array
        /// Next(0) returns 0, and indexing slot 0 throws.
        /// </summary>
        public static T GetRandom<T>(this T[] array)
        {
            return array[random.Next(array.Length)];
        }

        /// <summary>
        /// The same reference returns true at once. Otherwise the lengths must match and each pair
        /// must CompareTo zero in order, so {1,2} against {2,1} is false.
        /// </summary>
        public static bool ContentEquals<T>(this T[] array, T[] other) where T: IComparable, IComparable<T>
        {
            if (array == other)
                return true;

            if (array.Length != other.Length)
                return false;

            for (var index = 0; index < array.Length; index++)
            {
                if (array[index].CompareTo(other[index]) != 0) return false;
            }

            return true;
        }
    }
}

// Lower-case sequence helpers called across the game: case-aware string lookups, random picks,
// shuffling, forEach and distinctBy.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Selbenix
{
    public static class CollectionExtension
    {
        #region Strings
        public static bool contains(this IEnumerable<string> _list, string _item, bool _caseSensitive = true)
        {
            return _list.Any(s => s.isEqual(_item, _caseSensitive));
        }

        /// <summary>
        /// Index of the first item equal to _item, ignoring case, or -1.
        /// </summary>
        public static int indexOfIgnoreCase(this IEnumerable<string> _list, string _item)
        {
            return _list.indexOfIgnoreCase(_item, 0, _list.Count());
        }

        /// <summary>
        /// Like List.IndexOf(item, index, count): looks at _count items from _startIndex and returns
        /// the index in the whole list, or -1.
        /// </summary>
        public static int indexOfIgnoreCase(this IEnumerable<string> _list, string _item, int _startIndex, int _count)
        {
            for (int i = _startIndex; i < _startIndex + _count; i++)
            {
                if (_list.ElementAt(i).isEqual(_item, false))
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Same items in the same order.
        /// </summary>
        public static bool areEquals(this IEnumerable<string> _list, IEnumerable<string> _other, bool _caseSensitive = true)
        {
            return _list.SequenceEqual(_other, _caseSensitive ? StringComparer.Ordinal : StringComparer.OrdinalIgnoreCase);
        }
        #endregion

        #region Sequences
        /// <summary>
        /// One item picked uniformly with Unity's random generator, or the default value when empty.
        /// </summary>
        public static T random<T>(this IEnumerable<T> _source)
        {
            List<T> list = _source.ToList();
            return list.Count == 0 ? default(T) : list[UnityEngine.Random.Range(0, list.Count)];
        }

        public static T random<T>(this IEnumerable<T> _source, Func<T, bool> _predicate)
        {
            return _source.Where(_predicate).random();
        }

        /// <summary>
        /// A shuffled copy (a list, so enumerating it twice gives the same order).
        /// </summary>
        public static IEnumerable<T> shuffle<T>(this IEnumerable<T> _source)
        {
            return Extensions.IEnumerableExtensions.Shuffle(_source);
        }

        public static void forEach<T>(this IEnumerable<T> _source, Action<T> _action)
        {
            Extensions.IEnumerableExtensions.ForEach(_source, _action);
        }

        /// <summary>
        /// Keeps the first item of each key, in order.
        /// </summary>
        public static IEnumerable<T> distinctBy<T, TKey>(this IEnumerable<T> _source, Func<T, TKey> _key)
        {
            return _source.GroupBy(_key).Select(g => g.First());
        }
        #endregion
    }
}

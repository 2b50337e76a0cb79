// Enum helpers: every value of an enum type, and a flag test.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Selbenix
{
    public static class EnumExtension
    {
        #region Enum
        public static IEnumerable<T> GetValues<T>() where T : Enum
        {
            return Enum.GetValues(typeof(T)).Cast<T>();
        }

        public static bool hasFlag(this Enum _value, Enum _flag)
        {
            return _value.HasFlag(_flag);
        }
        #endregion
    }
}

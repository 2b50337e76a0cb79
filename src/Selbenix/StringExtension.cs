// String helpers called across the game: comparisons with a case flag (false ignores case), the
// case of a piece id, and the localized text of a key.
using System;
using Selbenix.M_Localization;

namespace Selbenix
{
    public static class StringExtension
    {
        #region Comparisons
        public static bool isEqual(this string _str, string _other, bool _caseSensitive = true)
        {
            return string.Equals(_str, _other, _caseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Compares with the enum value's name, e.g. a tag part with GameManager.appName.
        /// </summary>
        public static bool isEqual(this string _str, Enum _other, bool _caseSensitive = true)
        {
            return _str.isEqual(_other.ToString(), _caseSensitive);
        }

        public static bool contains(this string _str, string _part, bool _caseSensitive = true)
        {
            return _str.IndexOf(_part, _caseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase) >= 0;
        }

        /// <summary>
        /// True when the string has no lower-case letter, e.g. the id "A" of an upper-case letter piece.
        /// </summary>
        public static bool isUpper(this string _str)
        {
            return _str == _str.ToUpper();
        }
        #endregion

        #region Localization
        public static string getLocalizedText(this string _key, bool _applyCustomTags = true)
        {
            return LocalizationManager.getLocalizedText(_key, _applyCustomTags);
        }
        #endregion
    }
}

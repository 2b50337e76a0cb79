/*
 * Converts a string to upper or lower case according to the display_letter_uppercase preference,
 * passing true as its default.
 */
using UnityEngine;
using Selbenix.Utils;

namespace Selbenix.M_Literacy
{
    public static class StringLiteracyExtension
    {
        public static string getCaseDependingOnSettings(this string _str)
        {
            bool uppercase = PlayerPrefsUtility.get<bool>("display_letter_uppercase", true);
            return uppercase ? _str.ToUpper() : _str.ToLower();
        }
    }
}

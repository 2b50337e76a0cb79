/*
 * Keeps the activity language in PlayerPrefs under its own key, apart from the main language;
 * reading falls back to LocalizationManager's default activity language when nothing is stored.
 */
namespace Selbenix.M_Localization
{
    using Selbenix.Utils;
    using UnityEngine;

    /// <summary>
    /// Allow to set a differenciate language for activity. 
    /// </summary>
    public class ActivityLocalization : MonoBehaviour
    {
        public LanguageCode language
        {
            get
            {
                return PlayerPrefsUtility.get("current_activity_language", LocalizationManager.defaultActivityLanguage);
            }
        }

        /// <summary>
        /// Initalize activity language
        /// </summary>
        public void initLanguage()
        {
            // Only an already stored value is written back; with no key, nothing is saved and the
            // getter keeps returning the default.
            if (PlayerPrefsUtility.has("current_activity_language"))
            {
                changeLanguage(language);
            }
        }

        public void changeLanguage(LanguageCode _language)
        {
            PlayerPrefsUtility.set("current_activity_language", _language);
        }
    }
}

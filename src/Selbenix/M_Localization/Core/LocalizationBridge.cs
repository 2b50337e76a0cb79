namespace Selbenix.M_Localization.Core
{
    using System.Collections.Generic;
    using Selbenix.Utils;
    using UnityEngine;

    /// <summary>
    /// Simple object that replace the language with another
    /// </summary>
    public class LocalizationBridge : MonoBehaviour
    {
        #region INTERNAL

        /// <summary>
        /// List containing the correspondance between two languages.
        /// </summary>
        [SerializeField]
        private List<LanguageCodeMatch> listOfLanguageMatch;

        /// <summary>
        /// Change the language of Main depending on the one found on PlayerPrefs.
        /// </summary>
        private void Awake()
        {
            LanguageCode currentLanguage = PlayerPrefsUtility.get("current_language", LocalizationManager.defaultMainLanguage);
            LanguageCodeMatch match = this.listOfLanguageMatch.Find(m => m.languageSource == currentLanguage);

            if (match != null)
            {
                LocalizationManager.changeMainLanguage(match.languageDestination);
            }
        }
        #endregion
    }
}

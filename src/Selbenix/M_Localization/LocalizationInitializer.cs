namespace Selbenix.M_Localization
{
    using System;
    using System.Collections.Generic;
    using Selbenix.M_Localization.Core;
    using Selbenix.Utils;
    using UnityEngine;

    /// <summary>
    /// Create this class to init the localization script. It's not included it to NorvovelApp because we need to have a way to access it correctly.
    /// As this is not a NorvovelBaseClass, please initialize it in the Awake method.
    /// </summary>
    public class LocalizationInitializer : MonoBehaviour
    {
        public static event Action onInit;

        #region INTERNAL

        /// <summary>
        /// Set the languages correspondances.
        /// </summary>
        [SerializeField]
        private List<SystemLanguageMatch> listOfLanguageMatch;

        private void Start()
        {
            LocalizationManager.initLocalization(new Action(() =>
            {
                if (PlayerPrefsUtility.has("current_language"))
                {
                    LocalizationManager.changeMainLanguage(PlayerPrefsUtility.get("current_language", LocalizationManager.defaultMainLanguage));
                }
                else
                {
                    SystemLanguageMatch match = this.listOfLanguageMatch.Find(m => m.system == Application.systemLanguage);

                    if (match != null)
                    {
                        LocalizationManager.changeMainLanguage(match.localization);
                    }
                    else
                    {
                        LocalizationManager.changeMainLanguage(LocalizationManager.defaultMainLanguage);
                    }
                }

                if (onInit != null)
                {
                    onInit();
                }
            }));
        }
        #endregion
    }
}

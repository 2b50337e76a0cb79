namespace Selbenix.M_Localization.LanguageChanger
{
    using UnityEngine;

    /// <summary>
    /// Configuration for Activity Language Changer that change language of activity ONLY.
    /// </summary>
    public class ActivityLanguageChangerConfiguration : MonoBehaviour, ILanguageChangerConfiguration
    {
        /// <summary>
        /// The language used by the activity.
        /// </summary>
        /// <returns>The activity language code.</returns>
        public LanguageCode language
        {
            get
            {
                return LocalizationManager.activityLanguage;
            }

            set
            {
                LocalizationManager.changeActivityLanguage(value);
            }
        }
    }
}

namespace Selbenix.M_Localization.LanguageChanger
{
    using UnityEngine;

    /// <summary>
    /// Configuration for Main Language Changer that change language of game.
    /// </summary>
    public class MainLanguageChangerConfiguration : MonoBehaviour, ILanguageChangerConfiguration
    {
        /// <summary>
        /// The language used to display application.
        /// </summary>
        /// <returns>The main language code.</returns>
        public LanguageCode language
        {
            get
            {
                return LocalizationManager.mainLanguage;
            }

            set
            {
                LocalizationManager.changeMainLanguage(value);
            }
        }
    }
}

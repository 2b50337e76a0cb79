namespace Selbenix.M_Localization.LanguageChanger
{
    using System;
    using System.Linq;
    using UnityEngine;
    using UnityEngine.UI;

    /// <summary>
    /// Class that manage the current language by using the NorvovelButtonGroup system. Contains an ILanguageChangerConfiguration.
    /// </summary>
    public class LanguageChanger : MonoBehaviour
    {
        [SerializeField]
        private NorvovelButtonGroup _norvovelButtonGroup;
        #region INTERNAL

        /// <summary>
        /// The Configuration which use for manage the LanguageChange.
        /// </summary>
        private ILanguageChangerConfiguration configuration;

        /// <summary> Get the NorvovelButtonGroup. </summary>
        /// <returns>The Norvovel Buttons Group.</returns>
        private NorvovelButtonGroup norvovelButtonGroup
        {
            get
            {
                return this._norvovelButtonGroup;
            }
        }

        /// <summary>
        /// On start, grab the ILanguageChangerConfiguration and Activate the correct button (language)
        /// </summary>
        public void Start()
        {
            this.configuration = GetComponent<ILanguageChangerConfiguration>();
            if (this.configuration == null)
            {
                Debug.LogError("No configuration found to change language");
            }
            this.activateButton();
        }
        #endregion

        /// <summary>
        /// Set the language from a norvovelButton. Ex : en_GB.
        /// </summary>
        /// <param name="_norvovelButton">The NorvovelButton used to change language.</param>
        public void setLanguage(NorvovelButton _norvovelButton)
        {
            this.norvovelButtonGroup.setAllBtnOff();
            _norvovelButton.setIsOn(true);

            LanguageCode language;
            try
            {
                language = (LanguageCode)Enum.Parse(typeof(LanguageCode), _norvovelButton.name);
            }
            catch (Exception)
            {
                Debug.LogWarning("language " + _norvovelButton.name + " not found");
                language = LanguageCode.en_GB;
            }

            this.configuration.language = language;
        }

        /// <summary>
        /// Activate the correct button (language) depending on the ILanguageChangerConfiguration's language.
        /// </summary>
        private void activateButton()
        {
            this.norvovelButtonGroup.setAllBtnOff();
            this.norvovelButtonGroup.buttons.First(btn => btn.name.isEqual(this.configuration.language)).setIsOn(true);
        }
    }
}

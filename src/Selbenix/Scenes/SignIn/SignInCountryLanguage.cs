/*
 * Runs the country and language step: a country dropdown filled from a JSON asset, with a
 * separator between two lists, plus a group of language buttons. Each choice is written into
 * SignIn.userSignIn and saved to the account straight away. The next arrow lights up once both
 * choices are valid, and onClickNext checks them again, marks what is missing and moves on.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using System;
using Selbenix.M_Server;

namespace Selbenix.Scenes.SignIn
{
    public class SignInCountryLanguage : MonoBehaviour
    {
        private const string SEPARATOR = "——————————";

        [Header("Current Step")]
        [SerializeField] private StateSignIn panelSignIn;

        [Header("Control Before Next")]
        [SerializeField] private List<NorvovelImage> listCheckBoxLanguage;
        [SerializeField] private NorvovelImage btnArrowNext;
        [SerializeField] private Dropdown dropdownCountry;

        [Header("Others")]
        [SerializeField] private NorvovelButtonGroup groupLanguage;
        [SerializeField] private TextAsset countryJson;

        private int indexSeparator;
        private string countryUser;
        private bool isFrench;

        #region Unity Methods 
        private void Start()
        {
            SignInCountries signInCountries = JsonUtility.FromJson<SignInCountries>(countryJson.text);
            dropdownCountry.AddOptions(signInCountries.countriesTop);
            dropdownCountry.options.Add(new Dropdown.OptionData(SEPARATOR));
            // Index of the separator. For example, with one option already in the dropdown and
            // five top countries, it is 6; choosing it counts as no country.
            indexSeparator = dropdownCountry.options.Count - 1;
            dropdownCountry.AddOptions(signInCountries.countriesBottom);
        }

        private void OnEnable()
        {
            SignIn.instance.initiateCurrentStep(panelSignIn);

        }

        #endregion


        #region Intern Methods
        public void onClickCheckBoxLanguage(NorvovelButton _activeButton)
        {
            // French when the pressed button's name contains "french" in any letter case, English
            // otherwise.
            isFrench = _activeButton.name.ToLower().Contains("french") ;
            SignIn.instance.setImagesValid(listCheckBoxLanguage, true);

            SignIn.instance.userSignIn.language = isFrench ?  "FR_FR" : "EN_GB";
            SignIn.instance.updateKeychain();
            checkIfCanGoNext();
        }

        /// <summary>
        /// Lights the arrow only when a language is active and the country is neither index 0 nor
        /// the separator; nothing here turns it back off.
        /// </summary>
        private void checkIfCanGoNext()
        {
            if (groupLanguage.hasButtonActive())
            {
                if (dropdownCountry.value != 0 && dropdownCountry.value != indexSeparator)
                {
                    SignIn.instance.changeArrowStatus(btnArrowNext, true);
                }
            }
        }

        public void onClickNext()
        {
            if (!groupLanguage.hasButtonActive())
            {

                SignIn.instance.setImagesValid(listCheckBoxLanguage, false);
            }
            else
            {
                // Index 0 and the separator count as no country, so the dropdown is tinted
                // invalid.
                if (dropdownCountry.value == 0 || dropdownCountry.value == indexSeparator)
                {
                    SignIn.instance.setImageValid(dropdownCountry.GetComponent<NorvovelImage>(), false);
                } 
                else
                {
                    this.GetComponent<NorvovelAnalyticsEventTracker>().sendAllEventsTriggered();
                    
                    SignIn.instance.userSignIn.language = isFrench ? "FR_FR" : "EN_GB";
                    SignIn.instance.userSignIn.country = countryUser;
                  
                    SignIn.instance.onClickNextStep();
                }
            }
        }

        public void onCountryChanged()
        {
            countryUser = dropdownCountry.options[dropdownCountry.value].text;
            if (dropdownCountry.value != 0)
            {
                SignIn.instance.setImageValid(dropdownCountry.GetComponent<NorvovelImage>(), true);
            }

            // An option whose text is "..." is not copied into the user; any other option text is
            // copied and saved to the account.
            if (!countryUser.Equals("..."))
            {
                SignIn.instance.userSignIn.country = countryUser;
                SignIn.instance.updateKeychain();
            }

            checkIfCanGoNext();
        }

        public override string ToString()
        {
            return "PU4 -> language : " + (isFrench ? "French" : "English");
        }



        #endregion
    }
}

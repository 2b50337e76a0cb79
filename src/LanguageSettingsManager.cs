/*
 * Keeps the language toggles in step with the localization settings. On start it turns on the
 * toggle whose code matches the current main language. SetCurrentLanguage takes one of the
 * components and makes its code the main language.
 */
using System.Collections.Generic;
using System.Linq;
using Selbenix.M_Localization;
using UnityEngine;
using UnityEngine.UI;

public class LanguageSettingsManager : MonoBehaviour {

    [SerializeField]
    List<LanguageSettingsComponent> languageSettings;

    void Start()
    {
        var languageCurrentUsed = languageSettings.FirstOrDefault(l => l.LanguageCode == LocalizationManager.mainLanguage);
        // If no entry matches the current language, no toggle is changed.
        if(languageCurrentUsed != null)
        {
            languageCurrentUsed.Toggle.isOn = true;
        }
    }

    public void SetCurrentLanguage (LanguageSettingsComponent languageSettingsComponent) {
        LocalizationManager.changeMainLanguage(languageSettingsComponent.LanguageCode);
    }
}

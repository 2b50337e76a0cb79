/*
 * Keeps a Text showing the localized string for its key, refreshing it on each enable and on every
 * change of the main language.
 */
using Selbenix.M_Localization;
using UnityEngine;
using UnityEngine.UI;

namespace Selbenix.Enigma.LocalizationTemp
{
    public class LocalizationText : MonoBehaviour
    {
        [SerializeField] private Text text;

        [SerializeField] private string key;

        private void Awake()
        {
            // The handler is subscribed in Awake and removed in OnDestroy, so it also runs while
            // the object is disabled.
            LocalizationManager.onMainLanguageChanged += UpdateLanguage;
        }

        private void OnEnable()
        {
            UpdateLanguage();
        }

        private void UpdateLanguage()
        {
            text.text = LocalizationManager.getLocalizedText(key, true);
        }

        private void OnDestroy()
        {
            LocalizationManager.onMainLanguageChanged -= UpdateLanguage;
        }
    }
}

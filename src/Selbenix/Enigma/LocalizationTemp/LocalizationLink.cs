/*
 * Opens a URL, which is either the link string itself or, when isLocalized is set, the localized
 * text looked up with that string as the key.
 */
using Selbenix.M_Localization;
using UnityEngine;

namespace Selbenix.Enigma.LocalizationTemp
{
    public class LocalizationLink : MonoBehaviour
    {
        [SerializeField] private bool isLocalized;
        [SerializeField] private string link;

        public void TriggerLink()
        {
            string url = isLocalized ? LocalizationManager.getLocalizedText(link, false) : link;
            Application.OpenURL(url);
        }
    }
}

/*
 * Pairs a language code with the UI Toggle that represents it. Both are exposed read-only so
 * LanguageSettingsManager can find the toggle that belongs to a language.
 */
using UnityEngine;
using UnityEngine.UI;

public class LanguageSettingsComponent : MonoBehaviour {
    [SerializeField]
    LanguageCode languageCode;

    [SerializeField]
    Toggle toggle;

    public LanguageCode LanguageCode
    {
        get
        {
            return languageCode;
        }
    }

    public Toggle Toggle
    {
        get
        {
            return toggle;
        }
    }
}

/*
 * Keeps the texts, sprites and sounds of one language in three dictionaries and pushes them to
 * registered components. The first instance to wake becomes the static instance, and later ones
 * destroy their GameObject. Components call Register, then read values through GetText, GetSprite
 * or GetSound. SetLanguage loads a bundle from Resources, rebuilds the dictionaries and refreshes
 * every registered component. SetLanguageByTabletDefined picks the language code from the device's
 * system language.
 */
using Selbenix.Utils;
using System.Collections.Generic;
using UnityEngine;

namespace Selbenix.Framework
{
    public class LocalizationManagerOLD : MonoBehaviour
    {
        public List<string> languages = new List<string>();

        /// <summary>
        /// Appended to the resource name after the language code; when empty, the plain
        /// per-language bundle is loaded.
        /// </summary>
        public string variant = string.Empty;

        public string currentLanguageKey;

        /// <summary>
        /// Filled by Register and Unregister; every entry is refreshed after a language change.
        /// </summary>
        private List<LocalizedComponent> localizedComponents = new List<LocalizedComponent>();
        private Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();
        private Dictionary<string, AudioClip> audioClips = new Dictionary<string, AudioClip>();
        private Dictionary<string,string> texts = new Dictionary<string, string>();
        
        public static LocalizationManagerOLD instance;


        public void Awake()
        {
            if (instance == null)
            {
                instance = this;
            }
            else
            {
                Debug.Log("A localization manager already exists. Deleting the new one.");
                GameObject.Destroy(gameObject);
            }
        }

        public void Register(LocalizedComponent component)
        {
            localizedComponents.Add(component);
        }

        public void Unregister(LocalizedComponent component)
        {
            localizedComponents.Remove(component);
        }

        public string GetText(string key)
        {
            try {
                // Turns the two-character sequence backslash-n stored in bundle text into a real
                // line break. A missing key logs an error and yields an empty string.
                return texts[key].Replace("\\n", "\n");
            }
            catch (KeyNotFoundException ) {
                Debug.LogError("The key \"" + key + "\" is not present in the texts of the language \"" + currentLanguageKey + "\"");
            }

            return string.Empty;
        }

        /// <summary>
        /// As in GetText, a missing key logs an error, but here the result is null; GetSound below
        /// works the same way.
        /// </summary>
        public Sprite GetSprite(string key)
        {
            try {
                return sprites[key];
            }
            catch (KeyNotFoundException) {
                Debug.LogError("The key \"" + key + "\" is not present in the sprites of the language \"" + currentLanguageKey + "\"");
            }
            
            return null;
        }

        public AudioClip GetSound(string key)
        {
            try {
                return audioClips[key];
            }
            catch (KeyNotFoundException ) {
                Debug.LogError("The key \"" + key + "\" is not present in the sounds of the language \"" + currentLanguageKey + "\"");
            }

            return null;
        }

        public void SetLanguage(string language)
        {
            // An unknown code falls back to "us", which is then loaded even if it is not in
            // languages.
            if (!languages.Contains(language))
            {
                Debug.Log("LANGUAGE ASKED INVALID : "+language);
                language = "us";
            }

            // Asking again for the current language does nothing, so components are not refreshed
            // twice.
            if (currentLanguageKey != language)
            {
                // The name is LocalizationBundle-, then the language, then the variant: "fr" with
                // an empty variant loads "LocalizationBundle-fr".
                LocalizationBundle newBundle = (LocalizationBundle) Resources.Load("LocalizationBundle-" + language + variant, typeof(LocalizationBundle));

                // If the bundle is missing, currentLanguageKey and the dictionaries keep the
                // previous language, because they change only after this check.
                if (newBundle == null)
                {
                    Debug.LogError("The bundle for the language " + language + " could not be found");
                    return;
                }

                currentLanguageKey = language;

                texts.Clear();
                sprites.Clear();
                audioClips.Clear();


                // Dictionary.Add throws ArgumentException on a repeated key. The catch logs it,
                // keeps the first value and goes on with the next entry.
                foreach (LocalizationBundle.LocalizedEntry entry in newBundle.entries)
                {

                    try
                    {
                        switch (entry.type)
                        {
                            case LocalizationBundle.LocalizedEntry.Type.TEXT:
                                texts.Add(entry.key, entry.text);
                                break;

                            case LocalizationBundle.LocalizedEntry.Type.SOUND:
                                audioClips.Add(entry.key, entry.sound);
                                break;

                            case LocalizationBundle.LocalizedEntry.Type.SPRITE:
                                sprites.Add(entry.key, entry.sprite);
                                break;
                            default:
                                break;
                        }
                    }
                    catch (System.ArgumentException ) {
                        Debug.LogError("LocalizationManagerOLD : The key \"" + entry.key + "\" is duplicated in the language " + language);
                    }

                }

                // Components are refreshed only after all three dictionaries are filled, so each
                // one reads the complete new language.
                foreach (LocalizedComponent localizedComponent in localizedComponents)
                {
                    localizedComponent.Refresh();
                }

                // Frees assets from the previous bundle that nothing references any more.
                Resources.UnloadUnusedAssets();
            }
        }

        public void SetLanguageByTabletDefined()
        {
            // Matches on the name of Application.systemLanguage, and several names share a code
            // (Breton uses "fr"). Unlisted names fall back to "en", unlike the "us" fallback in
            // SetLanguage. Each code must still be in languages, or SetLanguage swaps it for "us".
            switch (Application.systemLanguage.ToString())
            {
                case "Catalan":
                    SetLanguage("cat");
                    break;
                case "Dutch":
                    SetLanguage("nl");
                    break;
                case "English":
                    SetLanguage("en");
                    break;
                case "English_US":
                    SetLanguage("us");
                    break;
                case "French":
                    SetLanguage("fr");
                    break;
                case "Breton":
                    SetLanguage("fr"); //bretagne
                    break;
                case "Basque":
                    SetLanguage("euk"); //Pays basque
                    break;
                case "German":
                    SetLanguage("de");
                    break;
                case "Italian":
                    SetLanguage("it");
                    break;
                case "Portuguese":
                    SetLanguage("pt");
                    break;
                case "Portuguese_BR":
                    SetLanguage("br");
                    break;
                case "Spanish":
                    SetLanguage("es");
                    break;
                case "Polish":
                    SetLanguage("pl");
                    break;
                case "Turkish":
                    SetLanguage("tu");
                    break;
                case "Swedish":
                    SetLanguage("se");
                    break;
                case "Danish":
                    SetLanguage("dk");
                    break;
                case "Japanese":
                    SetLanguage("jp");
                    break;
                case "Chinese":
                    SetLanguage("cn");
                    break;
                case "Russian":
                    SetLanguage("ru");
                    break;
                case "Norwegian":
                    SetLanguage("no");
                    break;
                case "Finnish":
                    SetLanguage("fi");
                    break;

                default:
                    SetLanguage("en");
                    break;
            }
        }
    }
}

/*
 * Keeps one FontManager alive and builds, from the fonts under Resources/Fonts, a static table
 * that gives the font to use for each FontKey in each language code. The first instance's Awake
 * fills the table and uses GameManager.appName to choose which languages get which fonts; later
 * instances destroy their GameObject. getLocalizedFont reads the saved language on each call and
 * looks the requested key up in that table (null for a language without fonts), so it may only
 * be called after the first Awake has run.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Selbenix.M_Localization;
using Selbenix.Utils;

namespace Selbenix
{
    public class FontManager : MonoBehaviour
    {
        /// <summary>
        /// Set once by the first Awake and never cleared, so the table built there is kept for as
        /// long as the app runs.
        /// </summary>
        private static FontManager instance;

        private const string FONT_CENTURY_NAME = "Century Gothic";
        private const string FONT_VAGNORVOVEL_NAME = "VAGNorvovel-Regular-last";
        private const string FONT_VAGNORVOVEL_CYRILLIC_NAME = "VAGRounded-Cyrillic";
        private const string FONT_RALSAVIO = "SchoolKX_new";

        /// <summary>
        /// Current language code of the application
        /// </summary>
        private static LanguageCode currentLanguageCode;

        /// <summary>
        /// Dictionnary of every font id and their localized font depending on the language code. 
        /// </summary>
        private static Dictionary<LanguageCode, Dictionary<FontKey, Font>> localizedFontsAllLanguages;

        void Awake()
        {
            if (instance == null)
            {
                instance = this;

                localizedFontsAllLanguages = new Dictionary<LanguageCode, Dictionary<FontKey, Font>>();

                // Fonts are matched by asset name. Array.Find returns null when no name matches,
                // and that null is stored in the table as it is.
                Font[] fonts = Resources.LoadAll<Font>("Fonts");

                Font centuryGothicFont = System.Array.Find(fonts, (font) =>
                {
                    return font.name.Equals(FONT_CENTURY_NAME);
                });

                Font vagNorvovelFont = System.Array.Find(fonts, (font) =>
                {
                    return font.name.Equals(FONT_VAGNORVOVEL_NAME);
                });

                Font vagNorvovelCyrillicFont = System.Array.Find(fonts, (font) =>
                {
                    return font.name.Equals(FONT_VAGNORVOVEL_CYRILLIC_NAME);
                });

                Font ralsavioFont = System.Array.Find(fonts, (font) =>
                {
                    return font.name.Equals(FONT_RALSAVIO);
                });

                // All language are mapped with default alphabet font (CenturyGothic + VAGNorvovelRounded)
                Dictionary<FontKey, Font> dic = new Dictionary<FontKey, Font>();
                Dictionary<FontKey, Font> dicRu = new Dictionary<FontKey, Font>();
                Dictionary<FontKey, Font> dicAsiatic = new Dictionary<FontKey, Font>();

                // Every language in one branch shares the same dictionary instance, so a change to
                // it affects all of those languages at once.
                switch (GameManager.appName)
                {
                    // For this app only nl_NL and nl_BE get entries, with both keys mapped to the
                    // FONT_RALSAVIO font; other languages get null.
                    case NorvovelAppString.KK:
                        dic.Add(FontKey.Primary, ralsavioFont);
                        dic.Add(FontKey.Secondary, ralsavioFont);
                        localizedFontsAllLanguages.Add(LanguageCode.nl_NL, dic);
                        localizedFontsAllLanguages.Add(LanguageCode.nl_BE, dic);
                        break;
                    // No languages are added here, so for this app getLocalizedFont gives null.
                    case NorvovelAppString.LORRENIX:
                        break;
                    default:
                        dic.Add(FontKey.Primary, centuryGothicFont);
                        dic.Add(FontKey.Secondary, vagNorvovelFont);
                        localizedFontsAllLanguages.Add(LanguageCode.fr_FR, dic);
                        localizedFontsAllLanguages.Add(LanguageCode.en_GB, dic);
                        localizedFontsAllLanguages.Add(LanguageCode.en_US, dic);
                        localizedFontsAllLanguages.Add(LanguageCode.es_ES, dic);
                        localizedFontsAllLanguages.Add(LanguageCode.de_DE, dic);
                        localizedFontsAllLanguages.Add(LanguageCode.nl_NL, dic);
                        localizedFontsAllLanguages.Add(LanguageCode.nl_BE, dic);
                        localizedFontsAllLanguages.Add(LanguageCode.it_IT, dic);
                        localizedFontsAllLanguages.Add(LanguageCode.pt_PT, dic);
                        localizedFontsAllLanguages.Add(LanguageCode.sv_SE, dic);
                        localizedFontsAllLanguages.Add(LanguageCode.da_DK, dic);
                        localizedFontsAllLanguages.Add(LanguageCode.pl_PL, dic);
                        localizedFontsAllLanguages.Add(LanguageCode.ca_ES, dic);
                        localizedFontsAllLanguages.Add(LanguageCode.pt_BR, dic);
                        localizedFontsAllLanguages.Add(LanguageCode.eu_ES, dic);
                        localizedFontsAllLanguages.Add(LanguageCode.tr_TR, dic);
                        localizedFontsAllLanguages.Add(LanguageCode.fr_BE, dic);
                        localizedFontsAllLanguages.Add(LanguageCode.fr_CH, dic);
                        localizedFontsAllLanguages.Add(LanguageCode.br_FR, dic);
                        localizedFontsAllLanguages.Add(LanguageCode.no_NO, dic);
                        localizedFontsAllLanguages.Add(LanguageCode.fi_FI, dic);

                        // For Russian only the secondary font becomes the Cyrillic font
                        dicRu.Add(FontKey.Primary, centuryGothicFont);
                        dicRu.Add(FontKey.Secondary, vagNorvovelCyrillicFont);
                        localizedFontsAllLanguages.Add(LanguageCode.ru_RU, dicRu);

                        // Chinese and Japanese use the FONT_CENTURY_NAME font for both keys.
                        dicAsiatic.Add(FontKey.Primary, centuryGothicFont);
                        dicAsiatic.Add(FontKey.Secondary, centuryGothicFont);
                        localizedFontsAllLanguages.Add(LanguageCode.zh_CN, dicAsiatic);
                        localizedFontsAllLanguages.Add(LanguageCode.ja_JP, dicAsiatic);
                        break;
                }
            }
            else
            {
                // Any later copy removes its whole GameObject, so the table is built only once.
                Destroy(this.gameObject);
                return;
            }
        }

        public static Font getLocalizedFont(FontKey _fontKey)
        {
            // The language is read again from PlayerPrefsUtility on every call, falling back to
            // LocalizationManager.defaultMainLanguage, so a language change takes effect on the
            // next lookup.
            currentLanguageCode = PlayerPrefsUtility.get<LanguageCode>("current_language", LocalizationManager.defaultMainLanguage);
            // Two lookups: with ru_RU saved, FontKey.Secondary gives the Cyrillic font, while
            // Primary gives the same font as fr_FR. A language missing from the table gives null.
            Dictionary<FontKey, Font> fonts;
            return localizedFontsAllLanguages.TryGetValue(currentLanguageCode, out fonts) ? fonts[_fontKey] : null;
        }
    }
}

namespace Selbenix.M_Localization.Core
{
    using System;
    using UnityEngine;

    /// <summary>
    /// This class is a Wrapper for a dictionary used to provide the localization for a single key and a set of text's blocs.
    /// </summary>
    [Serializable]
    public class LocalizedNorvovelText : NorvovelBaseClass
    {
        public string key = string.Empty;
        public string fr_FR = "TEXT NOT FOUND";
        public string en_GB = "TEXT NOT FOUND";
        public string en_US = "TEXT NOT FOUND";
        public string es_ES = "TEXT NOT FOUND";
        public string de_DE = "TEXT NOT FOUND";
        public string nl_NL = "TEXT NOT FOUND";
        public string it_IT = "TEXT NOT FOUND";
        public string pt_PT = "TEXT NOT FOUND";
        public string sv_SE = "TEXT NOT FOUND";
        public string da_DK = "TEXT NOT FOUND";
        public string pl_PL = "TEXT NOT FOUND";
        public string ca_ES = "TEXT NOT FOUND";
        public string pt_BR = "TEXT NOT FOUND";
        public string eu_ES = "TEXT NOT FOUND";
        public string tr_TR = "TEXT NOT FOUND";
        public string fr_BE = "TEXT NOT FOUND";
        public string nl_BE = "TEXT NOT FOUND";
        public string fr_CH = "TEXT NOT FOUND";
        public string br_FR = "TEXT NOT FOUND";
        public string ja_JP = "TEXT NOT FOUND";
        public string zh_CN = "TEXT NOT FOUND";
        public string ru_RU = "TEXT NOT FOUND";
        public string fi_FI = "TEXT NOT FOUND";
        public string no_NO = "TEXT NOT FOUND";
    }

    /// <summary>
    /// This class is a Wrapper used to represent a custom tag.
    /// </summary>
    [Serializable]
    public class LocalizationTags
    {
        /// <summary>
        /// The search string.
        /// </summary>
        public string search;

        /// <summary>
        /// The replacement string.
        /// </summary>
        public string replace;
    }

    /// <summary>
    /// A bridge between system language and the language use in the localization
    /// </summary>
    [Serializable]
    public class SystemLanguageMatch
    {
        /// <summary>
        /// The <see cref="UnityEngine"/> language code
        /// </summary>
        public SystemLanguage system;
        /// <summary>
        /// The language to match it to
        /// </summary>
        public LanguageCode localization;
    }

    [Serializable]
    public class LanguageCodeMatch
    {
        /// <summary>
        /// The language that should be match
        /// </summary>
        public LanguageCode languageSource;
        /// <summary>
        /// The destination language
        /// </summary>
        public LanguageCode languageDestination;
    }
}

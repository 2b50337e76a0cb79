namespace Selbenix.M_Localization
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using Selbenix.Framework;
    using Selbenix.M_Localization.Core;
    using Selbenix.Utils;
    using UnityEngine;
    using UnityEngine.Networking;

    /// <summary>
    /// This manager handles the initialization of localization, as well as the logic behind changing languages and returning texts.
    /// </summary>
    public class LocalizationManager : MonoBehaviour
    {
        #region INTERNAL

        /// <summary>
        /// Events fired when the texts language is changed
        /// </summary>
        public static event Action onMainLanguageChanged;

        /// <summary>
        /// Events fired when the activity language is changed
        /// </summary>
        public static event Action onActivityLanguageChanged;

        /// <summary>
        /// The instance of this manager
        /// </summary>
        private static LocalizationManager instance;

        /// <summary>
        /// Callback provided by external class. Executed when the initialization is done.
        /// </summary>
        private static event Action initCallback;

        /// <summary>
        /// Containing all LocalizedNorvovelText loaded
        /// </summary>
        private static List<LocalizedNorvovelText> localizedNorvovelTexts;

        /// <summary>
        /// The default language is en_GB. Used when we need a default value.
        /// </summary>
        [Header("Configuration Data")]
        [SerializeField]
        private LanguageCode _defaultMainLanguage = LanguageCode.en_GB;

        /// <summary>
        /// The default language is en_GB. Used when we need a default value.
        /// </summary>
        [SerializeField]
        private LanguageCode _defaultActivityLanguage = LanguageCode.en_GB;

        /// <summary>
        /// Used for debugging. Trigger to display infos or not when the class is loaded
        /// </summary>
        [Header("Editor")]
        [SerializeField]
        private bool displayLogs = false;

        /// <summary>
        /// The base url for getting files online
        /// </summary>
        [SerializeField]
        private string baseUrl = "http://www.localization.example/localization/";

        /// <summary>
        /// The path where local files are located.
        /// </summary>
        [SerializeField]
        private string offlineStreamingAssetsPath = "Localization/";

        /// <summary>
        /// The file extension to add at the end of each file.
        /// </summary>
        [SerializeField]
        private string fileExtension = ".json";

        /// <summary>
        /// Time before the requests timeout
        /// </summary>
        [SerializeField]
        [Range(0, 10)]
        private int requestTimeout = 5;

        /// <summary>
        /// The behavior of the ActivityLocalization
        /// </summary>
        [SerializeField]
        private ActivityLocalization activityLocalization;

        /// <summary>
        /// List of files to locally load
        /// </summary>
        [Header("Files to Load")]
        [SerializeField]
        private List<TextAsset> localFiles;

        /// <summary>
        /// List of files to load online
        /// </summary>
        [SerializeField]
        private List<string> onlineFiles;

        /// <summary>
        /// List of custom tags to replace by a specific string
        /// </summary>
        [Header("Others")]
        [SerializeField]
        private List<LocalizationTags> customTags;

        /// <summary>
        /// Get the default main language
        /// </summary>
        /// <returns>The main language code.</returns>
        public static LanguageCode defaultMainLanguage
        {
            get
            {
                return instance._defaultMainLanguage;
            }
        }

        /// <summary>
        /// Get the default activity language
        /// </summary>
        /// <returns>The activity language code.</returns>
        public static LanguageCode defaultActivityLanguage
        {
            get
            {
                return instance._defaultActivityLanguage;
            }
        }

        /// <summary>
        /// Get the current main language (text language)
        /// </summary>
        /// <returns>The main language code</returns>
        public static LanguageCode mainLanguage
        {
            get
            {
                return PlayerPrefsUtility.get("current_language", defaultMainLanguage);
            }
        }

        /// <summary>
        /// Get the current activity language (activity's audio language)
        /// </summary>
        /// <returns>The activity language code.</returns>
        public static LanguageCode activityLanguage
        {
            get
            {
                return instance.activityLocalization.language;
            }
        }

        /// <summary>
        /// Initialize the instance of localization
        /// </summary>
        private void Awake()
        {
            if (instance == null)
            {
                instance = this;
            }
        }

        #endregion

        /// <summary>
        /// Init the localization. As this is not a NorvovelBaseClass, please call initLocalization directly in the Awake method.
        /// </summary>
        public static void initLocalization(Action _callback)
        {
            initCallback = _callback;
            localizedNorvovelTexts = new List<LocalizedNorvovelText>();

            // First, load local files
            foreach (TextAsset file in instance.localFiles)
            {
                handleData(file.text, file.name, false);
            }

            // Load online files
            instance.StartCoroutine(loadOnlineFiles());
        }

        /// <summary>
        /// Delete every data loaded and load again the one in the configuration.
        /// </summary>
        public static void forceInitLanguage()
        {
            initLocalization(null);
        }

        /// <summary>
        /// Load text files in the configuration marked as online.
        /// 
        /// Each file that can't be loaded online is loaded from the streaming assets instead.
        /// Each LocalizedNorvovelText contains every possible language of a particular key.
        /// </summary>
        private static IEnumerator loadOnlineFiles()
        {
            HashSet<string> loadedFiles = new HashSet<string>();

            StringBuilder path = new StringBuilder();
            foreach (string fileName in instance.onlineFiles)
            {
                // Build the request URL with the file name
                path.Length = 0;
                path.Append(instance.baseUrl);
                path.Append(fileName);
                path.Append(instance.fileExtension);

                using (UnityWebRequest request = UnityWebRequest.Get(path.ToString()))
                {
                    // Assign the timeout
                    request.timeout = instance.requestTimeout;

                    // Send the request and wait for the response
                    yield return request.SendWebRequest();

                    if (request.isNetworkError)
                    {
                        // Received an error, stop loading
                        Debug.LogWarningFormat("Loading Localized online files canceled, Network Error : {0}", request.error);
                        break;
                    }

                    if (request.isHttpError)
                    {
                        // Received a http error, continue loading
                        Debug.LogWarningFormat("Localized file '{0}' received the error code {1} while loading. File skiped", fileName, request.responseCode);
                        continue;
                    }

                    // Load data into a Text variable
                    handleData(request.downloadHandler.text, fileName, true);
                    loadedFiles.Add(fileName);
                }
            }

            if (loadedFiles.Count != instance.onlineFiles.Count)
            {
                path.Length = 0;

                //Prepare loading from Application.StreamingDataPath with the correct syntax (forward slash "/" or "file:///");
                if (Application.platform != RuntimePlatform.Android)
                {
                    path.Append("file://");
                }

                path.Append(Application.streamingAssetsPath);
                path.Append("/");
                path.Append(instance.offlineStreamingAssetsPath);

                // At least one file hasn't been loaded online, then try to load it offline.
                foreach (string fileName in instance.onlineFiles)
                {
                    if (!loadedFiles.Contains(fileName))
                    {
                        using (UnityWebRequest request = UnityWebRequest.Get(path + fileName + instance.fileExtension))
                        {
                            yield return request.SendWebRequest();

                            handleData(request.downloadHandler.text, fileName, false);
                        }
                    }
                }

                trigCallback();
            }
            else
            {
                trigCallback();
            }
        }

        private static void handleData(string _src, string _fileName, bool _online)
        {
            IEnumerable<LocalizedNorvovelText> loadedFile = NorvovelMainUtility.splitJsonArray(_src, typeof(LocalizedNorvovelText)).Cast<LocalizedNorvovelText>();
            localizedNorvovelTexts.AddRange(loadedFile);

            if (instance.displayLogs)
            {
                Debug.Log(string.Format("<b>File:</b> {0}\n<b>Configuration:</b> {2}\n<b>Keys:</b>\n{1}", _fileName, string.Join("\n", loadedFile.Select(d => d.key).ToArray()), _online ? "Online" : "Local"));
            }
        }

        /// <summary>
        /// Ends the initLanguage execution by triggering the callback function.
        /// </summary>
        private static void trigCallback()
        {
            instance.activityLocalization.initLanguage();

            if (initCallback != null)
            {
                initCallback();
            }
        }

        /// <summary>
        /// Get the localized value from a custom settings file. Every key from the file is available in the current language.
        /// </summary>
        /// <param name="_key">The key of localized value.</param>
        /// <returns>The value for this key in the current language, with the custom tags applied.</returns>
        public static string getLocalizedText(string _key, bool _applyCustomTags = true)
        {
            LocalizedNorvovelText current = localizedNorvovelTexts.Find(t => t.key.Equals(_key));
            string result = string.Empty;

            if (current != null)
            {
                switch (PlayerPrefsUtility.get("current_language", defaultMainLanguage))
                {
                    case LanguageCode.fr_FR:
                        result = current.fr_FR;
                        break;
                    case LanguageCode.en_GB:
                        result = current.en_GB;
                        break;
                    case LanguageCode.en_US:
                        result = current.en_US;
                        break;
                    case LanguageCode.es_ES:
                        result = current.es_ES;
                        break;
                    case LanguageCode.de_DE:
                        result = current.de_DE;
                        break;
                    case LanguageCode.nl_NL:
                        result = current.nl_NL;
                        break;
                    case LanguageCode.nl_BE:
                        result = current.nl_BE;
                        break;
                    case LanguageCode.it_IT:
                        result = current.it_IT;
                        break;
                    case LanguageCode.pt_PT:
                        result = current.pt_PT;
                        break;
                    case LanguageCode.sv_SE:
                        result = current.sv_SE;
                        break;
                    case LanguageCode.da_DK:
                        result = current.da_DK;
                        break;
                    case LanguageCode.pl_PL:
                        result = current.pl_PL;
                        break;
                    case LanguageCode.ca_ES:
                        result = current.ca_ES;
                        break;
                    case LanguageCode.pt_BR:
                        result = current.pt_BR;
                        break;
                    case LanguageCode.eu_ES:
                        result = current.eu_ES;
                        break;
                    case LanguageCode.tr_TR:
                        result = current.tr_TR;
                        break;
                    case LanguageCode.fr_BE:
                        result = current.fr_BE;
                        break;
                    case LanguageCode.fr_CH:
                        result = current.fr_CH;
                        break;
                    case LanguageCode.br_FR:
                        result = current.br_FR;
                        break;
                    case LanguageCode.ja_JP:
                        result = current.ja_JP;
                        break;
                    case LanguageCode.zh_CN:
                        result = current.zh_CN;
                        break;
                    case LanguageCode.ru_RU:
                        result = current.ru_RU;
                        break;
                    case LanguageCode.fi_FI:
                        result = current.fi_FI;
                        break;
                    case LanguageCode.no_NO:
                        result = current.no_NO;
                        break;
                    default:
                        Debug.LogErrorFormat("The key {0} is not available in the language {1}", _key, PlayerPrefsUtility.get("current_language", "en_GB"));
                        result = current.en_GB;
                        break;
                }
            }

            result = result.Replace("<br>", _applyCustomTags ? "\n" : " ");

            foreach (LocalizationTags tag in instance.customTags)
            {
                result = result.Replace(tag.search, _applyCustomTags ? tag.replace : " ");
            }

            return result;
        }

        /// <summary>
        /// Get the actual language key file. Convert the LanguageCode into the file keyword used to load in the correct language.
        /// (By file name)
        /// </summary>
        /// <returns>The file key language.</returns>
        public static string getFileKeyLanguage()
        {
            switch (PlayerPrefsUtility.get("current_language", defaultMainLanguage))
            {
                case LanguageCode.fr_FR:
                    return "fr";
                case LanguageCode.en_GB:
                    return "en";
                case LanguageCode.en_US:
                    return "us";
                case LanguageCode.es_ES:
                    return "es";
                case LanguageCode.de_DE:
                    return "de";
                case LanguageCode.nl_NL:
                    return "nl";
                case LanguageCode.nl_BE:
                    return "nlbe";
                case LanguageCode.it_IT:
                    return "it";
                case LanguageCode.pt_PT:
                    return "pt";
                case LanguageCode.sv_SE:
                    return "se";
                case LanguageCode.da_DK:
                    return "dk";
                case LanguageCode.pl_PL:
                    return "pl";
                case LanguageCode.ca_ES:
                    return "cat";
                case LanguageCode.pt_BR:
                    return "br";
                case LanguageCode.eu_ES:
                    return "euk";
                case LanguageCode.tr_TR:
                    return "tu";
                case LanguageCode.fr_BE:
                    return "be";
                case LanguageCode.fr_CH:
                    return "ch";
                case LanguageCode.br_FR:
                    return "bzh";
                case LanguageCode.ja_JP:
                    return "jp";
                case LanguageCode.zh_CN:
                    return "cn";
                case LanguageCode.ru_RU:
                    return "ru";
                case LanguageCode.fi_FI:
                    return "fi";
                case LanguageCode.no_NO:
                    return "no";
                default:
                    Debug.LogWarning("A language not supported has been called ! WATCH OUT !");
                    return "en";
            }
        }

        /// <summary>
        /// Change the main language (language of texts)
        /// </summary>
        /// <param name="_language">the language</param>
        public static void changeMainLanguage(LanguageCode _language)
        {
            PlayerPrefsUtility.set("current_language", _language);
            LocalizationManagerOLD.instance.SetLanguage(getFileKeyLanguage());

            if (onMainLanguageChanged == null)
            {
                return;
            }
            onMainLanguageChanged();
        }

        /// <summary>
        /// Change the activity language (audio language of the game)
        /// </summary>
        /// <param name="_language">the language</param>
        public static void changeActivityLanguage(LanguageCode _language)
        {
            instance.activityLocalization.changeLanguage(_language);

            if (onActivityLanguageChanged == null)
            {
                return;
            }
            onActivityLanguageChanged();
        }

        /// <summary>
        /// Get the language code from a type.
        /// </summary>
        /// <param name="_languageType">the language type.</param>
        /// <returns>the language code associted.</returns>
        public static LanguageCode GetLanguageCodeFromType(LocalizationManagerType _languageType)
        {
            switch (_languageType)
            {
                case LocalizationManagerType.activityLanguage:
                    return LocalizationManager.activityLanguage;
                case LocalizationManagerType.mainLanguage:
                default:
                    return LocalizationManager.mainLanguage;
            }
        }
    }
}

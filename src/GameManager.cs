/*
 * Holds the app-wide settings set in the inspector (environment, version and app name) and the
 * unlock state, and shares them through static properties that read the single instance. Awake
 * keeps the first instance across scene loads, loads the unlock state from PlayerPrefs, caps the
 * frame rate and starts analytics. Reading environment, appVersion, appName, app or productType
 * before Awake has run fails with a null instance.
 */
using UnityEngine;
using Selbenix.Utils;

public class GameManager : MonoBehaviour
{
    private static GameManager instance;
    /// <summary>
    /// PlayerPrefs key under which the isUnlocked setter saves every assignment.
    /// </summary>
    private const string UNLOCKED_STATUS = "PlayerPrefsAppLockStatus";

    #region Serialized Fields

    /// <summary>
    /// Server environment
    /// </summary>
    [Header("Configuration"), SerializeField]
    private EnvironmentType _environment;

    [SerializeField]
    private float _appVersion;
    [SerializeField]
    private NorvovelAppString _appName;

    #endregion Serialized Fields

    #region Fields

    /// <summary>Server environment type</summary>
    public static EnvironmentType environment => instance._environment;

    public static float appVersion => instance._appVersion;
    public static NorvovelAppString appName => instance._appName;
    private static bool _isUnlocked;
    public static bool isUnlocked
    {
        get => _isUnlocked;
        set { _isUnlocked = value; PlayerPrefsUtility.set(UNLOCKED_STATUS, value); }
    }

    /// <summary>
    /// Builds a new NorvovelApp on each read, so callers compare entries by typeString, not by
    /// reference.
    /// </summary>
    public static NorvovelApp app => new NorvovelApp
    {
        typeString = GameManager.appName.ToString(),
        version = GameManager.appVersion.ToString(),
    };

    /// <summary>
    /// Falls back to Number for apps not listed. For the letter apps, the
    /// "display_letter_uppercase" preference (true when unset) chooses between Letter and
    /// LetterLow.
    /// </summary>
    public static NorvovelProductType productType
    {
        get
        {
            var type = NorvovelProductType.Number;
            switch(appName)
            {
                case NorvovelAppString.VOCA:
                case NorvovelAppString.BBBOX:
                case NorvovelAppString.ALPHA:
                case NorvovelAppString.LALAEN:
                    if (PlayerPrefsUtility.get("display_letter_uppercase", true))
                        type = NorvovelProductType.Letter;
                    else
                        type = NorvovelProductType.LetterLow;
                    break;
            case NorvovelAppString.KK:
                    type = NorvovelProductType.JalbeVel;
                    break;
            case NorvovelAppString.LORRENIX:
                    type = NorvovelProductType.MagicPhonics;
                    break;
            case NorvovelAppString.SHAPETOGETHER:
                    type = NorvovelProductType.ShapeTogether;
                    break;
            }
            return type;
        }
    }

    #endregion Fields

    #region Unity

    public void Awake()
    {
        if (instance == null) //check that the GameManager doesn't exist yet
        {
            instance = this;
            DontDestroyOnLoad(gameObject); // prevent GameObject from destroying on change scene
            // Assigns through the property, which writes the loaded value back to PlayerPrefs.
            isUnlocked = PlayerPrefsUtility.get(UNLOCKED_STATUS, false);
            Application.targetFrameRate = 60;
            NorvovelAnalytics.initAnalytics(false);
        }
        else
        {
            Destroy(gameObject); // destroy additional copies of GameManager
        }
    }

    #endregion Unity
}

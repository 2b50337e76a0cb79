/*
 * Builds a persistent debug panel that exists only outside production, and only once per run. The
 * first instance survives scene loads, fills three dropdowns from the language enum, the scene
 * list and the app enum, and wires their change events. Picking a dropdown entry loads a scene or
 * switches language by reading the chosen option's text back. Buttons clear stored preferences,
 * delete the user keychain entry or open the keychain panel. A toggle flag decides whether
 * displayAnalytics spawns a popup copy of the godModeAnalytics template for each event.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using Selbenix.M_Keychain;
using Selbenix.Utils;
using Selbenix.M_Localization;
using Selbenix.M_Detection;
using System;
using UnityEngine.SceneManagement;

public class GodMode : MonoBehaviour
{
    /// <summary>
    /// Set by the first non-production Start and cleared in production, so it stays null until that
    /// Start has run.
    /// </summary>
    public static GodMode instance;
    
    [Header("DropDown")]
    public Dropdown dropdownLanguage;
    public Dropdown dropdownScene;
    public Dropdown dropdownCurrentApp;

    [Header("Button")]
    public Button btnOpen;
    public Image imgGodModeBtn;
    public Image imgAnalyticsState;
    public Text txtAnalyticsState;

    [Header("panel")]
    public GameObject panelMain;
    public GameObject panelKeychain;
    public GodModeAnalytics godModeAnalytics;

    /* PRIVATE VARIABLES */
    private bool isAnalyticsDisplay;
    private bool isGodModeHidden;

    // we create this variable because the only way to change the current scene is trought the integer status of our dropdown.
    Dictionary<string, int> dictionaryScenes;

    public void Start()
    {
        // In production the whole object is destroyed, so none of the handlers below are ever
        // wired.
        if (GameManager.environment == EnvironmentType.Production)
        {
            Destroy(gameObject);
            instance = null;
        }
        else
        {
            // A second copy, for example one placed in a scene that is loaded later, is destroyed
            // so the kept instance stays the only one.
            if (instance == null)
            {
                DontDestroyOnLoad(gameObject);
                instance = this;

                dictionaryScenes = new Dictionary<string, int>();

                List<string> allApplicationScenes = NorvovelMainUtility.getAllApplicationScenes();

                for (int i = 0; i < allApplicationScenes.Count; i++)
                {
                    dictionaryScenes.Add(allApplicationScenes[i], i);
                }

                List<string> dropdownListLanguage = Enum.GetNames(typeof(LanguageCode)).ToList();

                dropdownLanguage.AddOptions(dropdownListLanguage);
                // Preselects the stored language, falling back to the default main language when
                // none is stored; IndexOf gives -1 if the stored name is not an enum name.
                dropdownLanguage.value = dropdownListLanguage.IndexOf(PlayerPrefsUtility.get<string>("current_language", LocalizationManager.defaultMainLanguage.ToString()));
                dropdownLanguage.onValueChanged.AddListener(onChangedLanguage);


                dropdownScene.AddOptions(dictionaryScenes.Keys.ToList());
                // The active scene name must be a key here, otherwise the lookup throws
                // KeyNotFoundException.
                dropdownScene.value = dictionaryScenes[SceneManager.GetActiveScene().name];
                dropdownScene.onValueChanged.AddListener(onChangedScene);

                dropdownCurrentApp.AddOptions(Enum.GetNames(typeof(NorvovelAppString)).ToList());
                dropdownCurrentApp.value = (int)GameManager.appName;

                dropdownCurrentApp.onValueChanged.AddListener(onChangedCurrentApp);

                isAnalyticsDisplay = false;
                isGodModeHidden = false;

                // Starts with analytics popups off; the colour and label match the off branch of
                // onAnalyticsStateClick.
                imgAnalyticsState.color = new NumberPiece { id = "2" }.color;
                txtAnalyticsState.text = "Hide Analytics";
            }
            else
            {
                Destroy(gameObject);
            }
        }
    }

    protected void onChangedCurrentApp(int _indexCurrentApp)
    {
        Debug.Log("NEED TO BE FIXED");
    }

    public void onChangedLanguage(int _indexLanguage)
    {
        // Option text is an enum name added in Start, so Parse turns it back into the LanguageCode
        // value.
        LocalizationManager.changeMainLanguage((LanguageCode)System.Enum.Parse(typeof(LanguageCode), dropdownLanguage.options[_indexLanguage].text));
    }

    protected void onChangedScene(int _indexScene)
    {
        SceneManager.LoadScene(dropdownScene.options[_indexScene].text);
    }

    public void onDeleteAllPlayerPrefs()
    {
        PlayerPrefsUtility.deleteAll();
    }

    public void onDeleteKeyChain()
    {
        Keychain.delete(KeychainItem.User);
    }

    public void onSeeKeyChain()
    {
        panelKeychain.SetActive(true);
        panelKeychain.GetComponent<GodModeKeychain>().startUpdate();
    }

    public void onAnalyticsStateClick()
    {
        if(isAnalyticsDisplay)
        {
            isAnalyticsDisplay = false;
            imgAnalyticsState.color = new NumberPiece { id = "2" }.color;
            txtAnalyticsState.text = "Hide Analytics";
        }
        else
        {
            isAnalyticsDisplay = true;
            imgAnalyticsState.color = new NumberPiece { id = "1" }.color;
            txtAnalyticsState.text = "Display Analytics";
        }
    }

    public void displayAnalytics(string _eventName, Dictionary<string, object> _properties)
    {
        if (isAnalyticsDisplay)
        {
            // Each event gets its own copy under this object, which destroys itself after eight
            // seconds, so several popups can exist at once.
            GameObject go = Instantiate(godModeAnalytics.gameObject, transform);
            go.GetComponent<GodModeAnalytics>().displayAnalytics(_eventName, _properties);
        }
    }

    public void onBtnHideGodModeClick()
    {
        isGodModeHidden = !isGodModeHidden;
        if (isGodModeHidden)
        {
            imgGodModeBtn.color = Color.clear;
        }
        else
        {
            imgGodModeBtn.color = new NumberPiece { id = "1" }.color;
        }
    }
}

/*
 * Unity component that reports the analytics events set on it in the inspector, one list to Google
 * Analytics and one to Amplitude. Before every send, and whenever the active scene changes,
 * refreshNotEditableAnalytics overwrites each non-editable property with current game state. Any
 * property whose name contains TimeSpent instead gets the whole seconds elapsed since
 * trackTimeStart, which is stamped in Start and OnEnable only when some configured property needs
 * it. Other components pass activity names in through sharedData.data1, which the refresh copies
 * into ActivityName and ActivitiesLalaEN properties.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using System;

public class NorvovelAnalyticsEventTracker : MonoBehaviour
{
    #region Const
    /// <summary>
    /// Matched with Contains rather than equality, so every property whose name includes this text
    /// is filled with a duration instead of going through its switch case.
    /// </summary>
    private const string TIMESPENT = "TimeSpent";
    #endregion

    #region Variables
    /// <summary>
    /// Each Google event sends eventName as the category, propertyChoice as the action and the
    /// chosen property's propertyValueChoice as the label.
    /// </summary>
    [SerializeField]
    private List<NorvovelAnalyticsEvent> googleAnalytics;

    /// <summary>
    /// Each Amplitude event sends all of its properties as name/value pairs.
    /// </summary>
    [SerializeField]
    private List<NorvovelAnalyticsEvent> amplitudeAnalytics;

    /// <summary>
    /// Shared data between google & amplitude for not editable field. Used into lala en activities
    /// </summary>
    public AnalyticsDataForNotEditableEvent sharedData;
    /// <summary>
    /// Time.time value from which TimeSpent durations are measured; it stays 0 if no event has such
    /// a property, so durations then count from the start of the game.
    /// </summary>
    private float trackTimeStart;
    #endregion

    #region MonoBehaviour

    public void Start()
    {
        // Scene changes refresh the non-editable values so they follow the new scene; OnDestroy
        // removes the handler so the static event keeps no destroyed component.
        SceneManager.activeSceneChanged += refreshFromSceneChanged;
        
        // On first activation OnEnable runs before Start, so the start time is stamped by both;
        // each later re-enable restarts the measurement.
        startTimeTrackingIfNeeded();
    }

    public void OnEnable()
    {
        startTimeTrackingIfNeeded();
    }

    public void OnDestroy()
    {
        SceneManager.activeSceneChanged -= refreshFromSceneChanged;
    }
    #endregion

    #region Public Methods

    /// <summary>
    /// Sends all the events. Useful to debug easily with VysorIO in order to filter them and review parameters
    /// </summary>
    public void sendAllEventsTriggered()
    {
        // Refreshing first makes every value sent match the current scene, user and elapsed time.
        refreshNotEditableAnalytics();
        NorvovelAnalyticsEventProperty _selectedProperty;
        Dictionary<string, object> _propertiesToSend = new Dictionary<string, object>();

        // Google
        foreach (NorvovelAnalyticsEvent _event in googleAnalytics)
        {
            // The Google action is propertyChoice, the name of the property picked for this event;
            // that property's propertyValueChoice becomes the label.
            _selectedProperty = NorvovelAnalytics.getGoogleSelectedEventPropertyByEvent(_event, _event.propertyChoice);

            sendGoogleAnalyticsEvent(_event.eventName, _event.propertyChoice, _selectedProperty.propertyValueChoice);
        }

        // Amplitude
        foreach (NorvovelAnalyticsEvent _event in amplitudeAnalytics)
        {
            // One dictionary serves every Amplitude event and is emptied here so properties of the
            // previous event are not sent again.
            _propertiesToSend.Clear();

            foreach (NorvovelAnalyticsEventProperty _property in _event.eventProperties)
            {
                // Dictionary.Add throws on a repeated key, so an event listing the same property
                // name twice stops the method here.
                _propertiesToSend.Add(_property.propertyName, _property.propertyValueChoice);
            }

            sendAmplitudeAnalyticsEvent(_event.eventName, _propertiesToSend);
        }
    }

    /// <summary>
    /// Sends a specific event. Useful to debug easily an event when it is triggered(using VysorIo or..)
    /// </summary>
    /// <param name="_indexEvent"></param>
    public void sendEventsTriggeredByIndex(int _indexEvent)
    {
        refreshNotEditableAnalytics();
        NorvovelAnalyticsEventProperty _selectedProperty;

        // The two lists are apart: each sends its event at this index, where it has one
        if (_indexEvent < googleAnalytics.Count)
        {
            _selectedProperty = NorvovelAnalytics.getGoogleSelectedEventPropertyByEvent(googleAnalytics[_indexEvent], googleAnalytics[_indexEvent].propertyChoice);

            sendGoogleAnalyticsEvent(googleAnalytics[_indexEvent].eventName, googleAnalytics[_indexEvent].propertyChoice, _selectedProperty.propertyValueChoice);
        }

        Dictionary<string, object> _propertiesToSend = new Dictionary<string, object>();

        // With three Google and two Amplitude events, index 2 sends only the third Google event.
        if (_indexEvent < amplitudeAnalytics.Count)
        {
            foreach (NorvovelAnalyticsEventProperty _property in amplitudeAnalytics[_indexEvent].eventProperties)
            {
                _propertiesToSend.Add(_property.propertyName, _property.propertyValueChoice);
            }

            sendAmplitudeAnalyticsEvent(amplitudeAnalytics[_indexEvent].eventName, _propertiesToSend);
        }
    }
    #endregion

    #region Private Methods

    private void sendGoogleAnalyticsEvent(string _category, string _action, string _label)
    {
        // Dimensions 1 and 2 are added between beginHit and sendEventHit, carrying the user's
        // profile type and logged-in state with the event.
        Strobotnik.GUA.Analytics.gua.beginHit(Strobotnik.GUA.GoogleUniversalAnalytics.HitType.Event);

        Strobotnik.GUA.Analytics.gua.addCustomDimension(1, AccountManager.getUserProfileType());
        Strobotnik.GUA.Analytics.gua.addCustomDimension(2, AccountManager.isUserLoggedIn());

        Strobotnik.GUA.Analytics.gua.sendEventHit(_category, _action, _label);
    }

    private void sendAmplitudeAnalyticsEvent(string _eventName, Dictionary<string, object> _properties)
    {
        // Before each event the user properties are cleared and ProfileType2 and LoggedIn set
        // again from the current account state.
        Amplitude.Instance.clearUserProperties();
        Amplitude.Instance.setUserProperty("ProfileType2", AccountManager.getUserProfileType());
        Amplitude.Instance.setUserProperty("LoggedIn", AccountManager.isUserLoggedIn());

        Amplitude.Instance.logEvent(_eventName, _properties);

        // Outside production the event is also passed to GodMode.instance.displayAnalytics when an
        // instance exists.
        if (GameManager.environment != EnvironmentType.Production && GodMode.instance != null)
        {
            GodMode.instance.displayAnalytics(_eventName, _properties);
        }
    }

    /// <summary>
    /// The scene parameters are unused; only the refresh matters, so SceneName and similar values
    /// match the newly active scene.
    /// </summary>
    private void refreshFromSceneChanged(Scene _previousScene, Scene _newScene)
    {
        refreshNotEditableAnalytics();
    }

    private void startTimeTrackingIfNeeded()
    {
        // Break leaves only this loop, so the Amplitude loop still runs; both loops write the same
        // Time.time, so the result is the same.
        foreach (NorvovelAnalyticsEvent _event in googleAnalytics)
        {
            NorvovelAnalyticsEventProperty _categoryProperty = NorvovelAnalytics.getGoogleSelectedEventPropertyByEvent(_event, _event.propertyChoice);
            
            // For Google only the selected property of each event is checked.
            if (_categoryProperty.propertyName.Contains(TIMESPENT))
            {
                trackTimeStart = Time.time;
                break;
            }
        }

        foreach (NorvovelAnalyticsEvent _event in amplitudeAnalytics)
        {
            foreach (NorvovelAnalyticsEventProperty _property in _event.eventProperties)
            {
                if (_property.propertyName.Contains(TIMESPENT))
                {
                    trackTimeStart = Time.time;
                    // Return ends the search at the first match, since one timestamp serves every
                    // TimeSpent property.
                    return;
                }
            }
        }
    }

    /// <summary>
    /// To retrieve not editable analytics from different Manager
    /// </summary>
    public void refreshNotEditableAnalytics()
    {
        // Amplitude
        foreach (NorvovelAnalyticsEvent _analyticsEvent in amplitudeAnalytics)
        {
            foreach (NorvovelAnalyticsEventProperty _property in _analyticsEvent.eventProperties)
            {
                // TimeSpent is checked before isEditable, so it is filled even for editable
                // properties. Example: trackTimeStart 12.3 and Time.time 75.8 give 63.5, truncated
                // by the int cast to "63".
                if (_property.propertyName.Contains(TIMESPENT))
                {
                    _property.propertyValueChoice = ((int)(Time.time - trackTimeStart)).ToString();
                }
                else if (!_property.isEditable)
                {
                    // Property names with no case keep whatever propertyValueChoice they already
                    // hold.
                    switch (_property.propertyName)
                    {
                        case "AppName":
                            _property.propertyValueChoice = GameManager.appName.ToString();
                            break;
                        case "ProfileType":
                            _property.propertyValueChoice = AccountManager.getUserProfileType();
                            break;
                        case "Hours":
                            // "t" is the short time pattern of the current culture, so the text
                            // format follows the device locale.
                            _property.propertyValueChoice = DateTime.Now.ToString("t");
                            break;
                        case "SceneName":
                            _property.propertyValueChoice = SceneManager.GetActiveScene().name;
                            break;
                        case "KeyChainStatus":
                            _property.propertyValueChoice = AccountManager.getKeychainStatus().ToString();
                            break;
                        case "SignInSource":
                            // When hasToDisplayBtnLater is set the sign-in source is reported as
                            // PopUp, otherwise as Unlock.
                            if (AccountManager.hasToDisplayBtnLater)
                            {
                                _property.propertyValueChoice = AnalyticsPropertySignInSource.PopUp.ToString();
                            }
                            else
                            {
                                _property.propertyValueChoice = AnalyticsPropertySignInSource.Unlock.ToString();
                            }
                            break;
                        case "ActivitiesLalaEN":
                        case "ActivityName":
                            // Holds whatever another component last wrote to sharedData.data1,
                            // such as the scene name from
                            // ActivityFromApplicationSceneAnalyticsInitializer.
                            _property.propertyValueChoice = this.sharedData.data1;
                            break;
                        case "ToyType":
                            // Letter products report their current case setting: the
                            // display_letter_uppercase preference, true by default, picks Letter
                            // and false picks LetterLow; other products report their own type
                            // name.
                            if (GameManager.productType == NorvovelProductType.Letter || GameManager.productType == NorvovelProductType.LetterLow)
                            {
                                if (Selbenix.Utils.PlayerPrefsUtility.get<bool>("display_letter_uppercase", true))
                                {
                                    _property.propertyValueChoice = NorvovelProductType.Letter.ToString();
                                }
                                else
                                {
                                    _property.propertyValueChoice = NorvovelProductType.LetterLow.ToString();
                                }
                            }
                            else
                            {
                                _property.propertyValueChoice = GameManager.productType.ToString();
                            }
                            break;

                        default:
                            break;
                    }
                }
            }
        }

        // Google
        foreach (NorvovelAnalyticsEvent _analyticsEvent in googleAnalytics)
        {
            // Only the selected category of each Google event is refreshed; its other categories
            // keep their values.
            NorvovelAnalyticsEventProperty _category = NorvovelAnalytics.getGoogleSelectedEventPropertyByEvent(_analyticsEvent, _analyticsEvent.propertyChoice);
            if (_category.propertyName.Contains(TIMESPENT))
            {
                _category.propertyValueChoice = ((int)(Time.time - trackTimeStart)).ToString();
            }
            else if (!_category.isEditable)
            {
                // Google category names draw on the same sources as the Amplitude switch: NewUser
                // takes the profile type, AppLaunch the time, ContactUs the scene name, and
                // ToyType has no case here.
                switch (_category.propertyName)
                {
                    case "AppName":
                        _category.propertyValueChoice = GameManager.appName.ToString();
                        break;
                    case "NewUser":
                        _category.propertyValueChoice = AccountManager.getUserProfileType();
                        break;
                    case "AppLaunch":
                        _category.propertyValueChoice = DateTime.Now.ToString("t");
                        break;
                    case "ContactUs":
                        _category.propertyValueChoice = SceneManager.GetActiveScene().name;
                        break;
                    case "AppUnlockKeyChainStatus":
                        _category.propertyValueChoice = AccountManager.getKeychainStatus().ToString();
                        break;
                    case "SigninEnter":
                        if (AccountManager.hasToDisplayBtnLater)
                        {
                            _category.propertyValueChoice = AnalyticsPropertySignInSource.PopUp.ToString();
                        }
                        else
                        {
                            _category.propertyValueChoice = AnalyticsPropertySignInSource.Unlock.ToString();
                        }
                        break;
                    case "ActivitiesLalaEN":
                    case "ActivityName":
                        _category.propertyValueChoice = this.sharedData.data1;
                        break;
                    default:
                        break;
                }
            }
        }
    }
    #endregion
}

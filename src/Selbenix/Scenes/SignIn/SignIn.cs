/*
 * Drives a multi-panel sign-up and sign-in flow. Each step panel registers itself through
 * initiateCurrentStep when it is enabled, and the next and previous handlers here use that current
 * state to pick the following panel, hiding the step panels first. The user being built lives in
 * userSignIn, which the panels fill in and which is pushed into AccountManager before server
 * calls. Server requests run as coroutines whose callbacks switch panels, fire analytics trackers
 * and set isServerNotReachable from the returned error code. A stored flag makes the scene reopen
 * on the activation-code panel until a session is created or the user leaves.
 */
using Selbenix.M_Server;
using Selbenix.Utils;
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace Selbenix.Scenes.SignIn
{
    public class SignIn : MonoBehaviour
    {
        /// <summary>
        /// Set by the first SignIn to wake; later instances do not replace it. The step panels read
        /// it in their OnEnable, so it has to be set by then.
        /// </summary>
        public static SignIn instance;

        [Header("SignIn Panels")]
        [SerializeField] private SignInUserType panelUserType;
        [SerializeField] private SignInChildren panelChildren;
        [SerializeField] private SignInCountryLanguage panelCountryLanguage;
        [SerializeField] private SignInGetEmail panelGetEmail;
        [SerializeField] private SignInNoInternet panelNoInternet;
        [SerializeField] private SignInActivationCode panelActivationCode;
        [SerializeField] private SignInThanksYou panelThanksYou;
        [SerializeField] private SignInGetEmailAlreadyHaveAccount panelGetEmailAlreadyAccount;
        [SerializeField] private GameObject panelLoading;

        [Header("Analytics Success Tracker")]
        [SerializeField] private NorvovelAnalyticsEventTracker successSigninTracker;
        [SerializeField] private NorvovelAnalyticsEventTracker successLoginTracker;

        [Header("Analytics Error Tracker")]
        [SerializeField] private NorvovelAnalyticsEventTracker errorResetPasswordTracker;
        [SerializeField] private NorvovelAnalyticsEventTracker errorCreateUserTracker;
        [SerializeField] private NorvovelAnalyticsEventTracker errorLoginTracker;
        [SerializeField] private NorvovelAnalyticsEventTracker errorDoesUserExistTracker;

        /// <summary>
        /// Step whose panel was last enabled; onClickNextStep, onClickPreviousStep and the server
        /// callbacks all branch on it.
        /// </summary>
        private StateSignIn currentState;
        /// <summary>
        /// Inactive and active arrow tints, given as 0-255 values scaled to Unity's 0-1 range (218
        /// / 255 ≈ 0.855).
        /// </summary>
        private Color desactivateColor = new Color(218, 218, 218, 255) / 255;
        private Color activateColor = new Color(148, 230, 234, 255) / 255;


        #region PROPERTIES

        public User userSignIn { get; set; }
        /// <summary>
        /// True only after a failure classed as an unexpected server error, or, for session
        /// creation, any code not listed there; each handled failure first resets it to false.
        /// </summary>
        public bool isServerNotReachable { get; set; }
        public bool isFromPopup { get; set; }
        /// <summary>
        /// Step to return to from the no-internet panel or the activation-code panel; set when the
        /// existence check routes the user to the activation code.
        /// </summary>
        public StateSignIn stateComeFrom { get; set; }
        /// <summary>
        /// When true, the user-type step leads to the existing-account email panel instead of the
        /// new-account steps; going back from that panel clears it.
        /// </summary>
        public bool haveAlreadyAccount { get; set; }

        #endregion

        #region Unity Methods 
        private void Awake()
        {
            if (instance == null)
            {
                instance = this;
            }
            
        }

        private void Start()
        {
            // A fresh User on each scene load, with this app as its one product and the current
            // device as its one device.
            userSignIn = new User();
            userSignIn.products = new System.Collections.Generic.List<NorvovelApp>() { GameManager.app };
            userSignIn.devices = new System.Collections.Generic.List<Device>() { NorvovelDeviceUtility.getCurrentDevice() };
            // Records the current day of the year (1-366) each time this scene starts.
            PlayerPrefsUtility.set<int>("ProfileUserTimerStarted", DateTime.Today.DayOfYear);

            // The flag is set while the activation-code panel is shown and cleared by leaving or
            // by a created session, so reopening the scene resumes at that panel.
            if (PlayerPrefsUtility.get<bool>("sign_in_has_to_activate_code", false))
            {
                disableAllPanels();
                panelActivationCode.gameObject.SetActive(true);
            }

            this.GetComponent<NorvovelAnalyticsEventTracker>().sendAllEventsTriggered();
        }
        #endregion

        #region Intern Methods
        public void initiateCurrentStep(StateSignIn _state)
        {
            currentState = _state;
        }

        public void changeArrowStatus(NorvovelImage _btnArrowNext, bool _status)
        {
            if (_status)
            {   
                _btnArrowNext.color = activateColor;
            }
            else
            {
                _btnArrowNext.color = desactivateColor;
            }
        }

        /// <summary>
        /// Checks whether the entered email already has an account. The answer arrives in
        /// callbackCustomerExistantGetEmail, which decides between finishing sign-up, asking for an
        /// activation code and flagging the email.
        /// </summary>
        public void userExistStepRegistration()
        {
            activatePanelLoading(true);
            // The account is refreshed from userSignIn before its email is read for the request.
            AccountManager.updateUserFromRefUser(userSignIn);
            StartCoroutine(ServerUser.isCustomerExistant(AccountManager.accountUser.email, (_response) => callbackCustomerExistantGetEmail(_response)));
        }

        /// <summary>
        /// Asks the server to send a code to the account email. Unlike the other requests it does
        /// not show the loading panel, but its callback hides it.
        /// </summary>
        public void resetPasswordStepActivation()
        {
            StartCoroutine(ServerUser.resetPassword(AccountManager.accountUser.email, (_response) => callbackResetPasswordSuccessfull(_response)));
        }

        /// <summary>
        /// Opens a session with the account email and the typed activation code as the password;
        /// the result goes to callbackCreateSessionValidationCodeSuccess.
        /// </summary>
        public void activationCodeCreateSession(string _password)
        {
            
            activatePanelLoading(true);
            StartCoroutine(ServerUser.createSession(AccountManager.accountUser.email, _password, (_response) => callbackCreateSessionValidationCodeSuccess(_response), false));
        }

        public void onClickLater()
        {
            // Counts how many times the user has chosen to finish later.
            PlayerPrefsUtility.set<int>("ProfileUserNumberLaterClicked", PlayerPrefsUtility.get<int>("ProfileUserNumberLaterClicked", 0) + 1);
            PlayerPrefsUtility.set<bool>("sign_in_has_to_activate_code", false);
            endProcess();
        }

        /// <summary>
        /// Picks the panel before the current step. For example, CountryLanguage goes back to
        /// Children for a parent and to UserType otherwise; unlisted states fall back to UserType.
        /// </summary>
        public void onClickPreviousStep()
        {
            GameObject goPrevious;

            switch (currentState)
            {
                case StateSignIn.GetEmailAlreadyHaveAccount:
                    haveAlreadyAccount = false;
                    goPrevious = panelUserType.gameObject;
                    break;
                case StateSignIn.Children:
                    goPrevious = panelUserType.gameObject;
                    break;
                case StateSignIn.CountryLanguage:
                    // Enum.Parse throws unless typeName is a UserType member name, so the
                    // user-type step must have set it before this step is left backwards.
                    UserType type = (UserType)Enum.Parse(typeof(UserType), userSignIn.typeName);
                    if (type == UserType.Parent)
                    {
                        goPrevious = panelChildren.gameObject;
                    }
                    else
                    {
                        goPrevious = panelUserType.gameObject;
                    }
                    break;
                case StateSignIn.GetEmail:
                    goPrevious = panelCountryLanguage.gameObject;
                    break;
                case StateSignIn.ActivationCode:
                    // The activation code can be reached from either email panel, so stateComeFrom
                    // tells which one to reopen.
                    switch (stateComeFrom)
                    {
                        case StateSignIn.GetEmailAlreadyHaveAccount:
                            goPrevious = panelGetEmailAlreadyAccount.gameObject;
                            break;
                        default:
                            goPrevious = panelGetEmail.gameObject;
                            break;
                    }
                    break;
                default :
                    goPrevious = panelUserType.gameObject;
                    break;
            }

            // The step panels are hidden before the chosen one is shown.
            disableAllPanels();
            goPrevious.SetActive(true);
        }

        /// <summary>
        /// Saves userSignIn to the account, then moves forward from the current step. UserType
        /// branches on haveAlreadyAccount and on whether the type is Parent; any state not listed
        /// goes to the new-account email panel.
        /// </summary>
        public void onClickNextStep()
        {
            updateKeychain();

            GameObject goNext; 
            switch (currentState)
            {
                case StateSignIn.UserType :
                    if (haveAlreadyAccount)
                    {
                        goNext = panelGetEmailAlreadyAccount.gameObject;
                    }
                    else
                    {
                        // Compares against the enum name, the same string that onClickPreviousStep
                        // parses back.
                        if (userSignIn.typeName == UserType.Parent.ToString())
                        {
                            goNext = panelChildren.gameObject;
                        }
                        else
                        {
                            goNext = panelCountryLanguage.gameObject;
                        }
                    }
                    break;
                case StateSignIn.Children:
                    goNext = panelCountryLanguage.gameObject;
                    break;
                case StateSignIn.CountryLanguage:
                    goNext = panelGetEmail.gameObject;
                    break;
                default :
                    goNext = panelGetEmail.gameObject;
                    break;


            }

            disableAllPanels();
            goNext.SetActive(true);
        }

        public void updateKeychain()
        {
            AccountManager.updateUserFromRefUser(userSignIn);
        }


        /// <summary>
        /// Closes only the no-internet overlay and leaves the panel under it as it was;
        /// currentState goes back to the step saved in stateComeFrom.
        /// </summary>
        public void onClickConnectToInternet()
        {
            panelNoInternet.gameObject.SetActive(false);
            currentState = stateComeFrom;
        }




        /// <summary>
        /// Clears the resume flag and loads the menu scene, whether or not an account was made.
        /// </summary>
        public void endProcess()
        {
            PlayerPrefsUtility.set<bool>("sign_in_has_to_activate_code", false);
            SceneManager.LoadScene(NorvovelScenes.Menu.ToString());
        }

        /// <summary>
        /// Shows the thanks panel and asks AccountManager to create the user on the server.
        /// </summary>
        public void endProcessSignIn()
        {
            Debug.Log(panelGetEmail+"\n"+panelUserType+"\n"+panelChildren+"\n"+panelCountryLanguage);
            disableAllPanels();
            panelThanksYou.gameObject.SetActive(true);
            AccountManager.createUserNorvovelServer();
        }

        /// <summary>
        /// White marks a field as valid; the invalid tint comes from a LetterPiece created with id
        /// "A".
        /// </summary>
        public void setImageValid(Image _imgToChange, bool _valid)
        {
            if (_valid)
            {
                _imgToChange.color = Color.white;
            }
            else
            {
                _imgToChange.color = new Selbenix.M_Detection.LetterPiece { id = "A" }.color;
            }
        }

        public void setImagesValid(System.Collections.Generic.List<NorvovelImage> _listImg, bool _valid)
        {
            foreach(NorvovelImage img in _listImg)
            {
                setImageValid(img, _valid);
            }
        }

        public void activatePanelLoading(bool _status)
        {   
            panelLoading.SetActive(_status);
        }

        /// <summary>
        /// Hides the loading overlay and the step panels. The thanks panel is not touched, so
        /// callers that want it turn it on after this call.
        /// </summary>
        private void disableAllPanels()
        {
            activatePanelLoading(false);
            panelUserType.gameObject.SetActive(false);
            panelChildren.gameObject.SetActive(false);
            panelCountryLanguage.gameObject.SetActive(false);
            panelGetEmail.gameObject.SetActive(false);
            panelActivationCode.gameObject.SetActive(false);
            panelGetEmailAlreadyAccount.gameObject.SetActive(false);
            panelNoInternet.gameObject.SetActive(false);

        }
        #endregion

        #region List Callback
        /// <summary>
        /// Acts only when the existence check fails, and the error code picks the outcome. On the
        /// existing-account email panel, codes 102 and 401 are handed back to that panel as a bad
        /// email.
        /// </summary>
        private void callbackCustomerExistantGetEmail(ServerResponse _response)
        {
            if (!_response.state)
            {
                ServerException exception = _response.item as ServerException;
                isServerNotReachable = false;
                activatePanelLoading(false);

                switch (exception.code)
                {
                    case 102:
                        switch (currentState)
                        {
                            case StateSignIn.GetEmailAlreadyHaveAccount:
                                panelGetEmailAlreadyAccount.hasEnterBadEmail(exception.code);
                                break;
                            default:
                                // Outside the existing-account panel, code 102 completes sign-up:
                                // the success tracker fires and the thanks panel opens.
                                successSigninTracker.sendAllEventsTriggered();
                                endProcessSignIn();
                                break;
                        }
                        break;
                    case 203:
                        // Remembers the email step, so the activation panel shows the matching
                        // notice and can go back to it.
                        stateComeFrom = currentState;
                        disableAllPanels();
                        panelActivationCode.gameObject.SetActive(true);
                        break;
                    case 401:
                        switch (currentState)
                        {
                            case StateSignIn.GetEmailAlreadyHaveAccount:
                                panelGetEmailAlreadyAccount.hasEnterBadEmail(exception.code);
                                break;
                            default:
                                panelGetEmail.hasEnterBadEmail();
                                break;
                        }
                        break;
                    // Only this code marks the server as unreachable; which tracker fires depends
                    // on the email step that made the request.
                    case (int)ServerErrorCode.SERVER_UNEXPECTED_ERROR:
                        isServerNotReachable = true;
                        panelNoInternet.gameObject.SetActive(true);
                        switch (currentState)
                        {
                            case StateSignIn.GetEmailAlreadyHaveAccount:
                                errorDoesUserExistTracker.sendAllEventsTriggered();
                                break;
                            case StateSignIn.GetEmail:
                                errorCreateUserTracker.sendAllEventsTriggered();
                                break;
                        }
                        
                        break;
                    // Any other code shows the no-internet panel without setting
                    // isServerNotReachable.
                    default:
                        panelNoInternet.gameObject.SetActive(true);
                        break;
                }               
            }
        }

        /// <summary>
        /// On success the activation panel shows its code-sent message. On failure the no-internet
        /// panel opens for every code, and analytics fire only for the unexpected-error code.
        /// </summary>
        private void callbackResetPasswordSuccessfull(ServerResponse _response)
        {
            activatePanelLoading(false);
            if (_response.state)
            {
                panelActivationCode.onCodeReceived();
            }
            else
            {
                ServerException exception = _response.item as ServerException;
                isServerNotReachable = false;

                switch (exception.code)
                {
                    case (int)ServerErrorCode.SERVER_UNEXPECTED_ERROR:
                        errorResetPasswordTracker.sendAllEventsTriggered();
                        isServerNotReachable = true;
                        panelNoInternet.gameObject.SetActive(true);
                        break;
                    default:
                        panelNoInternet.gameObject.SetActive(true);
                        break;
                }
            }
        }

        /// <summary>
        /// On success the account is marked as synced, the resume flag is cleared and the user is
        /// refreshed from the server before the thanks panel shows.
        /// </summary>
        private void callbackCreateSessionValidationCodeSuccess(ServerResponse _response)
        {
            if (_response.state)
            {
                successLoginTracker.sendAllEventsTriggered();
                PlayerPrefsUtility.set<bool>("is_user_sync_server", true);
                PlayerPrefsUtility.set<bool>("sign_in_has_to_activate_code", false);
                AccountManager.updateUserFromNorvovelServer();
                disableAllPanels();
                panelThanksYou.gameObject.SetActive(true);
            }
            else
            {
                activatePanelLoading(false);
                isServerNotReachable = false;
                ServerException exception = _response.item as ServerException;
                switch (exception.code)
                {
                    // Code 203 here leads to the activation panel's wrong-code message.
                    case 203:
                        panelActivationCode.showErrorActivationCode();
                        break;
                    // A missing connection shows the no-internet panel without the login-error
                    // tracker; any other code counts as a login error and marks the server as
                    // unreachable.
                    case (int)ServerErrorCode.NO_INTERNET:
                        panelNoInternet.gameObject.SetActive(true);
                        break;
                    default:
                        errorLoginTracker.sendAllEventsTriggered();
                        isServerNotReachable = true;
                        panelNoInternet.gameObject.SetActive(true);
                        break;
                }
            }
        }
        #endregion


    }
}

/*
 * Runs the activation-code step. The user either types a code, which SignIn sends as the password
 * of a new session, or asks for a new code by email; the send button is locked for five seconds
 * after each request. Enabling the panel sets the stored resume flag and registers the step with
 * SignIn, whose callbacks report back through onCodeReceived and showErrorActivationCode.
 */
using Selbenix.Utils;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Selbenix.Scenes.SignIn
{
    public class SignInActivationCode : MonoBehaviour
    {
        /// <summary>
        /// Keys handed to txtInformUser.refreshDisplay.
        /// </summary>
        private const string EMAIL_CORRECTLY_SEND = "txt-multi-preventemailsent";
        private const string INCORRECT_CODE = "txt-multi-badactivationcode";
        private const string NO_INTERNET_CONNECTION = "txt-multi-nointernet";
        private const string CONNECTION_IMPOSSIBLE = "txt-multi-connectionimpossible";


        [Header("Current Step")]
        [SerializeField] private StateSignIn panelSignIn;

        [Header("Control Before Next")]
        [SerializeField] private NorvovelImage btnOK;
        [SerializeField] private NorvovelImage inputCode;

        [Header("Others")]
        [SerializeField] private NorvovelText txtInformUser;
        [SerializeField] private GameObject txtAccountAlreadyExist;
        [SerializeField] private NorvovelButton btnSendCode;


        private Color ERROR_COLOR = new Color(0.9098039f,0.12941177f,0.27058825f);
        private Color EMAIL_CORRECTLY_SEND_COLOR = new Color(0.5294118f, 0.73333335f, 0.011764706f);
        /// <summary>
        /// Last trimmed code from the input; it stays empty until the field is edited.
        /// </summary>
        private string code;

        private void Start()
        {
            code = string.Empty;
        }

        private void OnEnable()
        {
            PlayerPrefsUtility.set<bool>("sign_in_has_to_activate_code", true);
            // Leaving within five seconds of a send stopped the coroutine that gives the button back
            btnSendCode.interactable = true;
            SignIn.instance.initiateCurrentStep(panelSignIn);
            // The notice is hidden when the user came from the existing-account email panel and
            // shown otherwise.
            if (SignIn.instance.stateComeFrom.Equals(StateSignIn.GetEmailAlreadyHaveAccount))
            {
                txtAccountAlreadyExist.SetActive(false);
            }
            else
            {
                txtAccountAlreadyExist.SetActive(true);
            }
            
            txtInformUser.gameObject.SetActive(false);
        }



        /// <summary>
        /// Trimming makes a code of only spaces count as empty, which leaves the arrow inactive. An
        /// empty code is not marked invalid here; only the OK button does that.
        /// </summary>
        public void onEndEditCode(string _value)
        {
            code = _value.Trim();

            if (!string.IsNullOrEmpty(code))
            {
                SignIn.instance.setImageValid(inputCode, true);
                SignIn.instance.changeArrowStatus(btnOK, true);
            }
            else
            {
                SignIn.instance.changeArrowStatus(btnOK, false);
            }
        }

        public void onClickSendCode()
        {
            txtInformUser.gameObject.SetActive(false);
            SignIn.instance.resetPasswordStepActivation();
            // The button can't be pressed again for five seconds.
            StartCoroutine(coroutDisableSendCode());
        }

        /// <summary>
        /// A non-empty code goes to SignIn.activationCodeCreateSession, which shows the loading
        /// panel until the server answers.
        /// </summary>
        public void onClickBtnOkCode()
        {
            if (string.IsNullOrEmpty(code))
            {
                SignIn.instance.setImageValid(inputCode, false);
            }
            else
            {
                txtInformUser.gameObject.SetActive(false);
                SignIn.instance.activationCodeCreateSession(code);
            }
           
        }


        public void onSuccessLockPanel()
        {
            Application.OpenURL(NorvovelMainUtility.generateMailContactUs("None"));
        }

        public void onCodeReceived()
        {
            txtInformUser.color = EMAIL_CORRECTLY_SEND_COLOR;
            txtInformUser.refreshDisplay(EMAIL_CORRECTLY_SEND);
            txtInformUser.gameObject.SetActive(true);
        }

        #region DisableButtonAfterClicked
        IEnumerator coroutDisableSendCode()
        {
            btnSendCode.interactable = false;
            yield return new WaitForSeconds(5f);
            btnSendCode.interactable = true;
        }
        #endregion
        #region Error_Activation
        /// <summary>
        /// Empties the input field, then shows the wrong-code message in the error color.
        /// </summary>
        public void showErrorActivationCode()
        {
            inputCode.GetComponent<InputField>().text = string.Empty;
            txtInformUser.color = ERROR_COLOR;
            txtInformUser.refreshDisplay(INCORRECT_CODE);
            txtInformUser.gameObject.SetActive(true);
        }
        #endregion
    }
}

/*
 * Same email step as the registration variant, but for users who already have an account: the
 * email alone decides whether the OK arrow is lit, and onEndEditEmail sets it directly. Each edit
 * is copied into userSignIn and the keychain is refreshed. hasEnterBadEmail picks an error text by
 * code and then shows it.
 */
using UnityEngine;

namespace Selbenix.Scenes.SignIn
{
	public class SignInGetEmailAlreadyHaveAccount : MonoBehaviour 
	{
		const string ERROR_INEXISTANT_ACCOUNT = "txt-multi-noaccountassociateemail";
		const string ERROR_INVALID_EMAIL = "txt-multi-emailunavailable";

		// Current Step
		[Header("Current Step")]
		[SerializeField] StateSignIn panelSignIn;

		// Control Before Next
		[Header("Control Before Next")]
		[SerializeField] NorvovelImage btnOK;
		[SerializeField] NorvovelImage inputUserEmail;

		// Others
		[Header("Others")]
		[SerializeField] NorvovelText txtError;
		

		private string userEmail;
		private bool matchSuccess;





		/// <summary>
		/// Start runs once after the first OnEnable, so these values survive the panel being
		/// disabled and re-enabled.
		/// </summary>
		void Start()
		{
			matchSuccess = false;
			userEmail = string.Empty;
		}


		void OnEnable() 
		{
			SignIn.instance.initiateCurrentStep(panelSignIn);
		}


		public void onEndEditEmail(string _value) 
		{
			if (NorvovelMainUtility.IsEmailValid(_value))
			{
				txtError.gameObject.SetActive(false);
				SignIn.instance.setImageValid(inputUserEmail, true);
				userEmail = _value;
				matchSuccess = true;
				SignIn.instance.changeArrowStatus(btnOK, true);
			}
			else
			{
				matchSuccess = false;
				SignIn.instance.changeArrowStatus(btnOK, false);
			}
			// An invalid entry leaves userEmail at the last accepted address, which is what gets
			// written here.
			SignIn.instance.userSignIn.email = userEmail;
			SignIn.instance.updateKeychain();
		}
		
		
		public void onClickOK() 
		{
			if (!matchSuccess)
			{
				SignIn.instance.setImageValid(inputUserEmail, false);
			}
			else
			{
				// The error text is hidden only here or on a valid edit; OnEnable does not reset
				// it.
				txtError.gameObject.SetActive(false);
				GetComponent<NorvovelAnalyticsEventTracker>().sendAllEventsTriggered();
				SignIn.instance.userSignIn.email = userEmail;
				SignIn.instance.userExistStepRegistration();
			}
		}


		public void hasEnterBadEmail(int _codeError)
		{
			// Codes 102 and 401 each select their own localized key; any other code keeps whatever
			// text was shown before, yet the error is still made visible.
			switch (_codeError)
			{
				case 102:
				{
					txtError.refreshDisplay(ERROR_INEXISTANT_ACCOUNT);
					break;
				}
				case 401:
				{
					txtError.refreshDisplay(ERROR_INVALID_EMAIL);
					break;
				}
				default:
				{
					break;
				}
			}
			txtError.gameObject.SetActive(true);
		}
	}
}

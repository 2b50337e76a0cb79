/*
 * Collects a first name and an email on one sign-in step, copying each edit into
 * SignIn.instance.userSignIn and refreshing the keychain straight away. Both edit handlers end in
 * checkIfCanGoNext, which lights the OK arrow only when the name is non-empty and the last email
 * typed was valid. onClickOK repeats that check, flags the first bad input, and otherwise sends
 * analytics and moves on through userExistStepRegistration.
 */
using UnityEngine;

namespace Selbenix.Scenes.SignIn
{
	public class SignInGetEmail : MonoBehaviour 
	{
		// Current Step
		[Header("Current Step")]
		[SerializeField] StateSignIn panelSignIn;

		// Control Before Next
		[Header("Control Before Next")]
		[SerializeField] NorvovelImage btnOK;
		[SerializeField] NorvovelImage inputUserName;
		[SerializeField] NorvovelImage inputUserEmail;

		// Others
		[Header("Others")]
		[SerializeField] GameObject txtError;


		private string userName;
		private string userEmail;
		/// <summary>
		/// True only when the most recent email entry passed IsEmailValid; userEmail can still hold
		/// an older valid address.
		/// </summary>
		private bool matchSuccess;
		



		/// <summary>
		/// Unity runs Start once, after the first OnEnable, so these resets do not happen again
		/// when the panel is re-enabled.
		/// </summary>
		void Start()
		{
			matchSuccess = false;
			userName = string.Empty;
			userEmail = string.Empty;
		}


		void OnEnable() 
		{
			// Reports this panel as the current step each time it becomes active and hides any
			// earlier email error.
			SignIn.instance.initiateCurrentStep(panelSignIn);
			txtError.SetActive(false);
		}


		public void hasEnterBadEmail()
		{
			txtError.SetActive(true);
		}


		/// <summary>
		/// A whitespace-only value passes the emptiness test but trims to an empty name, so the
		/// arrow stays off.
		/// </summary>
		public void onEndEditName(string _value) 
		{
			if (!string.IsNullOrEmpty(_value))
			{
				SignIn.instance.setImageValid(inputUserName, true);
				userName = _value.Trim();
			}
			else
			{
				userName = string.Empty;
			}
			SignIn.instance.userSignIn.firstName = userName;
			SignIn.instance.updateKeychain();
			checkIfCanGoNext();
		}


		public void onEndEditEmail(string _value) 
		{
			if (NorvovelMainUtility.IsEmailValid(_value))
			{
				txtError.SetActive(false);
				SignIn.instance.setImageValid(inputUserEmail, true);
				userEmail = _value;
				matchSuccess = true;
			}
			else
			{
				matchSuccess = false;
			}
			// On an invalid entry this writes the last accepted address, or empty if none has been
			// accepted yet.
			SignIn.instance.userSignIn.email = userEmail;
			SignIn.instance.updateKeychain();
			checkIfCanGoNext();
		}
		

		private void checkIfCanGoNext()
		{
			if (!matchSuccess || string.IsNullOrEmpty(userName))
			{
				SignIn.instance.changeArrowStatus(btnOK, false);
			}
			else
			{
				SignIn.instance.changeArrowStatus(btnOK, true);
			}
		}
		
		
		public void onClickOK() 
		{
			// The name is checked before the email, so only the first failing field is marked
			// invalid per click.
			if (string.IsNullOrEmpty(userName))
			{
				SignIn.instance.setImageValid(inputUserName, false);
			}
			else if (!matchSuccess)
			{
				SignIn.instance.setImageValid(inputUserEmail, false);
			}
			else
			{
				SignIn.instance.userSignIn.firstName = userName;
				SignIn.instance.userSignIn.email = userEmail;
				GetComponent<NorvovelAnalyticsEventTracker>().sendAllEventsTriggered();
				SignIn.instance.userExistStepRegistration();
			}
		}


		#region Helpers

		public override string ToString()
		{
			return ("PU1 -> name : " + userName + ", mail : " + userEmail);
		}

		#endregion
	}
}

/*
 * Lets the user pick a profile type on the sign-in step, stored as the UserType name in
 * userSignIn.typeName. Choosing a checkbox enables the next arrow and updates the keychain;
 * onClickNext refuses to advance until the button group has an active button. A separate link
 * marks the user as already having an account and advances at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Selbenix.Scenes.SignIn
{
	public class SignInUserType : MonoBehaviour
	{
		// Current Step
		[Header("Current Step")]
		[SerializeField] StateSignIn panelSignIn;


		// Control Before Next
		[Header("Control Before Next")]
		[SerializeField] List<NorvovelImage> listCheckBoxType;
		[SerializeField] NorvovelImage btnArrowNext;

		// Buttons
		[Header("Buttons")]
		[SerializeField] NorvovelButton linkHaveAccount;
		[SerializeField] NorvovelButton linkLater;

		// Others
		[Header("Others")]
		[SerializeField] NorvovelButtonGroup groupType;
		


		private UserType userType;





		void Start()
		{
			SignIn.instance.haveAlreadyAccount = false;
			// Parent is the default until a checkbox is chosen.
			userType = UserType.Parent;
		}


		void OnEnable ()
		{
			SignIn.instance.initiateCurrentStep(panelSignIn);
			StartCoroutine(coroutCheckIfHasToDisplayLinks());
		}


		/// <summary>
		/// The type is taken from the clicked button's name: any name containing "parent" in any
		/// case, such as "BtnParent", gives Parent, and every other name gives Teacher.
		/// </summary>
		public void onClickCheckBoxType(NorvovelButton _activeButton)
		{
			SignIn.instance.changeArrowStatus(btnArrowNext, true);
			SignIn.instance.setImagesValid(listCheckBoxType, true);
			if(_activeButton.name.ToLower().Contains("parent"))
			{
				userType = UserType.Parent;
			}
			else
			{
				userType = UserType.Teacher;
			}
			SignIn.instance.userSignIn.typeName = userType.ToString();
			SignIn.instance.updateKeychain();
		}


		public void onClickHaveAccount()
		{
			SignIn.instance.haveAlreadyAccount = true;
			SignIn.instance.onClickNextStep();
		}


		public void onClickNext()
		{
			// Validity comes from the button group, not from userType, which always holds a value.
			if (!groupType.hasButtonActive())
			{
				SignIn.instance.setImagesValid(listCheckBoxType, false);
			}
			else
			{
				GetComponent<NorvovelAnalyticsEventTracker>().sendAllEventsTriggered();
				SignIn.instance.userSignIn.typeName = userType.ToString();
				SignIn.instance.onClickNextStep();
			}
		}


		#region Helpers

		public override string ToString()
		{
			return ("PU2 -> profile : " + userType.ToString());
		}


		IEnumerator coroutCheckIfHasToDisplayLinks()
		{
			// The check runs after the current frame ends; when hasToDisplayBtnLater is set the
			// have-account link is swapped for the later link, and nothing is changed back
			// otherwise.
			yield return new WaitForEndOfFrame();
			if (AccountManager.hasToDisplayBtnLater)
			{
				linkHaveAccount.gameObject.SetActive(false);
				linkLater.gameObject.SetActive(true);
			}
		}

		#endregion
	}
}

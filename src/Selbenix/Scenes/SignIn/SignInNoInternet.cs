/*
 * Shown when sign-in cannot reach the network, letting the user carry on anyway. Continuing first
 * creates a server user unless the keychain status is already TokenOK, then ends the sign-in
 * process.
 */
using UnityEngine;

namespace Selbenix.Scenes.SignIn
{
	public class SignInNoInternet : MonoBehaviour 
	{
		// Current Step
		[Header("Current Step")]
		[SerializeField] StateSignIn panelSignIn;


		// Others
		[Header("Others")]
		[SerializeField] GameObject txtError;
		


		void OnEnable() 
		{
			SignIn.instance.initiateCurrentStep(panelSignIn);

			// The error text is only switched on here, never off.
			if (SignIn.instance.isServerNotReachable)
			{
				txtError.SetActive(true);
			}
		}


		public void onClickContinueSignIn()
		{
			if (AccountManager.getKeychainStatus() != AnalyticsPropertyKeyChainStatus.TokenOK)
			{
				AccountManager.createUserNorvovelServer();
			}
			SignIn.instance.endProcess();
		}
	}
}

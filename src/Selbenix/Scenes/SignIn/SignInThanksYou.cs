/*
 * Final thank-you step: registers itself as the current step, then ends the sign-in process after
 * a fixed five-second wait.
 */
using UnityEngine;
using System.Collections;

namespace Selbenix.Scenes.SignIn
{
	public class SignInThanksYou : MonoBehaviour 
	{
		// Current Step
		[Header("Current Step")]
		[SerializeField] StateSignIn panelSignIn;





		/// <summary>
		/// Start runs once, so re-enabling the panel does not restart the timer.
		/// </summary>
		void Start() 
		{
			StartCoroutine(coroutEndProcess());
			SignIn.instance.initiateCurrentStep(panelSignIn);
		}


		IEnumerator coroutEndProcess()
		{
			yield return new WaitForSeconds(5);
			SignIn.instance.endProcess();
		}
	}
}

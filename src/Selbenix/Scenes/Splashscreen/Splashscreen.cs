/*
 * Holds the splash screen until localization and detection have both reported ready, then loads
 * the next scene. Each init handler unsubscribes itself and sets its flag, so the scene change
 * starts once, whichever finishes last. The change is delayed so the splash stays up at least two
 * seconds from Awake, and the target scene depends on the unlock state and a stored sign-in flag.
 */
using Selbenix.M_Localization;
using Strobotnik.GUA;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using Selbenix.Utils;
using System.Collections.Generic;
using Selbenix.M_Detection;


namespace Selbenix.Scenes.Splashscreen
{
	/// <summary>
	/// This class initializes the game and it loads the first real scene
	/// </summary>
	[RequireComponent(typeof(NorvovelAnalyticsEventTracker))]
	public class Splashscreen : MonoBehaviour
	{
		private float	startTime;

        //Flag for initialization
		private bool	isLocalizationInit;
        private bool isDetectionInit;

		void Awake()
		{
			startTime = Time.time;
			Screen.fullScreen = true;
            DetectionInitializer.onInit += onDetectionInit;
            LocalizationInitializer.onInit += onLocalizationInit;
		}

		void Start()
		{
			Analytics.changeScreen(SceneManager.GetActiveScene().name);
		}

        void onDetectionInit()
        {
            DetectionInitializer.onInit -= onDetectionInit;
            isDetectionInit = true;
            checkIfInitIsComplete();
        }

        /// <summary>
        /// This function is called by the singleton when Localisation is inited
        /// </summary>
        void onLocalizationInit()
        {
            LocalizationInitializer.onInit -= onLocalizationInit;
            isLocalizationInit = true;
            checkIfInitIsComplete();
        }

        private void checkIfInitIsComplete()
        {
            // Both flags must be set; the first handler to run only records its own.
            if (isLocalizationInit && isDetectionInit)
            {
                StartCoroutine (changeScene ());
            }
        }

		IEnumerator changeScene()
		{
			// Example: if both inits finish 0.5 s after Awake, it waits a further 1.5 s; if they
			// finish after 3 s, it does not wait.
			float waitedTime = Time.time - startTime;
			if (waitedTime < 2)
			{
				yield return new WaitForSeconds(2 - waitedTime);
			}
			GetComponent<NorvovelAnalyticsEventTracker> ().sendAllEventsTriggered ();
			// Unlocked goes to SignIn when the "sign_in_has_to_activate_code" preference is true,
			// else to Menu; locked goes to PreMenu.
			if (GameManager.isUnlocked) 
			{
				if (PlayerPrefsUtility.get<bool> ("sign_in_has_to_activate_code", false))
				{
					SceneManager.LoadScene (NorvovelScenes.SignIn.ToString ());
				}
				else
				{
					SceneManager.LoadScene (NorvovelScenes.Menu.ToString ());
				}
			} else
			{
				SceneManager.LoadScene (NorvovelScenes.PreMenu.ToString ());
			}
			
		}
	}
}

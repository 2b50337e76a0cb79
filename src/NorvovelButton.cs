/*
 * Extends the UI Button so that a click can change the visual, play a sound, send analytics and
 * run a custom event, and can then, after a delay, open a URL, a scene or an external app. A click
 * goes from OnPointerClick to startClickEvent, then through coroutPlaySound when a sound is set,
 * to callbackEndClickEvent, which starts the open coroutine and the click-lock timer. Radio
 * buttons skip the lock and the visual step and leave their on/off handling to their
 * NorvovelButtonGroup. The open methods and coroutOpenLinkInBrowser share comebackFromBackground
 * and linkAppToOpenInStore, which decide whether a store or web page is opened after an app
 * launch.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections;
using System;
using System.Text;
using Selbenix.M_Localization;
using Selbenix.Utils;

/// <summary>
/// Serializable so the group's radio-click event can be wired in the Inspector. It receives the
/// button that has just become active.
/// </summary>
[Serializable]
public class NorvovelButtonGroupEvent : UnityEngine.Events.UnityEvent<NorvovelButton>
{};

public class NorvovelButton : Button
{
	#region Fields
	#region Serializable

	/// <summary>
	/// When true, the follow-up actions run only after coroutPlaySound instead of straight from
	/// startClickEvent.
	/// </summary>
	[SerializeField]
	private bool playSound = false;

	[SerializeField]
	private AudioClip soundToPlay;

	/// <summary>
	/// When true, the follow-up actions wait until the clip stops. When false, they run in the same
	/// frame and the sound object is destroyed after the clip's length.
	/// </summary>
	[SerializeField]
	private bool waitForEndOfSound = true;

	[SerializeField]
	private NorvovelButtonType type;

	/// <summary>
	/// Used by Radio buttons. Awake shows the animated visual when this starts true, and setIsOn
	/// keeps the flag and the visual in step.
	/// </summary>
	[SerializeField]
	private bool isOn;
	// Group
	[SerializeField]
	private NorvovelButtonGroup group;
	/// <summary>
	/// Key under which NorvovelButtonGroup stores this button. If two buttons in one group share a
	/// value, only the first one found is kept.
	/// </summary>
	[SerializeField]
	private int uniqueIndex;
	/// <summary>
	/// Invoked from setIsOn with the new state, including each time the group switches all its
	/// buttons off.
	/// </summary>
	[SerializeField]
	private NorvovelButtonRadioEvent onValueChanged;



	/// <summary>
	/// Opening happens only when this is true and thingToOpen is not None.
	/// </summary>
	[SerializeField]
	private bool shouldOpenSomething = false;

	[SerializeField]
	private float delayInSeconds = 0;

	[SerializeField]
	private NorvovelButtonOpenEvent thingToOpen;


	/// <summary>
	/// When true, url is a localization key, and the resolved text gets app and language parameters
	/// appended.
	/// </summary>
	[SerializeField]
	private bool isURLLocalized = false;
	[SerializeField]
	private string url;
	
	[SerializeField]
	private string scene;

	[SerializeField]
	private NorvovelButtonSimpleApplication simpleApplication;
	/// <summary>
	/// Localization keys whose text is the store page, opened when the launched app does not bring
	/// this one to the background.
	/// </summary>
	private const string KEY_LINK_DIXD_APPLE_STORE = "link-multi-dixdapplestore";
	private const string KEY_LINK_J100_APPLE_STORE = "link-multi-j100applestore";
	private const string KEY_LINK_POM_APPLE_STORE = "link-multi-pomapplestore";
	private const string KEY_LINK_ALPHA_APPLE_STORE = "link-multi-alphaapplestore";
	private const string KEY_LINK_VOCA_APPLE_STORE = "link-multi-vocaapplestore";
	private const string KEY_LINK_BBBOX_APPLE_STORE = "link-multi-bbboxapplestore";
	private const string KEY_LINK_LALAEN_APPLE_STORE = "link-multi-lalaapplestore";

	private const string KEY_LINK_DIXD_PLAY_STORE = "link-multi-dixdplaystore";
	private const string KEY_LINK_J100_PLAY_STORE = "link-multi-j100playstore";
	private const string KEY_LINK_POM_PLAY_STORE = "link-multi-pomplaystore";
	private const string KEY_LINK_ALPHA_PLAY_STORE = "link-multi-alphaplaystore";
	private const string KEY_LINK_VOCA_PLAY_STORE = "link-multi-vocaplaystore";
	private const string KEY_LINK_BBBOX_PLAY_STORE = "link-multi-bbboxplaystore";
	private const string KEY_LINK_LALAEN_PLAY_STORE = "link-multi-lalaplaystore";

	/// <summary>
	/// Launch schemes. openSelbenixApplication appends "://" to one of them to try starting the
	/// installed app.
	/// </summary>
	private const string LINK_DIXD_OPEN_APP = "com.selbenix.ipad.dixdoigtslite";
	private const string LINK_J100_OPEN_APP = "com.selbenix.jusquacentlite";
	private const string LINK_POM_OPEN_APP = "com.selbenix.plusoumoinslite";
	private const string LINK_ALPHA_OPEN_APP = "com.selbenix.monABClite";
	private const string LINK_VOCA_OPEN_APP = "com.selbenix.vocabulleABClite";
	private const string LINK_BBB_OPEN_APP = "com.selbenix.blablaboxlite";
	private const string LINK_LALAEN_OPEN_APP = "com.selbenix.cvcen";

	[SerializeField]
	private NorvovelAppString selbenixApplication;



	/// <summary>
	/// Selects whether toggleSpriteState swaps between spriteIdle and spriteAnimated or tints
	/// between colorIdle and colorAnimated. Any other value leaves the visual unchanged.
	/// </summary>
	[SerializeField]
	private NorvovelButtonTransition typeOfTransition;

	// Sprite
	[SerializeField]
	private Sprite spriteIdle;
	[SerializeField]
	private Sprite spriteAnimated;
	// Color
	[SerializeField]
	private Color colorIdle;
	[SerializeField]
	private Color colorAnimated;

	/// <summary>
	/// Seconds the animated visual stays before coroutAnimateImage restores the idle one.
	/// </summary>
	[SerializeField]
	private float transitionDuration;

	/// <summary>
	/// Needs a NorvovelAnalyticsEventTracker on the same object. Awake fetches it only when this
	/// flag is set.
	/// </summary>
	[SerializeField]
	private bool triggerAnalytics;

	/// <summary>
	/// When set, each accepted click locks out further clicks through isInteracting until
	/// coroutWaitToInteractAgain clears it.
	/// </summary>
	[SerializeField]
	private bool avoidMultipleClick;

	[SerializeField]
	private UnityEvent customEvent;
	#endregion

	#region Internal 

	private bool openNorvovelSceneListenerAdded = false;

	/// <summary>
	/// Set by OnApplicationPause when the app resumes. coroutOpenLinkInBrowser reads it to tell
	/// whether the launched external app took the foreground.
	/// </summary>
	private bool comebackFromBackground = false;
	private bool isInteracting = false;

	/// <summary>
	/// Filled by openSelbenixApplication before coroutOpenLinkInBrowser starts, which reads the
	/// store link later.
	/// </summary>
	private string linkAppToOpen = string.Empty;
	private string linkAppToOpenInStore = string.Empty;
	#endregion

	#region Analytics Fields
	private NorvovelAnalyticsEventTracker trackerAnalytics;
	#endregion
	#endregion
	
	#region Getters
	public NorvovelButtonGroup getGroup {
	get {
			return group;
		}
	}

	public bool getIsOn {
		get {
			return isOn;
		}
	}

	public int getUniqueIndex
	{
		get {
			return uniqueIndex;
		}
	}
	#endregion
	#region Events

	/// <summary>
	/// Replaces the whole event object, so listeners attached to the previous one no longer run.
	/// </summary>
	public void changeCustomEvent(UnityEvent _newEvent) {

		customEvent = _newEvent;

	}

	/// <summary>
	/// Resets the runtime state. A Radio button that starts on shows its animated visual, since
	/// false selects the animated sprite or color.
	/// </summary>
	protected override void Awake ()
	{
		base.Awake ();

		openNorvovelSceneListenerAdded = false;

		linkAppToOpen = string.Empty;
		linkAppToOpenInStore = string.Empty;

		comebackFromBackground = false;

		if (triggerAnalytics) {
			trackerAnalytics = this.GetComponent<NorvovelAnalyticsEventTracker> ();
		}

		// Radio logic

		if (type == NorvovelButtonType.Radio) {

			// Toggle the state if the button is initially on.
			if (isOn) {
				toggleSpriteState (false);
			}
		}
	}

	/// <summary>
	/// The click lock is cleared on both enable and disable, so a lock still pending when the
	/// object goes inactive cannot block the next click.
	/// </summary>
	protected override void OnEnable ()
	{
		base.OnEnable ();

		isInteracting = false;
	}

	protected override void OnDisable ()
	{
		base.OnDisable ();

		isInteracting = false;
	}

	/// <summary>
	/// A non-interactable button ignores the click before base Button handling, so its onClick
	/// listeners do not fire either.
	/// </summary>
	public override void OnPointerClick (UnityEngine.EventSystems.PointerEventData _eventData)
	{
		if (interactable == false)
			return;
		
		base.OnPointerClick (_eventData);

		// Radio buttons bypass the click lock and the visual change. callbackEndClickEvent and the
		// group handle their state.
		if (type != NorvovelButtonType.Radio) {
		

			bool canBeClicked = true;

			if (avoidMultipleClick) {

				if (isInteracting) {
					canBeClicked = false;
				}
			}
			

			if (canBeClicked) {

				if (typeOfTransition == NorvovelButtonTransition.NorvovelSpriteSwap) {
					
					if (type == NorvovelButtonType.Toggle) {

						// A Toggle flips by comparing the displayed sprite's name with spriteIdle.
						// If idle is shown it switches to animated, otherwise back to idle.
						string targetGraphicSpriteName = targetGraphic.GetComponent<NorvovelImage>().sprite.name;

						// Don't take into consideration @2x
						if (targetGraphicSpriteName.Contains ("@2x")) {
							// Removes the last three characters, so a sprite named "play@2x"
							// compares as "play".
							targetGraphicSpriteName = targetGraphicSpriteName.Substring (0, targetGraphicSpriteName.Length - 3);
						}

						if (targetGraphicSpriteName.Equals (spriteIdle.name)) {

							toggleSpriteState (false);

						} else {
							toggleSpriteState (true);
						}

					} else {

						// Plain buttons flash the animated visual for transitionDuration and then
						// return to idle.
						StartCoroutine (coroutAnimateImage ());

					}

				}

				// A click refused by the lock has already passed through base OnPointerClick, so
				// onClick listeners still fire, but no sound, analytics or follow-up runs.
				startClickEvent ();
			}


		} else {

			//Radio type logic
			startClickEvent ();

		}
	}

	/// <summary>
	/// true selects the idle visual and false the animated one. targetGraphic must carry a
	/// NorvovelImage.
	/// </summary>
	public void toggleSpriteState(bool _activeIdleState){
		

		switch (typeOfTransition) {

			case NorvovelButtonTransition.NorvovelSpriteSwap:

				if (_activeIdleState) {

				targetGraphic.GetComponent<NorvovelImage>().setSprite (spriteIdle);

				} else {

				targetGraphic.GetComponent<NorvovelImage>().setSprite (spriteAnimated);

				}

				break;

			case NorvovelButtonTransition.NorvovelColorTint:

				if (_activeIdleState) {
					targetGraphic.GetComponent<NorvovelImage>().color = colorIdle;
				} else {
					targetGraphic.GetComponent<NorvovelImage>().color = colorAnimated;
				}

				break;
		}
	}

	/// <summary>
	/// Used by the group both to switch every button off and to activate one. On shows the animated
	/// visual, off shows idle.
	/// </summary>
	public void setIsOn (bool _isOn) {
		isOn = _isOn;

		toggleSpriteState (!isOn);

		if (onValueChanged != null) 
		{
			onValueChanged.Invoke (isOn);
		}
	}

	public void changeSoundToPlay(AudioClip _newClip){

		soundToPlay = _newClip;

	}

	/// <summary>
	/// Only non-radio buttons set the lock and send analytics. Then the flow continues to
	/// callbackEndClickEvent, either at once or after the sound coroutine.
	/// </summary>
	void startClickEvent(){

		if (type != NorvovelButtonType.Radio) {
			if (avoidMultipleClick) {
				isInteracting = true;
			}

			if (triggerAnalytics) {
				trackerAnalytics.sendAllEventsTriggered();
			}

		}

		if (playSound) {
			StartCoroutine (coroutPlaySound ());
		} else {
			callbackEndClickEvent ();
		}
	}
	#endregion

	#region Coroutines
	/// <summary>
	/// Plays the clip through an AudioSource on a new GameObject named after the clip, separate
	/// from the button.
	/// </summary>
	IEnumerator coroutPlaySound()
	{
		GameObject spawn = new GameObject ();
		spawn.name = soundToPlay.name;

		AudioSource audio = spawn.AddComponent <AudioSource> ();

		audio.clip = soundToPlay;
		audio.Play ();

		if (waitForEndOfSound) {
			// Wait for the sound to end before destroying it
			yield return new WaitWhile (() => audio.isPlaying);
			Destroy (audio.gameObject);
		} else {
			// Destruction is scheduled after the clip length, and callbackEndClickEvent below
			// still runs in this same frame.
			Destroy (audio.gameObject, audio.clip.length);
		}


		callbackEndClickEvent ();

	}

	IEnumerator coroutAnimateImage(){


		toggleSpriteState (false);
		yield return new WaitForSeconds (transitionDuration);
		toggleSpriteState (true);


	}
	/// <summary>
	/// A Radio click on a button that is already on does nothing. Otherwise the group turns all
	/// buttons off, this one on, and then raises its event with the now active button.
	/// </summary>
	void callbackEndClickEvent(){

		if (type != NorvovelButtonType.Radio) {
			customEvent.Invoke ();

			if (shouldOpenSomething && thingToOpen != NorvovelButtonOpenEvent.None) {
				StartCoroutine (coroutWaitDelayThenOpen ());
			}

			if (avoidMultipleClick) {
				// The lock lifts 1.5 s after this point, so with waitForEndOfSound set that is 1.5
				// s after the sound ends.
				StartCoroutine (coroutWaitToInteractAgain ());
			}


		} else {

			if (!isOn) {

				group.setAllBtnOff();

				setIsOn(true);

				group.triggerEvent();
			} 
		}
	}

	/// <summary>
	/// The delay runs after customEvent has already been invoked, so listeners act before anything
	/// is opened.
	/// </summary>
	IEnumerator coroutWaitDelayThenOpen(){
		yield return new WaitForSeconds (delayInSeconds);

		switch (thingToOpen) {
		case NorvovelButtonOpenEvent.URL:
			//Open Browser with url
			string urlToOpen = url;

			if (isURLLocalized) {

				// Example: if the localized text is "T?a=1", the app name is Foo and the saved
				// language is "fr_FR", the URL becomes "T?a=1&app=foo&language=fr". With no saved
				// language, "en_GB" gives "en".
				StringBuilder newLink = new StringBuilder ();
				newLink.Append (LocalizationManager.getLocalizedText (url, false));
				newLink.Append ("&app=");
				newLink.Append (GameManager.appName.ToString ().ToLower());
				newLink.Append ("&language=");
				newLink.Append (PlayerPrefsUtility.get<string>("current_language",
					"en_GB").Substring (0, 2));
				urlToOpen = newLink.ToString ();
			}

			Application.OpenURL (urlToOpen);

			break;
		case NorvovelButtonOpenEvent.Scene:

			//Change Scene
			openNorvovelScene ();
			break;
		case NorvovelButtonOpenEvent.SimpleApplication:
			//Other Application
			openSimpleApplication ();

			break;
		case NorvovelButtonOpenEvent.SelbenixApplication:

			openSelbenixApplication ();

			break;
		}
	}

	IEnumerator coroutWaitToInteractAgain(){
		yield return new WaitForSeconds (1.5f);
		isInteracting = false;
	}

	#endregion

	#region Open Methods
	/// <summary>
	/// Loads the scene named in scene, replacing the current one.
	/// </summary>
	private void openNorvovelScene ()
	{
		UnityEngine.SceneManagement.SceneManager.LoadScene (scene);
	}

	/// <summary>
	/// Tries an app URL first and then starts the fallback coroutine. The flag is cleared first so
	/// that an earlier resume does not count as this launch succeeding.
	/// </summary>
	private void openSimpleApplication ()
	{
		comebackFromBackground = false;

		switch (simpleApplication) {
		case NorvovelButtonSimpleApplication.Facebook:
			Application.OpenURL ("fb://page?id=100000000000001");
			StartCoroutine (coroutOpenLinkInBrowser ());

			break;
		case NorvovelButtonSimpleApplication.Instagram:
			Application.OpenURL ("instagram://user?username=exampleapps");
			StartCoroutine (coroutOpenLinkInBrowser ());

			break;
		case NorvovelButtonSimpleApplication.Twitter:
			Application.OpenURL ("twitter://user?user_id=10000001");
			StartCoroutine (coroutOpenLinkInBrowser ());

			break;
		case NorvovelButtonSimpleApplication.Youtube:
			Application.OpenURL ("https://www.youtube.com/user/exampleapps");
			StartCoroutine (coroutOpenLinkInBrowser ());

			break;
		// coroutOpenLinkInBrowser has no web fallback for the mail case, so for mail it only
		// resets the flag.
		case NorvovelButtonSimpleApplication.Email:

			Application.OpenURL (NorvovelMainUtility.generateMailContactUs("None"));
            StartCoroutine (coroutOpenLinkInBrowser ());
            break;
			

		// Any other value opens nothing and starts no fallback.
		default:
			break;
		}
	}

	/// <summary>
	/// Resolves the launch scheme and the store link before trying the launch, because the fallback
	/// coroutine only reads linkAppToOpenInStore. Values not listed fall back to the DIXD entries.
	/// </summary>
	private void openSelbenixApplication ()
	{

		comebackFromBackground = false;

		switch (selbenixApplication) {

		case NorvovelAppString.DIXD:
			linkAppToOpen = LINK_DIXD_OPEN_APP;
			break;
		case NorvovelAppString.J100:
			linkAppToOpen = LINK_J100_OPEN_APP;
			break;
		case NorvovelAppString.POM:
			linkAppToOpen = LINK_POM_OPEN_APP;
			break;
		case NorvovelAppString.ALPHA:
			linkAppToOpen = LINK_ALPHA_OPEN_APP;
			break;
		case NorvovelAppString.VOCA:
			linkAppToOpen = LINK_VOCA_OPEN_APP;
			break;
		case NorvovelAppString.BBBOX:
			linkAppToOpen = LINK_BBB_OPEN_APP;
			break;
		case NorvovelAppString.LALAEN:
			linkAppToOpen = LINK_LALAEN_OPEN_APP;
			break;
		default:
			linkAppToOpen = LINK_DIXD_OPEN_APP;
			break;
		}



		// Check the platform and get the link-to-store
		if (Application.platform == RuntimePlatform.Android)
		{

			// Android uses the PLAY_STORE keys. Every other platform, the editor included, uses
			// the APPLE_STORE keys.
			switch (selbenixApplication) {
			
				case NorvovelAppString.DIXD:
					linkAppToOpenInStore = LocalizationManager.getLocalizedText (KEY_LINK_DIXD_PLAY_STORE,true);
					break;
				case NorvovelAppString.J100:
					linkAppToOpenInStore = LocalizationManager.getLocalizedText (KEY_LINK_J100_PLAY_STORE,true);
					break;
				case NorvovelAppString.POM:
					linkAppToOpenInStore = LocalizationManager.getLocalizedText (KEY_LINK_POM_PLAY_STORE,true);
					break;
				case NorvovelAppString.ALPHA:
					linkAppToOpenInStore = LocalizationManager.getLocalizedText (KEY_LINK_ALPHA_PLAY_STORE,true);
					break;
				case NorvovelAppString.VOCA:
					linkAppToOpenInStore = LocalizationManager.getLocalizedText (KEY_LINK_VOCA_PLAY_STORE,true);
					break;
				case NorvovelAppString.BBBOX:
					linkAppToOpenInStore = LocalizationManager.getLocalizedText (KEY_LINK_BBBOX_PLAY_STORE,true);
					break;
				case NorvovelAppString.LALAEN:
					linkAppToOpenInStore = LocalizationManager.getLocalizedText (KEY_LINK_LALAEN_PLAY_STORE,true);
					break;
				default:
					linkAppToOpenInStore = LocalizationManager.getLocalizedText (KEY_LINK_DIXD_PLAY_STORE,true);
					break;
			}
					
		}
		else
		{
			switch (selbenixApplication) {

				case NorvovelAppString.DIXD:
					linkAppToOpenInStore = LocalizationManager.getLocalizedText (KEY_LINK_DIXD_APPLE_STORE,true);
					break;
				case NorvovelAppString.J100:
					linkAppToOpenInStore = LocalizationManager.getLocalizedText (KEY_LINK_J100_APPLE_STORE,true);
					break;
				case NorvovelAppString.POM:
					linkAppToOpenInStore = LocalizationManager.getLocalizedText (KEY_LINK_POM_APPLE_STORE,true);
					break;
				case NorvovelAppString.ALPHA:
					linkAppToOpenInStore = LocalizationManager.getLocalizedText (KEY_LINK_ALPHA_APPLE_STORE,true);
					break;
				case NorvovelAppString.VOCA:
					linkAppToOpenInStore = LocalizationManager.getLocalizedText (KEY_LINK_VOCA_APPLE_STORE,true);
					break;
				case NorvovelAppString.BBBOX:
					linkAppToOpenInStore = LocalizationManager.getLocalizedText (KEY_LINK_BBBOX_APPLE_STORE,true);
					break;
				case NorvovelAppString.LALAEN:
					linkAppToOpenInStore = LocalizationManager.getLocalizedText (KEY_LINK_LALAEN_APPLE_STORE,true);
					break;
				default:
					linkAppToOpenInStore = LocalizationManager.getLocalizedText (KEY_LINK_DIXD_APPLE_STORE,true);
					break;
			}
			
		}



		// If no installed app handles the scheme, this app is never paused and the fallback opens
		// the store link.
		Application.OpenURL (linkAppToOpen+"://");
            StartCoroutine (coroutOpenLinkInBrowser ());

	}



	// Status monitor
	void OnApplicationPause (bool _paused)
	{
		// Unity calls this with false when the app returns to the foreground, which shows that the
		// launched app had taken over.
		if (_paused == false) {
			comebackFromBackground = true;
		}
	}


	/// <summary>
	/// The flag is checked once, at 0.8 s. The extra 0.2 s wait does not check it again, and it is
	/// cleared at the end in every case.
	/// </summary>
	IEnumerator coroutOpenLinkInBrowser(){
		// Wait for delay
		yield return new WaitForSeconds (0.8f);

		if (comebackFromBackground == false) {
			// STILL NOT OPENED APP
			yield return new WaitForSeconds (0.2f);

			// Open in Browser Store URL
			if (thingToOpen == NorvovelButtonOpenEvent.SelbenixApplication) {
				
				// Store page resolved earlier by openSelbenixApplication.
				Application.OpenURL (linkAppToOpenInStore);
			} else if(thingToOpen == NorvovelButtonOpenEvent.SimpleApplication){

				switch (simpleApplication) {
				case NorvovelButtonSimpleApplication.Facebook:
					Application.OpenURL ("https://www.facebook.com/exampleapps");


					break;
				case NorvovelButtonSimpleApplication.Instagram:
					Application.OpenURL("https://instagram.com/exampleapps");
					
					break;
				case NorvovelButtonSimpleApplication.Twitter:
					Application.OpenURL("https://twitter.com/exampleapps");
					
					break;
				case NorvovelButtonSimpleApplication.Youtube:
					Application.OpenURL ("https://www.youtube.com/user/exampleapps");
					
					break;
				}
			}
		}

		comebackFromBackground = false;
	}
	#endregion
}

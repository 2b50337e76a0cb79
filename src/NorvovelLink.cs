/*
 * Opens link in the browser. When isLocalized is set, link is a localization key whose text gets
 * app and language parameters, so a saved "en_GB" adds "&language=en".
 */
using UnityEngine;
using System.Text;
using Selbenix.M_Localization;
using Selbenix.Utils;

public class NorvovelLink : MonoBehaviour {

	[SerializeField]
	private bool isLocalized = false;

	[SerializeField]
	private string link;
	
	public void triggerLink () {

		string urlToOpen = link;

		if (isLocalized) {
			StringBuilder newLink = new StringBuilder ();
			newLink.Append (LocalizationManager.getLocalizedText (link,false));
			newLink.Append ("&app=");
			newLink.Append (GameManager.appName.ToString().ToLower());
			newLink.Append ("&language=");
			newLink.Append (PlayerPrefsUtility.get<string>("current_language",
				"en_GB").Substring (0, 2));
			urlToOpen = newLink.ToString ();
		}


		Application.OpenURL (urlToOpen);
	}
}

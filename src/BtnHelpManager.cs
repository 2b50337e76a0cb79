/*
 * Remembers in player prefs the scene that opened help. Leaving help returns to that scene, or to
 * PreMenu if nothing was stored.
 */
using Selbenix;
using Selbenix.Framework;
using Selbenix.Utils;
using UnityEngine;
using UnityEngine.SceneManagement;

public class BtnHelpManager : MonoBehaviour {

    const string HELP_BACK_SCENE = "help_back_scene";


     public void onBtnClickHelp()
    {
        PlayerPrefsUtility.set(HELP_BACK_SCENE, SceneManager.GetActiveScene().name);
    }



	public void onLeaveSceneHelp() {
		SceneManager.LoadScene ( PlayerPrefsUtility.get(HELP_BACK_SCENE, NorvovelScenes.PreMenu.ToString ()));
	}
		





}

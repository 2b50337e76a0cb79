/*
 * Switches to fullscreen at start, waits two seconds, then loads the scene named by the Menu enum
 * value.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SplashscreenEnigma : MonoBehaviour
{
	public void Start()
	{
		Screen.fullScreen = true;
		StartCoroutine(coroutChangeScene());
	}
	

	public IEnumerator coroutChangeScene()
	{
		yield return new WaitForSeconds(2f);
		SceneManager.LoadScene(NorvovelScenes.Menu.ToString());
	}
}

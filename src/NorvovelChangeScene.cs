/*
 * Loads a scene by name, either sceneChoose or the name of a NorvovelScenes value, which must
 * match a scene in the build.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class NorvovelChangeScene : MonoBehaviour
{
	public string sceneChoose;
	private bool changeSceneListenerAdded;

	public void Awake () {

		changeSceneListenerAdded = false;
	}

	public void changeScene () {

		SceneManager.LoadScene (sceneChoose);

	}

	public void changeSceneInstant () {

		SceneManager.LoadScene (sceneChoose);
	}

	public void changeFrameworkScene(NorvovelScenes _newScene) {

		sceneChoose = _newScene.ToString ();

		// Load Scene
		changeScene();
	}
}

/*
 * Cycles the listImages sprites on the sibling NorvovelImage, timeToWait seconds apart, for as
 * long as the component stays active and enabled.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(NorvovelImage))]
public class NorvovelGIF : MonoBehaviour
{
	[SerializeField]
	[Range(0,5)]
	private float timeToWait;

	[SerializeField]
	private List<Sprite> listImages;

	private NorvovelImage img;

	public void Awake ()
	{
		this.img = this.GetComponent <NorvovelImage> ();
	}

	public void OnEnable ()
	{
		if (this.listImages.Count == 0) {
			Debug.LogError ("GIF: the wanted list is empty. Loop aborted.");
		} else {
			StartCoroutine (this.coroutGIFLoop ());
		}
	}

	/// <summary>
	/// Wraps to the first frame after the last one, and each enable restarts from the first frame.
	/// A timeToWait of 0 advances about one frame per rendered frame.
	/// </summary>
	IEnumerator coroutGIFLoop ()
	{
		int index = 0;
		while (this.isActiveAndEnabled) {
			this.img.setSprite (this.listImages [index]);
			++index;
			if (index >= this.listImages.Count) {
				index = 0;
			}

			yield return new WaitForSeconds (this.timeToWait);
		}
	}
}

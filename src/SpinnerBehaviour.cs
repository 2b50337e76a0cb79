/*
 * A loading indicator that lights the first four beads one by one every 0.3 s, holds, then hides
 * them all and repeats while active. OnEnable hides the beads and restarts the loop, and disabling
 * the object stops it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SpinnerBehaviour : MonoBehaviour {

    public List<Image>  rowPerles = new List<Image>();



	void OnEnable () {
        foreach (var perle in rowPerles)
        {
            perle.gameObject.SetActive(false);
        }
        
        StartCoroutine(RollSpinner(0.5f));
    }
	
	

    IEnumerator RollSpinner(float time)
    {
        while(this.gameObject.activeSelf)
        {
            for (var i = 0; i <= 3; i++)
            {
                yield return new WaitForSeconds(0.3f);
                // rowPerles must hold at least four images.
                rowPerles[i].gameObject.SetActive(true);
            }

            yield return new WaitForSeconds(0.3f);

            rowPerles[0].gameObject.SetActive(false);
            rowPerles[1].gameObject.SetActive(false);
            rowPerles[2].gameObject.SetActive(false);
            rowPerles[3].gameObject.SetActive(false);
        }
    }
}

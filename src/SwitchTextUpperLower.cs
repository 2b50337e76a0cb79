/*
 * On Start, gives the sibling NorvovelText the upper-case key for the Letter product and the
 * lower-case key otherwise. An empty key keeps the current one.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(NorvovelText))]
public class SwitchTextUpperLower : MonoBehaviour {

    [SerializeField]
    private string keyUpperPrefs;
    [SerializeField]
    private string keyLowerPrefs;
    

	void Start () {

        if (GameManager.productType == NorvovelProductType.Letter)
        {
             GetComponent<NorvovelText>().refreshDisplay(keyUpperPrefs);
        }
        else
        {
             GetComponent<NorvovelText>().refreshDisplay(keyLowerPrefs);
        }
       

	}
	
	
}

/*
 * On Start, flips the sibling Text's case once against the product. LetterLow gives upper case,
 * Letter gives lower case, and other product types leave the text as it is.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class InvertUpperOrLower : MonoBehaviour {
    
	void Start () {
        Text textToSet;
        textToSet= this.GetComponent<Text>();
        if(textToSet != null)
        {
            if(GameManager.productType == NorvovelProductType.LetterLow)
            {
                textToSet.text = textToSet.text.ToUpper();
            }

            if(GameManager.productType == NorvovelProductType.Letter)
            {
                textToSet.text = textToSet.text.ToLower();
            }
        }
        
        
	}

}

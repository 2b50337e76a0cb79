/*
 * Matches the sibling Text's case to the product: Letter gives upper case, LetterLow gives lower
 * case, and other types leave the text alone. Start applies it once, so call SetTextUpperOrLower
 * again after changing the text.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class SetUpperOrLower : MonoBehaviour {

    Text textToSet;

    private void Start()
    {
        SetTextUpperOrLower();
    }

    public void SetTextUpperOrLower()
    {
        if (textToSet == null)
        {
            textToSet = this.GetComponent<Text>();
        }
        
        if (GameManager.productType == NorvovelProductType.Letter)
        {
            textToSet.text = textToSet.text.ToUpper();
        }

        else if (GameManager.productType == NorvovelProductType.LetterLow)
        {
            textToSet.text = textToSet.text.ToLower();
        }
    }
}

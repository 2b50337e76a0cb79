/*
 * On Start, shows the upper-case sprite when the product is Letter and the lower-case sprite for
 * every other product type.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(NorvovelImage))]
public class SwitchImageUpperLower : MonoBehaviour {
    [SerializeField]
    private Sprite spriteLowerPrefs;
    [SerializeField]
    private Sprite spriteUpperPrefs;

	void Start () {
        if (GameManager.productType == NorvovelProductType.Letter)
        {
            this.GetComponent<NorvovelImage>().setSprite(spriteUpperPrefs);
        }
        else
        {
            this.GetComponent<NorvovelImage>().setSprite(spriteLowerPrefs);
        }
        
    }

}

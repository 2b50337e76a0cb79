/*
 * Shows a combination in a UI Image by setting the sprite, tinting it with the combination's color
 * and sizing it natively.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Selbenix.Enigma
{
    public class FourPlayerCombinationInjector : MonoBehaviour
    {
        [SerializeField] private ColorShapeCombination colorShapeCombination;
        [SerializeField] private Image colorShapeImage;

        public void InjectImage()
        {
            colorShapeImage.sprite = colorShapeCombination.Sprite;
            colorShapeImage.color = colorShapeCombination.EnigmaColor.Color;
            colorShapeImage.SetNativeSize();
        }

        /// <summary>
        /// Hides the image by making it fully transparent instead of disabling it; the next
        /// InjectImage call restores the color.
        /// </summary>
        public void ClearImage() => colorShapeImage.color = new Color(0, 0, 0, 0);
    }
}

using Selbenix.Enigma;
using System.Linq;
using UnityEngine;

namespace Selbenix.Enigma
{
    public class ColorShapeHelpManager : MonoBehaviour
    {
        [SerializeField] private int numberMaxErrors;

        public int CounterSuccessiveErrors { get; set; }
        public bool HasToTriggerHelp => CounterSuccessiveErrors >= numberMaxErrors;

        public bool IsColorOnScreen { get; set; }
        public bool IsShapeOnScreen { get; set; }
        public EnigmaLettersLibrary Library { get; set; }

        public void TriggerHelp(StampBox stampBox, EnigmaLetter wrongLetter, ColorShapeCombination requiredCombination)
        {
            //if both the shape and the color are on the screen, no need to trigger help
            if (IsShapeOnScreen && IsColorOnScreen) return;
            //if the shape is on the screen, we will show the color (to match it with the shape)
            if (IsShapeOnScreen)
            {
                stampBox.setContent(requiredCombination.EnigmaColor);
                stampBox.playAnimation(StampBoxAnimation.Flash);
            }
            //if the color is on the screen, we will show the shape (to match it with the color)
            else if (IsColorOnScreen)
            {
                if (Library.EnigmaOutlines.Contains(wrongLetter))
                {
                    stampBox.setContent(Library.GetOutline(requiredCombination.Shape));
                    stampBox.playAnimation(StampBoxAnimation.Flash);
                }
                else
                {
                    stampBox.setContent(Library.GetSolid(requiredCombination.Shape));
                    stampBox.playAnimation(StampBoxAnimation.Flash);
                }
            }
            //if neither the shape nor the color are on the screen, we will show the nature of the wrong letter
            //outline/solid for shapes and color too
            else
            {
                if (Library.EnigmaOutlines.Contains(wrongLetter)) stampBox.setContent(Library.GetOutline(requiredCombination.Shape));
                else if (Library.EnigmaSolids.Contains(wrongLetter)) stampBox.setContent(Library.GetSolid(requiredCombination.Shape));
                else if (Library.EnigmaColors.Contains(wrongLetter)) stampBox.setContent(requiredCombination.EnigmaColor);
                stampBox.playAnimation(StampBoxAnimation.Flash);
            }

            stampBox.holdContent = true;
        }

        public void ResetCounter() => CounterSuccessiveErrors = 0;
    }
}

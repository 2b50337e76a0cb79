/*
 * Fills a combination object with a random color and a random shape or shaped letter drawn from
 * the libraries. Both library properties must be assigned before either Initialize overload is
 * called.
 */
using Selbenix.Enigma;
using Selbenix.UnityTools;
using UnityEngine;

namespace Selbenix.Enigma
{
    public class CombinationToFindInitializer : MonoBehaviour
    {
        public ShapesLibrary ShapesLibrary { get; set; }
        public EnigmaLettersLibrary LettersLibrary { get; set; }

        public void Initialize(ColorShapeCombination combination)
        {
            combination.EnigmaColor = LettersLibrary.EnigmaColors.Get();
            combination.Shape = ShapesLibrary.Shapes.Get();
            // The sprite comes from the solid letter for the drawn shape, so the letters library
            // needs a solid for every shape in the shapes library.
            combination.Sprite = LettersLibrary.GetSolid(combination.Shape).Sprite;
        }

        public void Initialize(ColorShapedLetterCombination combination)
        {
            combination.EnigmaColor = LettersLibrary.EnigmaColors.Get();
            combination.EnigmaShapedLetter = LettersLibrary.EnigmaShapedLetters.Get();
            // Here the sprite is the shaped letter's own sprite, and that letter may be a solid or
            // an outline.
            combination.Sprite = combination.EnigmaShapedLetter.Sprite;
        }
    }
}

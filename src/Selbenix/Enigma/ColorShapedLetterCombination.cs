/*
 * Holds a color, a shaped letter and that letter's sprite, which CombinationToFindInitializer
 * fills in together.
 */
using Selbenix.Enigma;
using UnityEngine;

namespace Selbenix.Enigma
{
    public class ColorShapedLetterCombination : MonoBehaviour
    {
        public EnigmaColor EnigmaColor { get; set; }

        public EnigmaShapedLetter EnigmaShapedLetter { get; set; }

        public Sprite Sprite { get; set; }
    }
}

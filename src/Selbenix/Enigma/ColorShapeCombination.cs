/*
 * Holds one color, one shape and a sprite that are chosen together as a single combination.
 */
using UnityEngine;

namespace Selbenix.Enigma
{
    public class ColorShapeCombination : MonoBehaviour
    {
        public EnigmaColor EnigmaColor { get; set; }

        public Shape Shape { get; set; }

        public Sprite Sprite { get; set; }
    }
}

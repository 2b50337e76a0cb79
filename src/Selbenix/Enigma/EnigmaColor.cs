/*
 * A letter asset whose meaning is a color: it adds a serialized Color to the id and sprite that
 * EnigmaLetter provides.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Selbenix.Enigma
{
    [CreateAssetMenu(fileName = "EnigmaColor", menuName = "EnigmaLetters/EnigmaColor")]
    public class EnigmaColor : EnigmaLetter
    {
        [SerializeField] private Color color;

        public Color Color => color;
    }
}

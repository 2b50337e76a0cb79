/*
 * The solid kind of shaped letter, kept as its own type so the library can filter for it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Selbenix.Enigma
{
    [CreateAssetMenu(fileName = "EnigmaSolid", menuName = "EnigmaLetters/EnigmaSolid")]
    public class EnigmaSolid : EnigmaShapedLetter
    {
    }
}

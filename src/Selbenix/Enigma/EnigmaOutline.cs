/*
 * The outline kind of shaped letter; it adds nothing beyond the shape it inherits.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Selbenix.Enigma
{
    [CreateAssetMenu(fileName = "EnigmaOutline", menuName = "EnigmaLetters/EnigmaOutline")]
    public class EnigmaOutline : EnigmaShapedLetter
    {
        
    }
}

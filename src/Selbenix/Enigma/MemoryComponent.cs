/*
 * Pairs a stamp box with the shaped letter it currently holds, which ResetContent clears back to
 * null.
 */
using Selbenix.Enigma;
using UnityEngine;
using UnityEngine.UI;

namespace Selbenix.Enigma
{
    public class MemoryComponent : MonoBehaviour
    {
        public StampBox stampBox;
        public EnigmaShapedLetter content { get; set; }

        public void ResetContent()
        {
            content = null;
        }
    }
}

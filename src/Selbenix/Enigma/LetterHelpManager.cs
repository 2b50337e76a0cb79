/*
 * Lets a caller flash the letter to find in a stamp box once the successive-error counter reaches
 * numberMaxErrors. Only outside code or ResetCounter changes the counter.
 */
using Selbenix.Enigma;
using UnityEngine;

namespace Selbenix.Enigma
{
    public class LetterHelpManager : MonoBehaviour
    {
        [SerializeField] private int numberMaxErrors;

        public int CounterSuccessiveErrors { get; set; }
        public bool HasToTriggerHelp => CounterSuccessiveErrors >= numberMaxErrors;

        public void TriggerHelp(StampBox stampBox, EnigmaLetter letterToFind)
        {
            stampBox.setContent(letterToFind);
            stampBox.playAnimation(StampBoxAnimation.Flash);
        }

        public void ResetCounter() => CounterSuccessiveErrors = 0;
    }
}

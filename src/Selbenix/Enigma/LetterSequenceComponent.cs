/*
 * Serializable struct that keeps a LetterSequence and a CharacterActivity together as one value.
 */
using System;
using UnityEngine;

namespace Selbenix.Enigma
{
    [Serializable]
    public struct LetterSequenceComponent
    {
        #region LetterSequenceComponent
        public LetterSequence letterSequence;
        public CharacterActivity character;
        #endregion
    }
}

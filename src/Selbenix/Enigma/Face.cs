/*
 * Pairs an eyes-open face and an eyes-closed face, each held as a string and a Sprite, with an
 * apparition count.
 */
using UnityEngine;

namespace Selbenix.Enigma
{
    public class Face
    {
        #region Face
        public string stringEyesOpen;
        public string stringEyesClosed;
        public int numberApparition;
        public Sprite spriteEyesOpen;
        public Sprite spriteEyesClosed;
        #endregion
    }
}

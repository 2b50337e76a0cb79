/*
 * A plain record of which character was picked for which position in the activity.
 */
using UnityEngine;
using Selbenix.Enigma.Data;

namespace Selbenix.Enigma.Selector
{
    [System.Serializable]
    public class CharacterChoose
    {
        public PositionInActivity Position { get; set; }

        public Character Character { get; set; }
    }
}

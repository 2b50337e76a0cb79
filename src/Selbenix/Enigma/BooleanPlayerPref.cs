/*
 * The boolean form of a saved setting. BooleanPlayerPref is an asset created from the
 * PlayerPref/Boolean menu, and it supplies a default set in the inspector. BooleanPlayerPrefEvent
 * reads that asset's value and raises it through a BoolEvent so scene objects can react to it.
 */
using Selbenix.Events;
using UnityEngine;
using UnityEngine.Events;

namespace Selbenix.Enigma
{
    [CreateAssetMenu(fileName = "BooleanPlayerPref", menuName = "PlayerPref/Boolean")]
    public class BooleanPlayerPref : PlayerPref<bool>
    {
        [SerializeField]
        private bool defaultValue;
        protected override bool DefaultValue => defaultValue;
    }

    public class BooleanPlayerPrefEvent : PlayerPrefEvent<bool>
    {
        [SerializeField]
        BooleanPlayerPref playerPref;

        [Space]
        [SerializeField]
        BoolEvent currentPlayerPref;

        protected override UnityEvent<bool> CurrentPlayerPref => currentPlayerPref;
        protected override PlayerPref<bool> PlayerPref => playerPref;

        /// <summary>
        /// Reads CurrentPlayerPref on every call, so listeners always receive the value stored at
        /// the moment of raising.
        /// </summary>
        public override void RaiseCurrentPlayerPref()
        {
            CurrentPlayerPref.Invoke(PlayerPref.CurrentPlayerPref);
        }
    }
}

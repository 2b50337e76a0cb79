/*
 * Inspector-configured button that hands its zone and sequence numbers to SequenceLauncher, always
 * starting at activity 1.
 */
namespace Selbenix.M_Literacy.Sequencer
{
    using System;
    using UnityEngine;
    
    
    public class BtnStartSequence : MonoBehaviour
    {
        
        /// <summary>
        /// The Inspector slider keeps this between 1 and 3. The value goes unchanged into the index
        /// lookup, so it must equal a zone's stored index.
        /// </summary>
        [Header("Sequence Configuration")]
        [SerializeField()]
        [Range(1F, 3F)]
        private int _zone;
        
        [SerializeField()]
        [Range(1F, 20F)]
        private int _sequence;
        
        public int zone
        {
            get
            {
                return this._zone;
            }
        }
        
        public int sequence
        {
            get
            {
                return this._sequence;
            }
        }
        
        /// <summary>
        /// Nothing is stored unless a SequenceLauncher instance already exists.
        /// </summary>
        public void btnClick()
        {
            SequenceLauncher.initLauncher(new Progression {
                        indexZone = this.zone,
                        indexSequence = this.sequence,
                        indexActivity = 1
                    });
        }
    }
}

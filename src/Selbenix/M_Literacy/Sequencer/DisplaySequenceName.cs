/*
 * On Awake, reads the zone and sequence numbers from the BtnStartSequence on the same object and
 * finds that sequence among the app zones. It then shows the sequence's localized name, with each
 * comma-separated part colored and joined by spaces.
 */
namespace Selbenix.M_Literacy.Sequencer
{
    using System;
    using System.Linq;
    using Selbenix.M_Localization;
    using UnityEngine;
    
    
    [RequireComponent(typeof(BtnStartSequence))]
    public class DisplaySequenceName : MonoBehaviour
    {
        
        [SerializeField()]
        private NorvovelText _txtSequence;
        
        protected NorvovelText txtSequence
        {
            get
            {
                return this._txtSequence;
            }
        }
        
        private void Awake()
        {
            BtnStartSequence btnStartSequence = base.GetComponent<BtnStartSequence>();
            Sequence currentSequence = ZonesManager.getSequence(btnStartSequence.zone, btnStartSequence.sequence, false);
            // The sequence must be found or this throws. A localized name "a, b" splits into "a"
            // and "b", and each is trimmed and colored before being joined with one space.
            this.txtSequence.text = string.Join(" ", currentSequence.keyName.getLocalizedText(true).Split(',').Select(g => g.Trim().getColoredGrapheme(1F)).ToArray());
        }
    }
}

/*
 * Groups stamp boxes so a single subscription to onPieceRead reaches every box's detection
 * handler, and resets them together. Boxes with holdContent set stay visible through the reset.
 */
using Selbenix.M_Detection;
using System.Collections.Generic;
using UnityEngine;

namespace Selbenix.Enigma
{
    public class LetterSequence : MonoBehaviour
    {
        [SerializeField]
        private List<StampBox> stampBoxes;
        public IEnumerable<StampBox> StampBoxes => stampBoxes;

        /// <summary>
        /// Add and remove loop over the list as it stands at that moment, so boxes added later are
        /// not subscribed.
        /// </summary>
        public event SimpleDetectionHandlerAction onPieceRead
        {
            add
            {
                foreach (StampBox stampBox in stampBoxes)
                    stampBox.detectionHandler.onPieceRead += value;
            }
            remove
            {
                foreach (StampBox stampBox in stampBoxes)
                    stampBox.detectionHandler.onPieceRead -= value;
            }
        }

        public void ResetStampboxes()
        {
            foreach (StampBox stampBox in StampBoxes)
                stampBox.hideContent();
        }
    }
}

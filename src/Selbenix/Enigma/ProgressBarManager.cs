/*
 * Fills wagon point images on a progress bar. MarkPoint takes the first entry for the detected
 * element whose image is still empty and gives it the good or wrong sprite according to the
 * element's IsValid. ClearPoints empties all the images.
 */
using Selbenix.M_Detection;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Selbenix.Enigma
{
    [Serializable]
    public struct WagonPointComponent
    {
        public ValidatedRectTransformElement validatedElement;
        public NorvovelImage pointImage;

        /// <summary>
        /// These operators defer to the struct's default Equals, which compares both fields, and
        /// they let MarkPoint compare its result with default.
        /// </summary>
        public static bool operator ==(WagonPointComponent w1, WagonPointComponent w2) => w1.Equals(w2);
        public static bool operator !=(WagonPointComponent w1, WagonPointComponent w2) => !w1.Equals(w2);
    }

    public class ProgressBarManager : MonoBehaviour
    {
        [SerializeField]
        private List<WagonPointComponent> wagonPointComponents;

        [SerializeField]
        private Sprite goodPointSprite;

        [SerializeField]
        private Sprite wrongPointSprite;

        public void MarkPoint(RectTransformElement elementToDetect)
        {
            WagonPointComponent wagonPoint = wagonPointComponents.FirstOrDefault(
                w => w.validatedElement == elementToDetect
                && w.pointImage.sprite == null);
            // FirstOrDefault yields a default struct with null fields when nothing matches, and
            // this test skips that case. A copy is passed on, but its pointImage still refers to
            // the same image.
            if(wagonPoint != default(WagonPointComponent))
                AssignSpritePoint(wagonPoint);
        }

        private void AssignSpritePoint(WagonPointComponent wagonPoint)
        {
            if (wagonPoint.validatedElement.IsValid)
                wagonPoint.pointImage.sprite = goodPointSprite;
            else
                wagonPoint.pointImage.sprite = wrongPointSprite;
        }

        public void ClearPoints()
        {
            foreach(WagonPointComponent wagonpointComponent in wagonPointComponents)
            {
                wagonpointComponent.pointImage.sprite = null;
            }
        }
    }
}

/*
 * Marks a UI element for detection. It holds the element's RectTransform and an IsVisible flag
 * that RectTransformElementsDetector overwrites on each check.
 */
using UnityEngine;

namespace Selbenix.Enigma
{
    public class RectTransformElement : MonoBehaviour
    {
    [SerializeField]
        private RectTransform myRectTransform;
        public bool IsVisible {get; set;}
        public UnityEngine.RectTransform MyRectTransform 
        {
            get
            {
                return myRectTransform;
            }
        }
    }
}

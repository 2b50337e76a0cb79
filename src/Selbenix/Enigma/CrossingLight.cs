/*
 * Keeps a flashing flag for a crossing light and copies every assignment into the animator's bool.
 * Reading the property returns the cached field, not the animator's value.
 */
using UnityEngine;

namespace Selbenix.Enigma
{
    public class CrossingLight : MonoBehaviour
    {
        const string BOOL_IS_FLASHING = "BoolIsFlashing";

        [SerializeField]
        private Animator crossingLightAnimator;

        private bool isFlashing;

        public bool IsFlashing
        {
            get { return isFlashing; }
            set
            {
                isFlashing = value;
                crossingLightAnimator.SetBool(BOOL_IS_FLASHING, isFlashing);
            }
        }
    }
}

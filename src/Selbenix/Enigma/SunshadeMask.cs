/*
 * Plays one of three sunshade animations by setting the matching Animator trigger, whose names are
 * set in the inspector, and exposes the Animator to other code.
 */
using UnityEngine;

namespace Selbenix.Enigma
{
    public class SunshadeMask : MonoBehaviour
    {
        public enum SunshadeAnimation
        {
            Open,
            Close,
            SeeThrough,
        }

        /// <summary>
        /// These names must match trigger parameters of this Animator's controller; a name that
        /// matches none sets nothing and the animation does not change.
        /// </summary>
        [SerializeField] Animator animator;
        [SerializeField] string triggerOpenSunshade;
        [SerializeField] string triggerCloseSunshade;
        [SerializeField] string triggerSeeThrough;

        public Animator Animator
        {
            get
            {
                return animator;
            }
        }

        public void PlayAnimation(SunshadeAnimation animation)
        {
            // A value outside the three named ones matches no case and sets no trigger.
            switch (animation)
            {
                case SunshadeAnimation.Open:
                    animator.SetTrigger(triggerOpenSunshade);
                    break;
                case SunshadeAnimation.Close:
                    animator.SetTrigger(triggerCloseSunshade);
                    break;
                case SunshadeAnimation.SeeThrough:
                    animator.SetTrigger(triggerSeeThrough);
                    break;
            }
        }
    }
}

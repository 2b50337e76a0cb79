/*
 * Wraps the card's Animator to fire the bounce trigger. initAnimator must run before
 * playAnimation, or animator is still null. The trigger name must match a parameter in the card's
 * Animator controller.
 */
using UnityEngine;

namespace Selbenix.M_Literacy.Sequencer.Menu
{
    [RequireComponent(typeof(Animator))]
    public class MenuCardAnimator : MonoBehaviour
    {
        private const string TRIGGER_BOUNCE = "triggerBounce";


        private Animator animator;

        public void initAnimator()
        {
            animator = GetComponent<Animator>();
        }

        public void playAnimation()
        {
            animator.SetTrigger(TRIGGER_BOUNCE);
        }
    }
}

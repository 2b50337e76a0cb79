/*
 * Turns MenuAnimation values into trigger names on the menu's Animator, which RequireComponent
 * guarantees on the same object. initAnimator must be called before playAnimation, because the
 * Animator is fetched there rather than in Awake. Each constant must match a trigger parameter of
 * the Animator controller. MenuAnimation values the switch does not handle set no trigger.
 */
using UnityEngine;

namespace Selbenix.M_Literacy.Sequencer.Menu
{
    [RequireComponent(typeof(Animator))]
    public class MenuAnimator : MonoBehaviour
    {
        private const string TRIGGER_DISPLAY = "triggerDisplay";
        private const string TRIGGER_DISPLAY_INSTANT = "triggerDisplayInstant";
        private const string TRIGGER_HIDE = "triggerHide";
        private const string TRIGGER_HIDE_INSTANT = "triggerHideInstant";


        private Animator animator;

        public void initAnimator()
        {
            animator = GetComponent<Animator>();
        }

        public void playAnimation(MenuAnimation _animation)
        {
            switch (_animation)
            {
                case MenuAnimation.Display:
                    animator.SetTrigger(TRIGGER_DISPLAY);
                    break;
                case MenuAnimation.DisplayInstant:
                    animator.SetTrigger(TRIGGER_DISPLAY_INSTANT);
                    break;
                case MenuAnimation.Hide:
                    animator.SetTrigger(TRIGGER_HIDE);
                    break;
                case MenuAnimation.HideInstant:
                    animator.SetTrigger(TRIGGER_HIDE_INSTANT);
                    break;
            }
        }
    }
}

/*
 * Plays a ComponentAnimation on the card's Animator as the trigger "trigger" + its name, e.g.
 * Error gives "triggerError".
 */
using UnityEngine;

namespace Selbenix.M_Literacy.Activities
{
    [RequireComponent(typeof(Animator))]
    public class AnimatorComponent : MonoBehaviour
    {
        public void playAnimation(ComponentAnimation _animation)
        {
            GetComponent<Animator>().SetTrigger("trigger" + _animation);
        }
    }
}

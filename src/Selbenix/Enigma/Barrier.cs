/*
 * Opens or closes a barrier by firing the open or close trigger on its serialized Animator. A
 * trigger acts only if the Animator's controller defines a parameter with that name.
 */
using UnityEngine;

namespace Selbenix.Enigma
{
    public class Barrier : MonoBehaviour
    {
        private const string TRIGGER_OPEN_BARRIER = "TriggerOpen";
        private const string TRIGGER_CLOSE_BARRIER = "TriggerClose";

        [SerializeField] private Animator barrierAnimator;

        public void OpenBarrier()
        {
            barrierAnimator.SetTrigger(TRIGGER_OPEN_BARRIER);
        }

        public void CloseBarrier()
        {
            barrierAnimator.SetTrigger(TRIGGER_CLOSE_BARRIER);
        }
    }
}

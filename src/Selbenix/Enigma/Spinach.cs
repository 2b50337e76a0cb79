/*
 * Animates spinach for a given shape and can carry it to the monster's mouth. PlayAnimation fires
 * the trigger of the first SpinachAnimation whose Shape matches and raises onChange, and does
 * nothing when none matches. MoveToMouth moves this object toward the mouth, raises onFeedMonster,
 * hides the spinach image, puts the object back and fires the trigger that ends the good-answer
 * state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using System.Linq;

namespace Selbenix.Enigma
{
    public class Spinach : MonoBehaviour
    {
        [SerializeField]
        private Animator animator; protected Animator Animator => animator;
        [SerializeField]
        private NorvovelImage imgMouth; protected NorvovelImage ImgMouth => imgMouth;
        [SerializeField]
        private NorvovelImage imgSpinach; protected NorvovelImage ImgSpinach => imgSpinach;
        [SerializeField]
        private SpinachAnimation[] spinachAnimations; protected IEnumerable<SpinachAnimation> SpinachAnimations => spinachAnimations;

        [SerializeField]
        private UnityEvent onFeedMonster;

        [SerializeField]
        private UnityEvent onChange;

        const string TRIGGER_GOOD_ANSWER_IS_OVER = "triggerGoodAnswerIsOver";

        public void PlayAnimation(Shape shape)
        {
            SpinachAnimation shapeAnimation = spinachAnimations.FirstOrDefault(a => a.Shape == shape);
            
            if (shapeAnimation != null)
            {
                Animator.SetTrigger(shapeAnimation.TriggerAnimation);
                onChange?.Invoke();
            }
        }

        public void Hide()
        {
            ImgSpinach.gameObject.SetActive(false);
        }

        public void Show()
        {
            ImgSpinach.gameObject.SetActive(true);
        }

        private IEnumerator MoveToMouth()
        {  
            Vector3 destinationPosition = ImgMouth.transform.position;
            float duration = 1;
            float t = 0;
            Vector3 startPosition = transform.position;
            // t grows by deltaTime over a one-second duration, and each frame lerps from the
            // current position. At 60 fps t rises by about 0.017 per frame. Lerp clamps t, so the
            // final step, with t at 1 or more, lands exactly on the mouth.
            while (t < 1)
            {
                t += Time.deltaTime / duration;
                transform.position = Vector3.Lerp(transform.position, destinationPosition, t);
                yield return null;
            }
            onFeedMonster?.Invoke();
            Hide();
            transform.position = startPosition;
            Animator.SetTrigger(TRIGGER_GOOD_ANSWER_IS_OVER);
        }

    }
}

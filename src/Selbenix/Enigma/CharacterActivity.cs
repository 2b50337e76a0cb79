/*
 * Drives one character slot in an activity. The character is chosen by matching this slot's
 * position against the selection list, and its animator controller is swapped in. Callers then
 * fire answer reactions, or show a speech bubble either permanently or for a few seconds after a
 * click.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Selbenix.Enigma
{
    public class CharacterActivity : MonoBehaviour
    {
        public enum CharacterAnimation
        {
            GoodAnswer,
            WrongAnswer
        }

        const string TRIGGER_GOOD_ANSWER = "triggerGoodAnswer";
        const string TRIGGER_WRONG_ANSWER = "triggerWrongAnswer";

        [SerializeField]
        private Animator _animator; protected Animator animator => _animator;
        [SerializeField]
        private GameObject _bubble; protected GameObject bubble => _bubble;

        [SerializeField]
        private Selector.PositionInActivity position;

        private Data.Character character;

        /// <summary>
        /// Takes the first entry whose Position equals this slot's serialized position and applies
        /// that character's controller. Call it before playAnimation so the triggers act on the
        /// chosen character's controller.
        /// </summary>
        public void InitCharacterActivity(IEnumerable<Selector.CharacterChoose> charactersChoose)
        {
            character = charactersChoose.FirstOrDefault(c => c.Position == position).Character;

            _animator.runtimeAnimatorController = character.Controller;
        }

        public void showBubble()
        {
            if (bubble != null)
                bubble.SetActive(true);
        }
        public void hideBubble()
        {
            if (bubble != null)
                bubble.SetActive(false);
        }
        public IEnumerator showBubbleTemporarily(float _time = 4)
        {
            showBubble();
            yield return new WaitForSeconds(_time);
            hideBubble();
        }

        /// <summary>
        /// Each click starts a separate four-second coroutine, so clicking at 0 s and again at 3 s
        /// hides the bubble at 4 s, when the first one ends.
        /// </summary>
        public void onClickCharacter()
        {
            StartCoroutine(showBubbleTemporarily());
        }

        public void playAnimation(CharacterActivity.CharacterAnimation _animation)
        {
            switch (_animation)
            {
                case CharacterAnimation.GoodAnswer:
                    animator.SetTrigger(TRIGGER_GOOD_ANSWER);
                    break;

                case CharacterAnimation.WrongAnswer:
                    animator.SetTrigger(TRIGGER_WRONG_ANSWER);
                    break;
            }
        }
    }
}

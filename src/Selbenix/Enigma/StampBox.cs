/*
 * Shows one letter piece in a box, with shake and flash animations, and exposes the detection
 * handler that reports reads. setContent sizes and colours the sprite, emptyContent blanks it, and
 * showContent and hideContent toggle it. While holdContent is true, hideContent leaves the content
 * visible.
 */
using UnityEngine;

namespace Selbenix.Enigma
{
    using M_Detection;
    public class StampBox : MonoBehaviour
    {
        [SerializeField]
        private Animator _animator; protected Animator animator => _animator;
        [SerializeField]
        private NorvovelImage _contentAnimated; public NorvovelImage contentAnimated => _contentAnimated;
        [SerializeField]
        private SimpleDetectionHandler _detectionHandler; public SimpleDetectionHandler detectionHandler => _detectionHandler;

        const string TRIGGER_SHAKE = "triggerShake";
        const string IS_FLASHING = "isFlashing";
        const string WHITE_PIECE = "white";

        public bool holdContent { get; set; }

        /// <summary>
        /// EnigmaColor letters are drawn in their own colour, and every other letter is tinted
        /// black.
        /// </summary>
        public void setContent(EnigmaLetter letter)
        {
            contentAnimated.sprite = letter.Sprite;

            contentAnimated.SetNativeSize();
            if(letter is EnigmaColor)
                contentAnimated.color = (letter as EnigmaColor).Color;
            else
                contentAnimated.color = Color.black;
        }

        public void emptyContent()
        {
            contentAnimated.sprite = null;
            // The colour is fully transparent, so nothing shows even while the image stays active.
            contentAnimated.color = new Color(0, 0, 0, 0);
        }

        public void showContent()
        {
            contentAnimated.gameObject.SetActive(true);
        }

        public void hideContent()
        {
            if (!holdContent)
                contentAnimated.gameObject.SetActive(false);
        }

        /// <summary>
        /// Shake is a one-shot trigger, while Flash sets a bool that stays true until stopAnimation
        /// is called with Flash. stopAnimation handles only Flash.
        /// </summary>
        public void playAnimation(StampBoxAnimation _animation)
        {
            switch (_animation)
            {
                case StampBoxAnimation.Shake:
                    animator.SetTrigger(TRIGGER_SHAKE);
                    break;
                case StampBoxAnimation.Flash:
                    animator.SetBool(IS_FLASHING, true);
                    break;
            }
        }

        public void stopAnimation(StampBoxAnimation _animation)
        {
            switch (_animation)
            {
                case StampBoxAnimation.Flash:
                    animator.SetBool(IS_FLASHING, false);
                    break;
            }
        }
    }
}

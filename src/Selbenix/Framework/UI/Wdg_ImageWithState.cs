/*
 * Image component that shows one of two sprites, idle or animated, and switches between them.
 * Awake fetches the required NorvovelImage and starts in the idle state. swapState with no argument
 * flips to the other state, and swapState with a state sets that state and its sprite; subclasses
 * can override both.
 */
using UnityEngine;

namespace Selbenix.Framework.UI
{
    [RequireComponent(typeof(NorvovelImage))]
    #region Public Class Wdg_ImageWithState

    public class ImageWithState : MonoBehaviour
    {
        [SerializeField] private Sprite _spriteIdle;
        [SerializeField] private Sprite _spriteAnimated;

        protected Sprite spriteIdle { get { return _spriteIdle; } }
        protected Sprite spriteAnimated { get { return _spriteAnimated; } }

        protected ImageState state;
        protected NorvovelImage img { get; private set; }


        private void Awake()
        {
            img = GetComponent<NorvovelImage>();

            state = ImageState.Idle;
            img.setSprite(spriteIdle);
        }

        /// <summary>
        /// Toggle: Idle goes to Animated and Animated goes back to Idle, each through the
        /// one-argument overload.
        /// </summary>
        public virtual void swapState()
        {
            switch (state)
            {
                case ImageState.Idle:
                    swapState(ImageState.Animated);
                    break;
                case ImageState.Animated:
                    swapState(ImageState.Idle);
                    break;
            }

        }

        /// <summary>
        /// Needs Awake to have run first, since img is assigned there.
        /// </summary>
        public virtual void swapState(ImageState _state)
        {
            state = _state;
            switch (state)
            {
                case ImageState.Idle:
                    img.setSprite(spriteIdle);
                    break;
                case ImageState.Animated:
                    img.setSprite(spriteAnimated);
                    break;
            }

        }
    }
    #endregion

}

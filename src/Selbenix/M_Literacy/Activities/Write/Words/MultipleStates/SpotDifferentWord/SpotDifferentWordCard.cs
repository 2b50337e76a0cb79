/*
 * Word card for the spot-different step. It shows either the word as coloured text or its
 * illustration. init fills both and starts on the text. It also starts the card's shake Animation
 * after a random delay of up to one second, so several cards don't shake in step. activate either
 * enlarges the text or redraws it faded, and stopAnimate stops the shake and straightens the card.
 */
using System.Collections;

using UnityEngine;

namespace Selbenix.M_Literacy.Activities.Write.Words.MultipleStates.SpotDifferentWord
{
    public class SpotDifferentWordCard : ClickableCard
    {
        [Header("Spot Different Word Card Components")]
        [SerializeField] private NorvovelText _txtWord = default(NorvovelText);
        protected NorvovelText txtWord
        {
            get
            {
                return _txtWord;
            }
        }
        [SerializeField] private NorvovelImage _imgWord = default(NorvovelImage);
        protected NorvovelImage imgWord
        {
            get
            {
                return _imgWord;
            }
        }
        /// <summary>
        /// Both font sizes are limited to 1–300 in the inspector. init applies fontSizeNormal;
        /// activate(true) switches to fontSizeActive.
        /// </summary>
        [SerializeField, Range(1, 300)] private int _fontSizeNormal = default(int);
        protected int fontSizeNormal
        {
            get
            {
                return _fontSizeNormal;
            }
        }
        [SerializeField, Range(1, 300)] private int _fontSizeActive = default(int);
        protected int fontSizeActive
        {
            get
            {
                return _fontSizeActive;
            }
        }
        /// <summary>
        /// Alpha from 0 to 1, passed to getColoredWord when a card is deactivated.
        /// </summary>
        [SerializeField, Range(0f, 1f)] private float _alphaInactive = default(float);
        protected float alphaInactive
        {
            get
            {
                return _alphaInactive;
            }
        }

        /// <summary>
        /// Both are fetched in init, so stopAnimate and animate need init to have run first.
        /// </summary>
        protected Animation shakeAnimation { get; private set; }
        protected RectTransform rectTransform { get; private set; }

        public override void init(Word _word)
        {
            // The base init has to run first, because the lines below read word.
            base.init(_word);
            txtWord.text = word.getColoredWord();
            txtWord.fontSize = fontSizeNormal;
            imgWord.setSprite(word.getIllustration());
            switchDisplay(false);
            shakeAnimation = GetComponent<Animation>();
            rectTransform = GetComponent<RectTransform>();
            // Resets any tilt the shake may have left from an earlier use of the card.
            rectTransform.localRotation = Quaternion.identity;
            StartCoroutine(animate());
        }

        public virtual void switchDisplay(bool _displayIllustration = true)
        {
            txtWord.gameObject.SetActive(! _displayIllustration);
            imgWord.gameObject.SetActive(_displayIllustration);
        }

        public virtual void activate(bool _active)
        {
            // true only enlarges the font and keeps the colours; false only redraws the text
            // faded, and the current font size stays.
            if (_active)
            {
                txtWord.fontSize = fontSizeActive;
            }
            else
            {
                txtWord.text = word.getColoredWord(alphaInactive);
            }
        }

        protected virtual IEnumerator animate()
        {
            yield return new WaitForSeconds(Random.value);
            shakeAnimation.Play();
        }

        public virtual void stopAnimate()
        {
            shakeAnimation.Stop();
            rectTransform.localRotation = Quaternion.identity;
        }
    }
}

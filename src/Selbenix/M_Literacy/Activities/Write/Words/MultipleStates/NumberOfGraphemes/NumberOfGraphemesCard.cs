/*
 * Shows a clickable card holding a row of grapheme sprites and resizes the card to fit them. Awake
 * records the width of the slots as designed. init stores whether the card is the correct answer,
 * then runs a coroutine. The coroutine hides every slot, resets the scale and waits, then fills
 * the slots with the given sprites and resizes and shifts the RectTransform. Clicks are passed on
 * through onClick. playAnimation sends some animations to Animator triggers and others to
 * AnimatorComponent, tinting the slots for Bounce and ErrorKK and turning them white again after a
 * delay.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Selbenix.M_Literacy.Activities.Write.Words.MultipleStates.NumberOfGraphemes
{
    [RequireComponent(typeof(AnimatorComponent))]
    public class NumberOfGraphemesCard : LiteracyCard, UnityEngine.EventSystems.IPointerClickHandler
    {
        /// <summary>
        /// Width computed in Awake from the sprites the slots hold at start-up; initCard uses it to
        /// offset the card by how much its new width differs.
        /// </summary>
        protected float initialWidth;
        [SerializeField]
        private List<NorvovelImage> _writeGraphemeContainer;

        /// <summary>
        /// Read-only view of the serialized slot list; the code reaches slots by position with
        /// Count() and ElementAt.
        /// </summary>
        protected IEnumerable<NorvovelImage> writeGraphemesContainer { get { return _writeGraphemeContainer; } }

        protected Animator animator { get; set; }
        protected AnimatorComponent animatorComponent { get; set; }

        public bool isGoodAnswer { get; private set; }

        /// <summary>
        /// Names passed to Animator.SetTrigger; each must match a trigger parameter of the card's
        /// Animator controller.
        /// </summary>
        protected const string TRIGGER_GO_TO_LEFT = "triggerGoToLeft";
        protected const string TRIGGER_GO_TO_RIGHT = "triggerGoToRight";
        protected const string TRIGGER_SET_SCALE_TO_ONE = "triggerSetScaleToOne";

        public event System.Action<NumberOfGraphemesCard> onClick;

        private void Awake()
        {
            animator = GetComponent<Animator>();
            animatorComponent = GetComponent<AnimatorComponent>();
            // Reads sprite.texture from every slot, so every slot needs a sprite assigned before
            // Awake runs.
            initialWidth = getWidthOfGraphemeContainer(writeGraphemesContainer.Select(card => card.GetComponent<NorvovelImage>().sprite.texture));
        }

        /// <summary>
        /// Card setup is asynchronous: isGoodAnswer is set at once, but the sprites only appear
        /// after resetCardState's 0.5 s wait.
        /// </summary>
        public virtual void init(IEnumerable<Sprite> _graphemesContainer, bool _isGoodAnswer)
        {
            isGoodAnswer = _isGoodAnswer;
            StartCoroutine(initCard(_graphemesContainer));
        }

        /// <summary>
        /// Makes every slot invisible, triggers the scale-to-one animation and waits 0.5 s before
        /// initCard goes on.
        /// </summary>
        IEnumerator resetCardState()
        {
            for (int i = 0; i < writeGraphemesContainer.Count(); i++)
            {
                writeGraphemesContainer.ElementAt(i).GetComponent<NorvovelImage>().color = Framework.ColorConst.GetInvisibleColor();
            }
            playAnimation(ComponentAnimation.SetScaleToOne);
            yield return new WaitForSeconds(0.5f);
        }

        IEnumerator initCard(IEnumerable<Sprite> _graphemesContainer)
        {
            yield return StartCoroutine(resetCardState());

            // Slots beyond the sprite count are deactivated; sprites beyond the slot count get no
            // slot.
            for (int i = 0; i < writeGraphemesContainer.Count(); i++)
            {
                var actualWordSlot = writeGraphemesContainer.ElementAt(i);

                if (i < _graphemesContainer.Count())
                {
                    actualWordSlot.gameObject.SetActive(true);

                    actualWordSlot.setSprite(_graphemesContainer.ElementAt(i));
                    // Integer division halves the texture width, e.g. 101 px gives 50, which
                    // matches how getWidthOfGraphemeContainer sums the widths.
                    actualWordSlot.GetComponent<LayoutElement>().preferredWidth = _graphemesContainer.ElementAt(i).texture.width / 2;
                    actualWordSlot.GetComponent<NorvovelImage>().color = Color.white;
                }
                else
                {
                    actualWordSlot.gameObject.SetActive(false);
                }
            }

            // Width is computed from all given sprites, so it also counts sprites that had no
            // slot.
            float newWidth = getWidthOfGraphemeContainer(_graphemesContainer.Select(card => card.texture));
            GetComponent<RectTransform>().sizeDelta = new Vector2(newWidth, GetComponent<RectTransform>().sizeDelta.y);
            // Sets the x position to the width difference: initialWidth 400 and newWidth 250 give
            // x = 150.
            GetComponent<RectTransform>().anchoredPosition = new Vector2(initialWidth - newWidth, GetComponent<RectTransform>().sizeDelta.y);
        }

        public void OnPointerClick(UnityEngine.EventSystems.PointerEventData eventData)
        {
            if (onClick != null)
            {
                onClick(this);
            }
        }

        /// <summary>
        /// SetScaleToOne, GoToLeft and GoToRight use Animator triggers; every other value goes
        /// through AnimatorComponent.
        /// </summary>
        public void playAnimation(ComponentAnimation _animation)
        {
            switch (_animation)
            {
                case ComponentAnimation.GoToLeft:
                    animator.SetTrigger(TRIGGER_GO_TO_LEFT);
                    break;
                case ComponentAnimation.GoToRight:
                    animator.SetTrigger(TRIGGER_GO_TO_RIGHT);
                    break;
                case ComponentAnimation.SetScaleToOne:
                    animator.SetTrigger(TRIGGER_SET_SCALE_TO_ONE);
                    break;
                // Tints all slots, plays the animation, then resetColorToWhite turns them white
                // again 0.7 s later.
                case ComponentAnimation.Bounce:
                    setCardsColor(ColorLibrary.activeCardColor);
                    animatorComponent.playAnimation(_animation);
                    StartCoroutine(resetColorToWhite());
                    break;
                case ComponentAnimation.ErrorKK:
                    setCardsColor(ColorLibrary.wrongCardColor);
                    animatorComponent.playAnimation(_animation);
                    StartCoroutine(resetColorToWhite());
                    break;
                default:
                    animatorComponent.playAnimation(_animation);
                    break;
            }
        }

        void setCardsColor(Color _color)
        {
            foreach (var mark in writeGraphemesContainer)
            {
                mark.GetComponent<NorvovelImage>().color = _color;
            }
        }

        /// <summary>
        /// Each call reverts after its own 0.7 s wait, so overlapping calls each set white when
        /// their wait ends.
        /// </summary>
        IEnumerator resetColorToWhite()
        {
            yield return new WaitForSeconds(0.7f);
            setCardsColor(Color.white);
        }

        /// <summary>
        /// Adds half of each texture width plus the layout spacing between items. Textures 100 and
        /// 60 px wide with spacing 10 give 50 + 30 + 10 = 90. An empty input gives minus the
        /// spacing.
        /// </summary>
        float getWidthOfGraphemeContainer(IEnumerable<Texture2D> _graphemesContainer)
        {
            float newWidth = 0;
            for (int i = 0; i < _graphemesContainer.Count(); i++)
            {
                newWidth += _graphemesContainer.ElementAt(i).width / 2;
            }
            newWidth += GetComponent<HorizontalLayoutGroup>().spacing * (_graphemesContainer.Count() - 1);
            return newWidth;
        }
    }
}

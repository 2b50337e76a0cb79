/*
 * Shows the two steps of the number-of-graphemes activity. Set-up puts the model in FirstStep and
 * hides the write cards. It fills two cards: one with a sprite for each grapheme of the target
 * word, the other with three or four single-letter sprites, with sides chosen at random. Card
 * clicks reach the controller through onClickGraphemesCard. On success,
 * triggerStepOneEndingAnimation moves the right card, hides both and raises onStepOneFinish, after
 * which the controller calls startWriteStep. Several hooks check the model state and use
 * WriteWordView's behaviour once the write step has begun.
 */
using Selbenix.M_Localization.Core;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Selbenix.M_Literacy.Activities.Write.Words.MultipleStates.NumberOfGraphemes
{
    public class NumberOfGraphemesView : WriteWordView
    {
        [SerializeField]
        private List<NumberOfGraphemesCard> _graphemeCards;

        /// <summary>
        /// Indexes 0 and 1 are used directly, so the list needs at least two cards.
        /// </summary>
        protected IEnumerable<NumberOfGraphemesCard> graphemeCards { get { return _graphemeCards; } }

        public override ActivityPrefabType prefabType { get { return ActivityPrefabType.NumberOfGraphemes; } }
        public NumberOfGraphemesModel numberOfGraphemesModel { get; private set; }
        public event System.Action<NumberOfGraphemesCard> onClickGraphemesCard;
        public event System.Action onStepOneFinish;
        /// <summary>
        /// Set by the controller in isGoodAnswer and read by hookWrongAnswer.
        /// </summary>
        public NumberOfGraphemesCard triggeredNumberOfGraphemesCard { get; set; }

        protected override void hookInitView()
        {
            base.hookInitView();

            numberOfGraphemesModel = activityModel as NumberOfGraphemesModel;
        }

        protected override IEnumerator hookSetUp()
        {
            // initStepOne runs first so the state is FirstStep when playStatement chooses its
            // prompt.
            initStepOne();
            yield return playStatement(LocalizationManagerType.mainLanguage);
        }

        /// <summary>
        /// Replaces WriteWordView's version, which plays the generic statement, with a single
        /// frame.
        /// </summary>
        protected override IEnumerator hookOnModelInit()
        {
            yield return null;
        }

        protected override IEnumerator hookOnModelUpdate()
        {
            // Confirmation clip, then the found word's audio, then each of its illustrations shown
            // for waitLong.
            yield return playAudioClip(ouiClip);
            yield return waitShort;
            yield return playAudioClip(model.foundWord.word.getAudioClip());
            yield return waitShort;
            for (int i = 0, max = model.foundWord.word.images.Count(); i < max; ++i)
            {
                imgWord.setSprite(model.foundWord.word.getIllustration(i));
                yield return waitLong;
            }
            yield return waitMiddle;
        }

        protected override void hookOnDestroy()
        {
            // In step one only the card listeners are removed and the base cleanup is skipped;
            // after step one only the base cleanup runs.
            if (numberOfGraphemesModel.state == WriteWordState.FirstStep)
            {
                foreach (var card in graphemeCards)
                {
                    card.onClick -= triggerOnClickGraphemesCard;
                }
            }
            else
            {
                base.hookOnDestroy();
            }
        }

        protected virtual IEnumerator playValidateGraphemesCard()
        {
            yield return playAudioClip(ouiClip);
            yield return waitMiddle;
        }

        protected void triggerOnClickGraphemesCard(NumberOfGraphemesCard _card)
        {
            if (_card != null && onClickGraphemesCard != null)
            {
                onClickGraphemesCard(_card);
            }
        }

        protected override IEnumerator hookStatement(LocalizationManagerType _languageType)
        {
            yield return playStatement(_languageType);
        }

        protected override IEnumerator playStatement(LocalizationManagerType _languageType)
        {
            if (numberOfGraphemesModel.state == WriteWordState.FirstStep)
            {
                // Prompt followed by the target word's own audio.
                yield return playAudioClip(StatementName.WhichStampCardDoYouNeed.getAudioClip(LocalizationManagerType.mainLanguage));
                yield return waitShort;
                yield return playAudioClip(model.wordToFind.word.getAudioClip());
            }
            else
            {
                yield return playAudioClip(StatementName.StampTheWord.getAudioClip(LocalizationManagerType.mainLanguage));
            }
        }

        public void triggerStepOneEndingAnimation()
        {
            stopUselessCoroutines();
            StartCoroutine(triggerNumberOfGraphemesSuccessAnimation());
        }

        protected IEnumerator triggerNumberOfGraphemesSuccessAnimation()
        {
            // The correct card plays its move animation (card 0 right, card 1 left) and the other
            // card is hidden.
            if (graphemeCards.ElementAt(0).isGoodAnswer)
            {
                graphemeCards.ElementAt(0).playAnimation(ComponentAnimation.GoToRight);
                graphemeCards.ElementAt(1).gameObject.SetActive(false);
            }
            else
            {
                graphemeCards.ElementAt(0).gameObject.SetActive(false);
                graphemeCards.ElementAt(1).playAnimation(ComponentAnimation.GoToLeft);
            }

            yield return waitLong;

            // After waitLong both cards lose their click handler and are hidden, so none can raise
            // a second answer.
            foreach (var card in graphemeCards)
            {
                card.onClick -= triggerOnClickGraphemesCard;
                card.gameObject.SetActive(false);
            }

            if (onStepOneFinish != null)
            {
                onStepOneFinish();
            }
        }

        public void startWriteStep()
        {
            // The audio coroutine runs alongside, without waiting, while the write cards are
            // prepared and the card at indexCardActive is activated.
            StartCoroutine(playAudioClip(StatementName.StampTheWord.getAudioClip(LocalizationManagerType.mainLanguage)));
            prepareActivityDisplay();
            cards.ElementAt(indexCardActive).changeState(WriteCardState.Active);
        }

        protected void initStepOne()
        {
            numberOfGraphemesModel.state = WriteWordState.FirstStep;
            // Write cards stay hidden for the whole of step one.
            foreach (var card in cards)
            {
                card.gameObject.SetActive(false);
            }
            prepareNumberOfGraphemesDisplay();
        }

        protected virtual void prepareNumberOfGraphemesDisplay()
        {
            initNumberOfGraphemesCards();

            imgWord.setSprite(numberOfGraphemesModel.wordToFind.word.getIllustration(0));

            StartCoroutine(startBouncingAnimation());
        }

        protected virtual void initNumberOfGraphemesCards()
        {
            List<Sprite> correctContainer = new List<Sprite>();
            List<Sprite> wrongContainer = new List<Sprite>();

            foreach (var card in graphemeCards)
            {
                card.onClick += triggerOnClickGraphemesCard;
                card.gameObject.SetActive(true);
            }

            foreach (string grapheme in numberOfGraphemesModel.wordToFind.word.graphemes)
            {
                // Sprite chosen by grapheme length: for graphemes ch, a, t the sprites are
                // spritesCard[1], [0], [0]. spritesCard needs as many entries as the longest
                // grapheme is long.
                correctContainer.Add(spritesCard.ElementAt(grapheme.Length - 1));
            }

            // 1 to 3 graphemes give 4 wrong sprites and 4 or more give 3, so the two cards never
            // show the same count.
            int wrongGraphemesNumber = numberOfGraphemesModel.wordToFind.word.graphemes.Count < 4 ? 4 : 3;
            for (int i = 0; i < wrongGraphemesNumber; i++)
            {
                wrongContainer.Add(spritesCard.ElementAt(0));
            }

            // Equal chance for the correct card to be first or second.
            if (Random.Range(0f, 1f) < 0.5f)
            {
                graphemeCards.ElementAt(0).init(correctContainer, true);
                graphemeCards.ElementAt(1).init(wrongContainer, false);
            }
            else
            {
                graphemeCards.ElementAt(0).init(wrongContainer, false);
                graphemeCards.ElementAt(1).init(correctContainer, true);
            }
        }

        IEnumerator startBouncingAnimation()
        {
            // Waits for the length of both first-step statement clips plus waitLong before any
            // card bounces.
            yield return new WaitForSeconds(StatementName.WhichStampCardDoYouNeed.getAudioClip(LocalizationManagerType.mainLanguage).length + numberOfGraphemesModel.wordToFind.word.getAudioClip().length);
            yield return waitLong;
            foreach (NumberOfGraphemesCard card in graphemeCards)
            {
                // Cards bounce one after another, waitLong apart.
                card.playAnimation(ComponentAnimation.Bounce);
                yield return waitLong;
            }
        }

        protected override IEnumerator hookWrongAnswer()
        {
            if (numberOfGraphemesModel.state == WriteWordState.FirstStep)
            {
                // Error animation on the clicked card, then the wrong-answer clip and the target
                // word again.
                triggeredNumberOfGraphemesCard.playAnimation(ComponentAnimation.ErrorKK);

                yield return playAudioClip(wrongAnswerClip);
                yield return playAudioClip(numberOfGraphemesModel.wordToFind.word.getAudioClip());
            }
            else
            {
                yield return base.hookWrongAnswer();
            }
        }

        protected override IEnumerator hookHelp()
        {
            if (numberOfGraphemesModel.state == WriteWordState.FirstStep)
            {
                // In step one help only yields one frame.
                yield return null;
            }
            else
            {
                yield return base.hookHelp();
            }
        }

        protected override IEnumerator displayStampedGrapheme()
        {
            // The stamped grapheme is shown only when the triggered card is the active one; the
            // error animation, clip and clearing follow in every case.
            if (triggeredCard.Equals(cards.ElementAt(indexCardActive)))
            {
                triggeredCard.changeGrapheme(stampedGrapheme);
            }

            triggeredCard.playAnimation(ComponentAnimation.ErrorKK);
            yield return playAudioClip(wrongAnswerClip);
            yield return waitShort;
            triggeredCard.changeGrapheme(string.Empty);
        }
    }
}

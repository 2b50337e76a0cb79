/*
 * View for the spot-different activity. In FirstStep, one random word card shows the target word
 * and all the others show a single similar word. Clicks leave through onClickSpotWordCard.
 * triggerSwitchState ends that step: it unsubscribes and stills the cards, keeps the target
 * enlarged while the others fade, sets WriteWord and activates write card 0. The state then
 * decides which statement, help and wrong-answer feedback play.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Selbenix.M_Localization.Core;
using UnityEngine;

namespace Selbenix.M_Literacy.Activities.Write.Words.MultipleStates.SpotDifferentWord
{
    public class SpotDifferentWordView : WriteWordView
    {
        [SerializeField] private List<SpotDifferentWordCard> _wordsCard = default(List<SpotDifferentWordCard>);
        protected IEnumerable<SpotDifferentWordCard> wordsCard
        {
            get
            {
                return _wordsCard;
            }
        }

        public override ActivityPrefabType prefabType
        {
            get
            {
                return ActivityPrefabType.SpotDifferentWord;
            }
        }

        public event Action<SpotDifferentWordCard> onClickSpotWordCard;

        public SpotDifferentWordCard clickedWordCard { get; set; }
        public SpotDifferentWordModel modelSpot { get; private set; }

        protected override void hookInitView()
        {
            base.hookInitView();
            // The model must be a SpotDifferentWordModel; otherwise modelSpot is null and the next
            // line throws.
            modelSpot = model as SpotDifferentWordModel;
            modelSpot.state = WriteWordState.FirstStep;
        }

        protected override IEnumerator hookOnModelInit()
        {
            // This override fills the word cards as well as the write cards.
            initWriteCards();
            yield return playStatement(LocalizationManagerType.mainLanguage);
        }

        /// <summary>
        /// Plays the confirmation clip, flips clickedWordCard to its illustration and says the
        /// word. clickedWordCard must already be set; the controller sets it on every word-card
        /// click.
        /// </summary>
        protected override IEnumerator hookOnModelUpdate()
        {
            yield return playAudioClip(ouiClip, 1f);
            yield return waitShort;
            clickedWordCard.switchDisplay();
            yield return playAudioClip(clickedWordCard.word.getAudioClip(), 1f);
            yield return waitMiddle;
        }

        protected override IEnumerator hookSetUp()
        {
            // The first setup relies on the cards that hookOnModelInit built.
            if (! firstSetUp)
            {
                initWriteCards();
            }
            modelSpot.state = WriteWordState.FirstStep;
            firstSetUp = false;
            yield return null;
        }

        protected override IEnumerator hookWrongAnswer()
        {
            // During the first step only the wrong-answer clip plays, not the base feedback.
            if (modelSpot.state == WriteWordState.FirstStep)
            {
                yield return playAudioClip(wrongAnswerClip, 1f);
            }
            else
            {
                yield return base.hookWrongAnswer();
            }
        }

        protected override IEnumerator hookHelp()
        {
            if (modelSpot.state == WriteWordState.WriteWord)
            {
                yield return base.hookHelp();
            }
            else
            {
                // Asking for help before the target is found gives the same feedback as a wrong
                // answer.
                yield return hookWrongAnswer();
            }
        }

        protected override IEnumerator hookStatement(LocalizationManagerType _languageType)
        {
            if (modelSpot.state == WriteWordState.FirstStep)
            {
                yield return playStatement(_languageType);
            }
            else
            {
                yield return playAudioClip(StatementName.StampTheWord.getAudioClip(_languageType), 1f);
            }
        }

        protected override IEnumerator playStatement(LocalizationManagerType _languageType)
        {
            yield return playAudioClip(StatementName.TouchWordDifferent.getAudioClip(_languageType), 1f);
            yield return waitShort;
        }

        /// <summary>
        /// Places the target on one card, index 0 to nbWordCards - 1, and the first similar word on
        /// every other card. The base write cards are built afterwards. With 4 cards and index 2,
        /// cards 0, 1 and 3 show the similar word. At least one similar word must exist, or
        /// ElementAt(0) throws. Handlers added here are removed in switchState.
        /// </summary>
        protected override void initWriteCards()
        {
            int nbWordCards = wordsCard.Count();
            Word similarWord = modelSpot.similarWordsOfWordToFind.ElementAt(0);
            int indexOfWord = UnityEngine.Random.Range(0, nbWordCards);
            for (int i = 0; i < nbWordCards; i++)
            {
                SpotDifferentWordCard card = wordsCard.ElementAt(i);
                card.onClick += triggerOnClickSpotWordCard;
                if (i == indexOfWord)
                {
                    card.init(model.wordToFind.word);
                }
                else
                {
                    card.init(similarWord);
                }
            }
            base.initWriteCards();
        }

        protected void triggerOnClickSpotWordCard(ClickableCard _card)
        {
            if (_card is SpotDifferentWordCard && onClickSpotWordCard != null)
            {
                onClickSpotWordCard.Invoke(_card as SpotDifferentWordCard);
            }
        }

        public void triggerSwitchState()
        {
            stopUselessCoroutines();
            StartCoroutine(switchState());
        }

        protected virtual IEnumerator switchState()
        {
            foreach (SpotDifferentWordCard card in wordsCard)
            {
                card.onClick -= triggerOnClickSpotWordCard;
                card.stopAnimate();
                // Only the target card is enlarged; every other card is redrawn faded.
                card.activate(card.word == model.wordToFind.word);
            }
            modelSpot.state = WriteWordState.WriteWord;
            cards.ElementAt(0).changeState(WriteCardState.Active);
            yield return hookStatement(LocalizationManagerType.mainLanguage);
        }
    }
}

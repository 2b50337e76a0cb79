/*
 * View for a two-step activity. In FirstStep the child taps word cards one by one; they list the
 * target word and words similar to it. In WriteWord the child stamps the target's graphemes onto
 * write cards. initListOfWordCards fills and orders the word cards. Clicks leave through
 * onClickWordListCard and come back as triggerActivateWordCard calls. The last active card
 * switches modelList.state to WriteWord. That state decides whether help, wrong-answer feedback
 * and the write statement are allowed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Selbenix.M_Localization.Core;
using UnityEngine;

namespace Selbenix.M_Literacy.Activities.Write.Words.MultipleStates.ListOfWords
{
    public class ListOfWordsView : WriteWordView
    {
        [Header("List Of Words Components")]
        [SerializeField] private List<ListOfWordsCard> _wordsCard = default(List<ListOfWordsCard>);
        protected IEnumerable<ListOfWordsCard> wordsCard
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
                return ActivityPrefabType.ListOfWords;
            }
        }

        public event Action<ListOfWordsCard> onClickWordListCard;

        public ListOfWordsCard clickedWordCard { get; set; }
        public WriteWordMultipleStatesModel modelList { get; private set; }

        /// <summary>
        /// Set by initListOfWordCards to the number of word cards shown. Index nbWordCardActive - 1
        /// is the card that ends the reading step.
        /// </summary>
        protected int nbWordCardActive { get; set; }

        protected override void hookInitView()
        {
            base.hookInitView();
            // The model must be a WriteWordMultipleStatesModel; with any other model, modelList is
            // null and the next line throws.
            modelList = model as WriteWordMultipleStatesModel;
            modelList.state = WriteWordState.FirstStep;
        }

        protected override IEnumerator hookOnModelInit()
        {
            prepareActivityDisplay();
            yield return playStatement(LocalizationManagerType.mainLanguage);
        }

        protected override IEnumerator hookSetUp()
        {
            // The first setup skips this step because hookOnModelInit also calls
            // prepareActivityDisplay.
            if (! firstSetUp)
            {
                prepareActivityDisplay();
            }
            modelList.state = WriteWordState.FirstStep;
            firstSetUp = false;
            yield return null;
        }

        protected override IEnumerator hookWrongAnswer()
        {
            // During the reading step, wrong answers get no feedback at all.
            if (modelList.state == WriteWordState.WriteWord)
            {
                yield return base.hookWrongAnswer();
            }
        }

        protected override IEnumerator hookHelp()
        {
            // Help is only given in the write step.
            if (modelList.state == WriteWordState.WriteWord)
            {
                yield return base.hookHelp();
            }
        }

        protected override IEnumerator hookStatement(LocalizationManagerType _languageType)
        {
            // The statement repeated depends on the step: the reading instruction first, then the
            // what-is-this and stamp clips.
            if (modelList.state == WriteWordState.FirstStep)
            {
                yield return playStatement(_languageType);
            }
            else
            {
                yield return playAudioClip(StatementName.WhatIsThis.getAudioClip(_languageType), 1f);
                yield return waitShort;
                yield return playAudioClip(StatementName.StampTheWord.getAudioClip(_languageType), 1f);
                yield return waitShort;
            }
        }

        protected override IEnumerator playStatement(LocalizationManagerType _languageType)
        {
            yield return playAudioClip(StatementName.ReadWordsAndTouch.getAudioClip(_languageType), 1f);
            yield return waitShort;
        }

        /// <summary>
        /// Collects the target word plus at most nbWordCards - 1 similar words and shuffles them.
        /// Each word in turn is tried as the start of a similarity chain until one chain succeeds.
        /// If none does, the shuffled order is kept. Only the first nbWordsToFind cards are filled
        /// and shown. For example, with 4 cards and 2 similar words there are 3 words, cards 0 to 2
        /// are shown, card 3 is hidden, and nbWordCardActive ends at 3.
        /// </summary>
        protected void initListOfWordCards()
        {
            nbWordCardActive = 0;
            List<Word> allWordsToFind = new List<Word>();
            int nbWordCards = wordsCard.Count();
            IEnumerable<Word> similarWords = modelList.similarWordsOfWordToFind;
            // Counts every similar word, even those dropped by Take. When there are more than
            // nbWordCards - 1 of them, only the card loop's bound keeps ElementAt inside the list.
            int nbWordsToFind = similarWords.Count() + 1;
            allWordsToFind.Add(modelList.wordToFind.word);
            allWordsToFind.AddRange(similarWords.Take(nbWordCards - 1));
            allWordsToFind = allWordsToFind.shuffle().ToList();

            List<Word> listOfWordToFind = new List<Word>();

            bool isListReady = false;
            int i = 0;
            do
            {
                try
                {
                    if (i < allWordsToFind.Count)
                    {
                        // sortListForDisplay throws when the chain cannot continue. The catch then
                        // clears the partial list and moves on to the next starting word.
                        listOfWordToFind = sortListForDisplay(allWordsToFind, allWordsToFind.ElementAt(i)).ToList();
                    }
                    else
                    {
                        // Reached only after every start has failed, and the list was cleared by
                        // the last catch. The shuffled words are therefore used unordered, which
                        // ends the loop.
                        listOfWordToFind.AddRange(allWordsToFind);
                    }
                    isListReady = true;
                }
                catch (Exception)
                {
                    listOfWordToFind.Clear();
                    i++;
                }
            }
            while (! isListReady);

            for (int x = 0; x < nbWordCards; x++)
            {
                ListOfWordsCard card = wordsCard.ElementAt(x);
                if (x < nbWordsToFind)
                {
                    card.init(listOfWordToFind.ElementAt(x), x);
                    card.onClick += triggerOnClickWordListCard;
                    card.gameObject.SetActive(true);
                    nbWordCardActive++;
                }
                else
                {
                    card.gameObject.SetActive(false);
                }
            }
            // The illustration is set now but stays hidden until the reading step ends.
            imgWord.setSprite(modelList.wordToFind.word.getIllustration());
        }

        /// <summary>
        /// Builds a chain that starts at _startingWord. Each next word is the first remaining word
        /// that muchTheSame returns for the previous word, and it is removed from the pool. When no
        /// remaining word is returned, First throws, and the caller treats that as a failed chain.
        /// The do-while tries at least one step, so a single-word list is never returned.
        /// </summary>
        private IEnumerable<Word> sortListForDisplay(IEnumerable<Word> _words, Word _startingWord)
        {
            List<Word> sortedListOfWords = new List<Word>();
            List<Word> words = _words.ToList();
            sortedListOfWords.Add(_startingWord);
            words.Remove(_startingWord);
            do
            {
                Word nextWord = sortedListOfWords.ElementAt(sortedListOfWords.Count - 1).muchTheSame(words).First();
                sortedListOfWords.Add(nextWord);
                words.Remove(nextWord);
            }
            while (words.Count > 0);
            return sortedListOfWords;
        }

        protected void triggerOnClickWordListCard(ClickableCard _card)
        {
            // Clicks are forwarded only from ListOfWordsCard senders and only when something is
            // subscribed.
            if (_card is ListOfWordsCard && onClickWordListCard != null)
            {
                onClickWordListCard.Invoke(_card as ListOfWordsCard);
            }
        }

        public void triggerActivateWordCard(int _indexOfCard)
        {
            StartCoroutine(activateWordCard(_indexOfCard));
        }

        /// <summary>
        /// Assumes cards are activated in index order: the card at _indexOfCard - 1 is dimmed and
        /// loses its click handler, so it can't be clicked again. After waitLong, the last active
        /// card also ends the reading step. It shows the illustration, sets WriteWord, activates
        /// write card 0 and plays the write statement. With 3 active cards, only index 2 does this.
        /// </summary>
        protected virtual IEnumerator activateWordCard(int _indexOfCard)
        {
            if (_indexOfCard > 0)
            {
                ListOfWordsCard previousCard = wordsCard.ElementAt(_indexOfCard - 1);
                previousCard.activate(false);
                previousCard.onClick -= triggerOnClickWordListCard;
            }
            ListOfWordsCard card = wordsCard.ElementAt(_indexOfCard);
            card.activate(true);
            yield return waitLong;

            if (_indexOfCard == nbWordCardActive - 1)
            {
                card.activate(false);
                card.onClick -= triggerOnClickWordListCard;
                imgWord.gameObject.SetActive(true);
                modelList.state = WriteWordState.WriteWord;
                cards.ElementAt(0).changeState(WriteCardState.Active);
                yield return hookStatement(LocalizationManagerType.mainLanguage);
            }
        }

        protected override void prepareActivityDisplay()
        {
            // The base display comes first, then the word cards. The illustration that
            // initListOfWordCards just set is hidden again until the reading step ends.
            base.prepareActivityDisplay();
            initListOfWordCards();
            imgWord.gameObject.SetActive(false);
        }
    }
}

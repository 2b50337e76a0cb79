/*
 * Runs the discovery activity on screen. initCards binds one card per word to find and hides the
 * rest. The intro plays the subclass's letsDiscoverStatement, then reveals, bounces and names each
 * bound card in turn. Clicks are forwarded through onClickCard, and the controller stores the
 * clicked card in clickedCard. The right-answer and wrong-answer coroutines both animate and name
 * that card. The statement asks the child to show the model's current word, and it is played again
 * after each wrong answer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Assertions;
using Selbenix.M_Localization.Core;

namespace Selbenix.M_Literacy.Activities.Discovery
{
    public abstract class DiscoveryView : ActivityView
    {
        #region PROPERTIES

        public DiscoveryModel model { get; protected set; }

        public DiscoveryCard clickedCard { get; set; }

        /// <summary>
        /// Lets each subclass pick the statement that opens its intro.
        /// </summary>
        protected abstract StatementName letsDiscoverStatement { get; }

        #endregion

        #region ATTRIBUTES

        [Header( "Card Components" )]
        [SerializeField]
        private List<DiscoveryCard> _cards;

        /// <summary>
        /// Put on a card by validate once it is answered right.
        /// </summary>
        [Header( "Useful Sprites" )]
        [SerializeField]
        private Sprite _spriteCardValidated;

        #endregion

        #region PUBLIC METHODS

        public event Action<DiscoveryCard> onClickCard;

        #endregion

        #region PROTECTED METHODS

        protected IEnumerable<DiscoveryCard> cards => _cards;

        protected Sprite spriteCardValidated => _spriteCardValidated;

        protected override void hookInitView()
        {
            model = activityModel as DiscoveryModel;
        }

        protected override IEnumerator hookOnModelInit()
        {
            initCards();

            yield return playAudioClip( letsDiscoverStatement.getAudioClip( LocalizationManagerType.mainLanguage ), 1 );
            yield return waitMiddle;

            // i counts card slots, so only the first nbWords are revealed, matching the cards
            // initCards bound.
            var i = 0;
            var nbWords = model.wordsToFind.Count();
            foreach ( var card in cards )
            {
                if ( i < nbWords )
                {
                    yield return playAudioClip( StatementName.ThisIs.getAudioClip( LocalizationManagerType.mainLanguage ), 1 );
                    card.display();
                    card.animator.playAnimation( ComponentAnimation.Bounce );
                    yield return playAudioClip( card.word.getAudioClip(), 1 );
                    yield return waitLong;
                }

                i++;
            }
        }

        protected override IEnumerator hookOnModelUpdate()
        {
            // Depends on the controller having set clickedCard before this coroutine runs.
            clickedCard.animator.playAnimation( ComponentAnimation.Shake );
            clickedCard.validate( spriteCardValidated );

            // Answer is correct!
            yield return waitShort;
            yield return playAudioClip( StatementName.Yes.getAudioClip( LocalizationManagerType.mainLanguage ), 1 );
            yield return waitShort;
            yield return playAudioClip( StatementName.ThisIs.getAudioClip( LocalizationManagerType.mainLanguage ), 1 );
            clickedCard.animator.playAnimation( ComponentAnimation.Bounce );
            yield return waitShort;
            yield return playAudioClip( clickedCard.word.getAudioClip(), 1 );
            yield return waitShort;
        }

        protected override IEnumerator hookSetUp()
        {
            // Setup just asks for the current word.
            yield return hookStatement( LocalizationManagerType.mainLanguage );
        }

        protected override IEnumerator hookWrongAnswer()
        {
            clickedCard.animator.playAnimation( ComponentAnimation.Error );
            yield return playAudioClip( wrongAnswerClip, 1 );
            yield return waitShort;
            yield return playAudioClip( StatementName.ThisIs.getAudioClip( LocalizationManagerType.mainLanguage ), 1 );
            yield return waitShort;
            yield return playAudioClip( clickedCard.word.getAudioClip(), 1 );
            yield return waitShort;

            // The request is repeated so the child knows which word is still wanted.
            yield return hookStatement( LocalizationManagerType.mainLanguage );
        }

        protected override IEnumerator hookStatement( LocalizationManagerType _languageType )
        {
            yield return playAudioClip( StatementName.ShowMe.getAudioClip( _languageType ), 1 );

            yield return waitShort;
            // wordToFind is the model's current target, so this names whichever word is now
            // wanted.
            yield return playAudioClip( model.wordToFind.word.getAudioClip(), 1 );
        }

        protected virtual void initCards()
        {
            int i = 0;
            var selectedWords = model.wordsToFind.Select( e => e.word );
            int nbWords = selectedWords.Count();

            // Cards bind to words in order; slots past the word count are deactivated.
            foreach ( var card in cards )
            {
                if ( i < nbWords )
                {
                    card.init( selectedWords.ElementAt( i ) );
                    card.onClick += triggerOnClickCard;
                    card.gameObject.SetActive( true );
                }
                else
                {
                    card.gameObject.SetActive( false );
                }

                i++;
            }
        }

        protected virtual void triggerOnClickCard( ClickableCard _card )
        {
            // Clicks on other card types are not forwarded.
            if ( _card is DiscoveryCard )
            {
                if ( onClickCard != null )
                    onClickCard( _card as DiscoveryCard );
            }
        }

        #endregion
    }
}

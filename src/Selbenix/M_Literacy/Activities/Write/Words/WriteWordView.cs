/*
 * Base view for write-word activities. After model init it plays the statement, which introduces
 * writing words and stamping letters. Validating a card detaches the card's listeners, returns it
 * to Normal and hides its grapheme. It then plays the phoneme, activates the next card if there is
 * one, and raises onValidateCard.
 */
using Selbenix.M_Localization.Core;
using System.Collections;
using System.Linq;

namespace Selbenix.M_Literacy.Activities.Write.Words
{
    public class WriteWordView : WriteView
    {
        public override ActivityPrefabType prefabType { get { return ActivityPrefabType.WriteWord; } }
        public event System.Action onValidateCard;

        protected override IEnumerator hookOnModelInit()
        {
            yield return base.hookOnModelInit();
            yield return playStatement(LocalizationManagerType.mainLanguage);
            yield return waitShort;
        }

        public virtual void triggerValidateCard()
        {
            // Running coroutines stop and the card's handlers are removed before validation, so
            // the card no longer reacts to clicks or piece reads.
            stopUselessCoroutines();
            triggeredCard.onClick -= triggerOnClickCard;
            triggeredCard.onPieceRead -= triggerOnPieceReadCard;
            triggeredCard.changeState(WriteCardState.Normal);
            triggeredCard.displayGraphemeToFind(false);
            StartCoroutine(playValidateCard());
        }

        protected virtual IEnumerator playValidateCard()
        {
            yield return playAudioClip(LiteracyUtility.getPhonemeAudioClip(triggeredCard.element.phonemeSound, false));

            // indexCardActive is not advanced here. With indexCardActive 2 and nbCardsActive 3, no
            // next card is activated.
            if (indexCardActive + 1 < nbCardsActive)
            {
                var nextCard = cards.ElementAt(indexCardActive + 1);
                nextCard.changeState(WriteCardState.Active);
            }
            yield return waitShort;

            // Raised only after the phoneme audio and waitShort have finished.
            if (onValidateCard != null)
            {
                onValidateCard();
            }
        }

        protected override IEnumerator playStatement(LocalizationManagerType _languageType)
        {
            yield return playAudioClip(StatementName.LetsWriteWords.getAudioClip(_languageType));
            yield return waitShort;
            yield return playAudioClip(StatementName.StampLettersBuildWords.getAudioClip(_languageType));
        }
    }
}

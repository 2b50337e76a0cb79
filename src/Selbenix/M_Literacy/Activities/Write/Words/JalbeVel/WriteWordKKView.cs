/*
 * Write-word view variant that activates the current card on every setup and speaks its
 * instruction as two clips with a pause between them. Every stamped grapheme is shown as an error.
 * The grapheme appears briefly on the active card only and is then cleared.
 */
using System.Collections;
using System.Linq;

using Selbenix.M_Localization.Core;

namespace Selbenix.M_Literacy.Activities.Write.Words.JalbeVel
{
    public class WriteWordKKView : WriteWordView
    {
        protected override IEnumerator hookSetUp()
        {
            // The display is rebuilt only on setups after the first. firstSetUp is cleared after
            // the active card is set, so every later setup rebuilds it.
            if (! firstSetUp)
            {
                prepareActivityDisplay();
            }
            cards.ElementAt(indexCardActive).changeState(WriteCardState.Active);
            yield return null;
            firstSetUp = false;
        }

        protected override IEnumerator playStatement(LocalizationManagerType _languageType)
        {
            yield return playAudioClip(StatementName.DoYouKnowWordInPicture.getAudioClip(), 1f);
            yield return waitShort;
            yield return playAudioClip(StatementName.StampTheWord.getAudioClip(), 1f);
        }

        protected override IEnumerator displayStampedGrapheme()
        {
            // A grapheme stamped on any other card is not drawn, but the error animation and clip
            // still play on that card.
            if (triggeredCard.Equals(cards.ElementAt(indexCardActive)))
            {
                triggeredCard.changeGrapheme(stampedGrapheme);
            }
            triggeredCard.playAnimation(ComponentAnimation.ErrorKK);
            yield return playAudioClip(wrongAnswerClip, 1f);
            yield return waitShort;
            triggeredCard.changeGrapheme(string.Empty);
        }
    }
}

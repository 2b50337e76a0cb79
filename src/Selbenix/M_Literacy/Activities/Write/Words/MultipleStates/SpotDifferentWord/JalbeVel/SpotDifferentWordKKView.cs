/*
 * Spot-different variant that adds waitLong after the model update and plays one statement clip
 * without a language argument. Every stamped grapheme gets the error animation, and the grapheme
 * is cleared afterwards.
 */
using System.Collections;
using System.Linq;

using Selbenix.M_Localization.Core;

namespace Selbenix.M_Literacy.Activities.Write.Words.MultipleStates.SpotDifferentWord.JalbeVel
{
    public class SpotDifferentWordKKView : SpotDifferentWordView
    {
        protected override IEnumerator hookOnModelUpdate()
        {
            yield return base.hookOnModelUpdate();
            // The extra pause runs after the base has confirmed the word and spoken it.
            yield return waitLong;
        }

        protected override IEnumerator playStatement(LocalizationManagerType _languageType)
        {
            yield return playAudioClip(StatementName.DoYouSeeWordDifferent.getAudioClip(), 1f);
            yield return waitShort;
        }

        protected override IEnumerator displayStampedGrapheme()
        {
            // The stamped grapheme is drawn only when the stamp landed on the active write card.
            // The error feedback plays in both cases.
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

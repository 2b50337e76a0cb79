/*
 * List-of-words variant that starts each setup with all write cards hidden. In FirstStep it plays
 * only the touch-and-read instruction. The write cards are built only when the last word card is
 * activated. The write-step statement uses clips called without a language argument.
 */
using System.Collections;
using System.Linq;

using Selbenix.M_Localization.Core;

namespace Selbenix.M_Literacy.Activities.Write.Words.MultipleStates.ListOfWords.JalbeVel
{
    public class ListOfWordsKKView : ListOfWordsView
    {
        protected override IEnumerator hookStatement(LocalizationManagerType _languageType)
        {
            if (modelList.state == WriteWordState.FirstStep)
            {
                yield return playStatement(_languageType);
            }
            else
            {
                yield return playAudioClip(StatementName.DoYouKnowWordInPicture.getAudioClip(), 1f);
                yield return waitShort;
                yield return playAudioClip(StatementName.StampTheWord.getAudioClip(), 1f);
                yield return waitShort;
            }
        }

        protected override IEnumerator hookOnModelInit()
        {
            yield return playStatement(LocalizationManagerType.mainLanguage);
        }

        /// <summary>
        /// The state is reset before the display is built. This way, anything that reads the state
        /// during setup sees the reading step.
        /// </summary>
        protected override IEnumerator hookSetUp()
        {
            modelList.state = WriteWordState.FirstStep;
            prepareActivityDisplay();
            // The write cards stay hidden until initWriteCards runs at the end of the reading
            // step.
            foreach (WriteCard card in cards)
            {
                card.gameObject.SetActive(false);
            }
            yield return null;
        }

        protected override IEnumerator playStatement(LocalizationManagerType _languageType)
        {
            yield return playAudioClip(StatementName.TouchWordsAndReadThem.getAudioClip(), 1f);
            yield return waitShort;
        }

        protected override IEnumerator activateWordCard(int _indexOfCard)
        {
            // The write cards are built just before the base call, because the base call activates
            // write card 0 when the last word card is reached.
            if (_indexOfCard == nbWordCardActive - 1)
            {
                initWriteCards();
            }
            yield return base.activateWordCard(_indexOfCard);
        }

        protected override IEnumerator displayStampedGrapheme()
        {
            if (triggeredCard.Equals(cards.ElementAt(indexCardActive)))
            {
                triggeredCard.changeGrapheme(stampedGrapheme);
            }
            triggeredCard.playAnimation(ComponentAnimation.ErrorKK);
            yield return playAudioClip(wrongAnswerClip, 1f);
            yield return waitShort;
            triggeredCard.changeGrapheme(string.Empty);
        }

        /// <summary>
        /// base.prepareActivityDisplay is deliberately not called, so no write cards are built at
        /// this point. activateWordCard builds them once the list has been read.
        /// </summary>
        protected override void prepareActivityDisplay()
        {
            initListOfWordCards();
            imgWord.gameObject.SetActive(false);
        }
    }
}

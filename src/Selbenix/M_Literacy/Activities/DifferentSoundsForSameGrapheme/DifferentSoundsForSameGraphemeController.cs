/*
 * Judges drops in the different-sounds activity by comparing phonemes, because isGoodAnswer always
 * returns false. A drop is right when the dropped word and the drop area's word have the same
 * phoneme at the activity grapheme's position. On a right drop, wordFound is set and the model is
 * updated. Otherwise a wrong answer is triggered. Card clicks replay the word's audio.
 */
using System.Linq;
using UnityEngine;

namespace Selbenix.M_Literacy.Activities.DifferentSoundsForSameGrapheme
{
	public class DifferentSoundsForSameGraphemeController : ActivityController
	{
		protected DifferentSoundsForSameGraphemeView view { get; private set; }
		
		protected override void hookInitController (Activity _activity)
		{
			view = activityView as DifferentSoundsForSameGraphemeView;
			view.onDraggableCardRead += onDraggableCardRead;
			view.onClickCard += onClickCard;
		}
		
		protected override void hookOnDestroy ()
		{
			view.onDraggableCardRead -= onDraggableCardRead;
			view.onClickCard -= onClickCard;
		}

		protected virtual void onClickCard (Word _word)
		{
			if (canDetectInputs)
			{
				lastActivity = Time.time;
				view.triggerPlayAudioClip (_word.getAudioClip ());
			}
		}
		
		protected virtual void onDraggableCardRead (DropAreaCard _dropAreaCard, DifferentSoundsForSameGraphemeCard _draggableCard)
		{
			if (canDetectInputs)
			{
				lastActivity = Time.time;

				view.cardRead = _draggableCard;
				view.areaRead = _dropAreaCard;

				// A word already marked found is ignored, though cardRead and areaRead have
				// already been set.
				if (view.model.wordsToPlace.ToList ().Find (element => element.word.value.isEqual (_draggableCard.element.word.value)).found)
					return;
				
				// The graphemes and phonemes lists are indexed alike, so the grapheme's index
				// selects its phoneme.
				int indexGraphemeInDraggable = _draggableCard.element.word.graphemes.indexOfIgnoreCase (view.model.grapheme);
				int indexGraphemeInDropArea = _dropAreaCard.element.word.graphemes.indexOfIgnoreCase (view.model.grapheme);
				if (indexGraphemeInDraggable == -1)
					throw new System.Exception ("No grapheme : " + view.model.grapheme + "in draggable " + _draggableCard.element.word.value);
				if (indexGraphemeInDropArea == -1)
					throw new System.Exception ("No grapheme : " + view.model.grapheme + "in dropArea " + _dropAreaCard.element.word.value);

				// Example: if the grapheme is at index 1 in the dropped word and index 0 in the
				// area's word, phonemes[1] of the first is compared with phonemes[0] of the
				// second.
				if (_dropAreaCard.element.word.phonemes [indexGraphemeInDropArea].isEqual (_draggableCard.element.word.phonemes [indexGraphemeInDraggable]))
				{
					view.model.wordFound = _draggableCard.element;
					view.model.updateModel ();
				}
				else
				{
					view.triggerWrongAnswer ();
				}
			}
		}

		protected override bool isGoodAnswer (LiteracyCard _card, Piece _piece = null)
        {
            return false;
        }
    }
}

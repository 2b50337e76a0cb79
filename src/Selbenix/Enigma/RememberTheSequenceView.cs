/*
 * Plays the visual side of the remember-the-sequence activity, driven by the view hooks and by
 * HandlePiece calls from the controller. At start it shows both characters' bubbles and, with
 * tutorials on, flashes an example letter in the first model slot. When the model phase ends it
 * waits, closes the sunshade mask and reveals the reproduction sequence; when the reproduction
 * ends it opens the mask again. At the end it copies each stamp box's sprite onto an animated
 * image and slides each model and reproduction pair onto a shared destination. It then shows the
 * points and restores the images.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

using Selbenix.Framework.UI;
using Selbenix.Tools;

namespace Selbenix.Enigma
{
	public class RememberTheSequenceView : ActivityView
	{
		[SerializeField] private LetterSequenceComponent modelLetterSequenceComponent;
		[SerializeField] private LetterSequenceComponent reproductionLetterSequenceComponent;

		[SerializeField] private SunshadeMask sunshadeMask;
		[SerializeField] private List<RectTransform> destinationResults;

		[SerializeField] private List<NorvovelImage> modelImagesAnimated;
		[SerializeField] private List<NorvovelImage> reproductionImagesAnimated;

		[SerializeField] private ImageWithState tutoBubbleImageWithState;

		[SerializeField] private AudioClip[] soundsYes;
		[SerializeField] private AudioClip[] soundsNo;
		[SerializeField] private AudioClip soundError;
		[SerializeField] private AudioClip soundRight;
		[SerializeField] private AudioClip soundSunshade;

		[Space]
		[SerializeField] private UnityEvent onStartTutoReproduction;
        [SerializeField] private UnityEvent onGoodAnswerReproductionTuto;
		[SerializeField] private UnityEvent onViewEnd;
		
		public LetterSequenceComponent ModelLetterSequenceComponent => modelLetterSequenceComponent;
		public LetterSequenceComponent ReproductionLetterSequenceComponent => reproductionLetterSequenceComponent;

        protected IEnumerable<AudioClip> SoundsYes => soundsYes;
        protected IEnumerable<AudioClip> SoundsNo => soundsNo;

		protected RememberTheSequenceModel Model { get; private set; }

		protected override void HookInitView ()
		{
			Model = GetComponent<RememberTheSequenceModel>();
			// Model and view must sit on the same GameObject, because the coroutines below use
			// Model without null checks.
			if (Model == null) { throw new MissingComponentException("ActivityModel Component Missing"); }
		}

        protected override IEnumerator HookOnModelInit()
        {
			yield return base.HookOnModelInit();
			// Waits out the full tutorial-bubble duration before the example letter appears.
			yield return ShowTutoBubbles();
			// The example goes in the first model slot. ShowGoodContent stops its flash once a
			// correct piece lands in that box.
			var stampBoxTuto = Model.ModelMemorySequence.ElementAt(0).stampBox;
			if (Model.ShowTutoModel)
			{
				stampBoxTuto.setContent(Model.LetterTuto);
				stampBoxTuto.showContent();
				stampBoxTuto.playAnimation(StampBoxAnimation.Flash);
			}
        }

        protected override IEnumerator HookEnd()
		{
			// Both live sequences are hidden while their animated copies move, and only the model
			// sequence is shown again afterwards. The reproduction sequence reappears in the next
			// reproduction phase.
			ModelLetterSequenceComponent.letterSequence.gameObject.SetActive(false);
			ReproductionLetterSequenceComponent.letterSequence.gameObject.SetActive(false);

			SwitchToAnimatedImages(ModelLetterSequenceComponent.letterSequence.StampBoxes, modelImagesAnimated);
			SwitchToAnimatedImages(ReproductionLetterSequenceComponent.letterSequence.StampBoxes, reproductionImagesAnimated);

			yield return StartCoroutine(VisuallyCompare(modelImagesAnimated, reproductionImagesAnimated, destinationResults));

			ModelLetterSequenceComponent.letterSequence.gameObject.SetActive(true);
			tutoBubbleImageWithState.swapState(ImageState.Idle);

			onViewEnd?.Invoke();
		}

		private void ShowPoints(IEnumerable<MemoryComponent> model, IEnumerable<MemoryComponent> reproduction)
		{
			// Reveals one point per reproduction slot, using the results the controller's scoring
			// already stored. Nothing shows if the sequences differ in length.
			if (model.Count() == reproduction.Count())
			{
				for (int i = 0, count = model.Count(); i < count; i++)
				{
					Model.PointsManager.ShowPoint(reproduction.ElementAt(i));
				}
			}
		}

		protected override IEnumerator HookOnModelUpdate()
		{
			// IsOnModelPhase has already been toggled, so true here means the reproduction just
			// finished. The code waits, opens the sunshade, then waits for its animation.
			if (Model.IsOnModelPhase)
			{
                yield return Model.WaitFor(2);
                sunshadeMask.PlayAnimation(SunshadeMask.SunshadeAnimation.Open);
				TriggerPlayAudioClip(soundSunshade, 1f);
				yield return ActivityModel.WaitFor(3);
			}
			else
			{
				// Otherwise the model was just completed. It stays visible for
				// ModelVisibleDuration before the sunshade closes and the reproduction sequence is
				// shown.
				yield return ActivityModel.WaitFor(Model.ModelVisibleDuration);

                sunshadeMask.PlayAnimation(SunshadeMask.SunshadeAnimation.Close);
				TriggerPlayAudioClip(soundSunshade, 1f);
				yield return ActivityModel.WaitFor(3);
				ReproductionLetterSequenceComponent.character.hideBubble();
				yield return ActivityModel.WaitFor(1);
				tutoBubbleImageWithState.swapState(ImageState.Animated);
				ReproductionLetterSequenceComponent.letterSequence.gameObject.SetActive(true);
				yield return StartCoroutine(ReproductionLetterSequenceComponent.character.showBubbleTemporarily(4));
				if (Model.ShowTutoReproduction)
				{
					// The reproduction hint is the solid letter for the first model slot's shape.
					// That slot is filled, because the model phase only ends when all its slots
					// are.
					var reproductionStampBoxTuto = Model.ReproductionMemorySequence.ElementAt(0).stampBox;
					reproductionStampBoxTuto.setContent(Model.LetterLibrary.GetSolid(Model.ModelMemorySequence.ElementAt(0).content.Shape));
					reproductionStampBoxTuto.showContent();
					reproductionStampBoxTuto.playAnimation(StampBoxAnimation.Flash);

					onStartTutoReproduction?.Invoke();
				}
			}
			yield break;
		}

		public void HandlePiece(LetterSequenceComponent letterSequenceComponent, StampBox stampBox, EnigmaLetter letter, bool isGoodPiece)
		{
			if (isGoodPiece)
			{
				StartCoroutine(ShowGoodContent(letterSequenceComponent, stampBox, letter));
                // The tutorial event fires only for correct pieces during the reproduction phase,
                // and only while its tutorial is still on.
                if (Model.ShowTutoReproduction && !Model.IsOnModelPhase)
                {
                    onGoodAnswerReproductionTuto?.Invoke();
                }
			}
			else
			{
				StartCoroutine(ShowWrongContent(letterSequenceComponent, stampBox, letter));
			}
		}

		private IEnumerator ShowGoodContent(LetterSequenceComponent letterSequenceComponent, StampBox stampBox, EnigmaLetter letter)
		{
			letterSequenceComponent.character.hideBubble();
			stampBox.setContent(letter);
			stampBox.showContent();
			stampBox.stopAnimation(StampBoxAnimation.Flash);
			yield break;
		}

		private IEnumerator ShowWrongContent(LetterSequenceComponent letterSequenceComponent, StampBox stampBox, EnigmaLetter letter)
		{
			// Feedback for a rejected piece: a random refusal sound, the character's bubble for
			// four seconds and a wrong-answer animation.
			TriggerPlayAudioClip(SoundsNo.random(), 1f);
			StartCoroutine(letterSequenceComponent.character.showBubbleTemporarily(4));
			letterSequenceComponent.character.playAnimation(CharacterActivity.CharacterAnimation.WrongAnswer);

			// The wrong letter shakes in the box for half a second and is then hidden. The
			// controller has already emptied the matching memory slot.
			stampBox.setContent(letter);
			stampBox.playAnimation(StampBoxAnimation.Shake);
			stampBox.showContent();
			yield return ActivityModel.WaitFor(0.5f);
			stampBox.hideContent();
		}

		private IEnumerator ShowTutoBubbles()
		{
			// Both bubbles run at the same time, and only the wait below makes the caller block
			// for their duration.
			StartCoroutine(ReproductionLetterSequenceComponent.character.showBubbleTemporarily(Model.TutoBubbleShowingDuration));
			StartCoroutine(ModelLetterSequenceComponent.character.showBubbleTemporarily(Model.TutoBubbleShowingDuration));
			yield return Model.WaitFor(Model.TutoBubbleShowingDuration);
		}

		private void SwitchToAnimatedImages(IEnumerable<StampBox> stampBoxes, IEnumerable<NorvovelImage> animatedImages)
		{
			// Stamp boxes and animated images pair by index, so both lists must have equal length
			// or this throws.
			if (stampBoxes.Count() == animatedImages.Count())
			{
				for (int i = 0, count = stampBoxes.Count(); i < count; i++)
				{
					animatedImages.ElementAt(i).sprite = stampBoxes.ElementAt(i).contentAnimated.sprite;
					animatedImages.ElementAt(i).color = stampBoxes.ElementAt(i).contentAnimated.color;
					animatedImages.ElementAt(i).SetNativeSize();
					animatedImages.ElementAt(i).gameObject.SetActive(true);
					stampBoxes.ElementAt(i).hideContent();
				}
			}
			else
			{
				throw new Exception("List should be the same size");
			}
		}

		private void DeactivateImages(IEnumerable<NorvovelImage> images)
		{
			for (int i = 0, count = images.Count(); i < count; i++)
			{
				images.ElementAt(i).gameObject.SetActive(false);
			}
		}
		
		private IEnumerator VisuallyCompare(IEnumerable<NorvovelImage> modelImages, IEnumerable<NorvovelImage> reproductionImages, IEnumerable<RectTransform> destinations)
		{
			// Start positions are captured before any movement, so AssignImagesPosition can put
			// the images back at the end.
			var startPositionModelAnimatedImages = modelImages.Select(s => s.transform.position).ToList();
			var startPositionReproductionAnimatedImages = reproductionImages.Select(s => s.transform.position).ToList();

			if (modelImages.Count() == reproductionImages.Count() && modelImages.Count() == destinationResults.Count())
			{
				for (int i = 0, count = destinationResults.Count(); i < count; i++)
				{
					// Model image i and reproduction image i both head for destination i, so each
					// pair meets at the same spot for comparison.
					StartCoroutine(OverTimeTools.OverTimeMoveRectTransform(modelImages.ElementAt(i).rectTransform, destinations.ElementAt(i), Model.ComparisonDuration, Model.ComparisonAnimationCurve));
					StartCoroutine(OverTimeTools.OverTimeMoveRectTransform(reproductionImages.ElementAt(i).rectTransform, destinations.ElementAt(i), Model.ComparisonDuration, Model.ComparisonAnimationCurve));
				}
				
				// A fixed two-second wait, independent of ComparisonDuration, runs before the
				// points appear.
				yield return Model.WaitFor(2);
				ShowPoints(Model.ModelMemorySequence, Model.ReproductionMemorySequence);
				// Any failed point plays the error sound; only an all-success result plays the
				// right sound.
				if (Model.PointsManager.PointComponents.Any(p => !p.IsSuccess))
				{
					TriggerPlayAudioClip(soundError, 1f);
				}
				else
				{
					TriggerPlayAudioClip(soundRight, 1f);
				}
				yield return Model.WaitFor(3);
				Model.PointsManager.HidePoints();
				DeactivateImages(modelImages);
				DeactivateImages(reproductionImages);
				AssignImagesPosition(modelImages, startPositionModelAnimatedImages);
				AssignImagesPosition(reproductionImages, startPositionReproductionAnimatedImages);
			}
			else
			{
				throw new ArgumentException("arguments should be the same size");
			}
		}

		private void AssignImagesPosition(IEnumerable<NorvovelImage> images, IEnumerable<Vector3> destinations)
		{
			if (images.Count() == destinations.Count())
			{
				for (int i = 0, count = destinations.Count(); i < count; i++)
				{
					// These are world positions, the same kind captured in VisuallyCompare.
					images.ElementAt(i).transform.position = destinations.ElementAt(i);
				}
			}
			else
			{
				throw new Exception("arguments are not the same size");
			}
		}
	}
}

/*
 * Shows the grapheme activity's model on screen. initVar binds the draggable cards, the two drop
 * areas and the two statement images to the model, and the intro coroutine plays spoken statements
 * introducing the grapheme's two sounds. The intro then reveals and reads each card, and only
 * after that lets cards follow the finger. A drop of the right card type is forwarded through
 * onDraggableCardRead, and a click on a card or image through onClickCard with its word. cardRead
 * and areaRead must be set before hookOnModelUpdate runs, because it reparents that card into that
 * area and then clears both.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.UI;
using Selbenix.M_Localization.Core;

namespace Selbenix.M_Literacy.Activities.DifferentSoundsForSameGrapheme
{
	public class DifferentSoundsForSameGraphemeView : ActivityView
	{
		#region PROPERTIES

		public DifferentSoundsForSameGraphemeModel model { get; protected set; }

		public override ActivityPrefabType prefabType => ActivityPrefabType.DifferentSoundsForSameGrapheme;

		public DifferentSoundsForSameGraphemeCard cardRead { get; set; }

		public DropAreaCard areaRead { get; set; }

		/// <summary>
		/// Number of cards bound to words; card slots beyond it stay inactive.
		/// </summary>
		public int nbCardsActive { get; protected set; }

		#endregion

		#region ATTRIBUTES

		/// <summary>
		/// Words beyond the number of slots get no card, since initVar loops over the slots.
		/// </summary>
		[Header( "Draggable Cards" )]
		[SerializeField]
		private List<DifferentSoundsForSameGraphemeCard> _cards;

		/// <summary>
		/// Matched by index to the illustrated words, so each entry needs a word at the same index.
		/// </summary>
		[SerializeField]
		private List<DropAreaCard> _dropArea;

        [SerializeField]
		private HorizontalLayoutGroup _layout;

		/// <summary>
		/// Also matched by index to the illustrated words, and each needs a ClickableCard
		/// component.
		/// </summary>
		[Header( "Statement" )]
		[SerializeField]
		private List<NorvovelImage> _images;

		[SerializeField]
		private NorvovelText _text;

		/// <summary>
		/// Looked up by word value; every illustrated word needs an entry, or First throws.
		/// </summary>
		[Header( "Illustration DSFSG" )]
		[SerializeField]
		private List<IllustrationDSFSG> _illustrationDSFSG;

		#endregion

		#region PUBLIC METHODS

		public event Action<DropAreaCard, DifferentSoundsForSameGraphemeCard> onDraggableCardRead;

		public event Action<Word> onClickCard;

		#endregion

		#region PROTECTED METHODS

		protected IEnumerable<DifferentSoundsForSameGraphemeCard> cards => _cards;

		protected IEnumerable<DropAreaCard> dropArea => _dropArea;

		protected HorizontalLayoutGroup layout => _layout;

		protected IEnumerable<NorvovelImage> images => _images;

		protected NorvovelText text => _text;

		protected IEnumerable<IllustrationDSFSG> illustrationDSFSG => _illustrationDSFSG;

		protected override void hookInitView()
		{
			model = activityModel as DifferentSoundsForSameGraphemeModel;
		}

        protected override void hookOnDestroy()
        {
            // These loops remove the handlers initVar added to drop areas, cards and images.
            for ( int i = 0; i < dropArea.Count(); i++ )
            {
                dropArea.ElementAt( i ).onDropArea -= onDraggableRead;
            }

			for ( int i = 0; i < cards.Count(); i++ )
			{
				cards.ElementAt( i ).clickableCard.onClick -= triggerOnClickCard;
			}

			for ( int i = 0; i < images.Count(); i++ )
			{
				images.ElementAt( i ).GetComponent<ClickableCard>().onClick -= triggerOnClickCard;
			}
        }

        protected override IEnumerator hookOnModelInit()
		{
			initVar();

			text.enabled = true;
			// Spoken intro: the letters, their first sound with its example word, then their
			// second sound with its word, then the instruction.
			yield return playAudioClip( StatementExtension.getAudioClip( StatementName.YouKnowTheseLetters, LocalizationManagerType.mainLanguage ), 1 );
			yield return waitShort;
			yield return playAudioClip( StatementExtension.getAudioClip( StatementName.TheyMakeTheSound, LocalizationManagerType.mainLanguage ), 1 );
			yield return waitShort;

			var currentWord = model.illustratedWords.ElementAt( 0 );
			// The phoneme sound is found with the same grapheme index the model uses.
			yield return playAudioClip( LiteracyUtility.getPhonemeAudioClip( currentWord.phonemeSounds.ElementAt( currentWord.graphemes.indexOfIgnoreCase( model.grapheme ) ) ), 1 );
			yield return waitShort;
			yield return playAudioClip( StatementExtension.getAudioClip( StatementName.AsIn, LocalizationManagerType.mainLanguage ), 1 );
			// Each image appears as its "as in" statement is said.
			images.ElementAt( 0 ).gameObject.SetActive( true );
			yield return waitShort;
			yield return playAudioClip( currentWord.getAudioClip(), 1 );
			yield return waitMiddle;
			yield return playAudioClip( StatementExtension.getAudioClip( StatementName.ButTheyCanAlsoMakeSound, LocalizationManagerType.mainLanguage ), 1 );
			yield return waitShort;

			currentWord = model.illustratedWords.ElementAt( 1 );
			yield return playAudioClip( LiteracyUtility.getPhonemeAudioClip( currentWord.phonemeSounds.ElementAt( currentWord.graphemes.indexOfIgnoreCase( model.grapheme ) ) ), 1 );
			yield return waitShort;
			yield return playAudioClip( StatementExtension.getAudioClip( StatementName.AsIn, LocalizationManagerType.mainLanguage ), 1 );
			images.ElementAt( 1 ).gameObject.SetActive( true );
			yield return waitShort;
			yield return playAudioClip( currentWord.getAudioClip(), 1 );
			yield return waitMiddle;
			yield return playAudioClip( StatementExtension.getAudioClip( StatementName.NowPlaceWordUnderCorrespondingSound, LocalizationManagerType.mainLanguage ), 1 );
			yield return waitShort;

			// Cards appear and have their word read one at a time, and each records its start
			// position while the layout still places it.
			for ( int i = 0; i < nbCardsActive; i++ )
			{
				var card = cards.ElementAt( i );
				card.displayCard( true );
				card.draggable.initLocalPosition();
				yield return playAudioClip( card.element.word.getAudioClip(), 1 );
				yield return waitShort;
			}

			// Dragging is enabled only after every card has been read, so nothing moves during the
			// intro.
			for ( int i = 0; i < nbCardsActive; i++ )
			{
				cards.ElementAt( i ).hasToFollowFinger( true );
			}

			// The layout group is turned off so it no longer moves cards that are being dragged.
			layout.enabled = false;
		}

		protected override IEnumerator hookOnModelUpdate()
		{
			// The placed card stops reacting to clicks and dragging and becomes a child of its
			// drop area, so it stays under that sound.
			cardRead.clickableCard.onClick -= triggerOnClickCard;
			cardRead.hasToFollowFinger( false );
			cardRead.transform.SetParent( areaRead.transform );
			// Both are cleared so the next drop must supply a new pair.
			cardRead = null;
			areaRead = null;

			yield return playAudioClip( ouiClip, 1 );
			yield return waitMiddle;
		}

		protected override IEnumerator hookSetUp()
		{
			yield return null;
		}

		protected override IEnumerator hookStatement( LocalizationManagerType _languageType )
		{
			// Replays only the final instruction, in the requested language.
			yield return playAudioClip( StatementExtension.getAudioClip( StatementName.NowPlaceWordUnderCorrespondingSound, _languageType ), 1 );
			yield return waitShort;
		}

		protected override IEnumerator hookWrongAnswer()
		{
			yield return playAudioClip( wrongAnswerClip, 1 );
		}

		protected virtual void onDraggableRead( DropAreaCard _dropAreaCard, DraggableCard _draggableCard )
		{
			// Drops of other card types are ignored.
			if ( _draggableCard is DifferentSoundsForSameGraphemeCard )
			{
				if ( onDraggableCardRead != null )
					onDraggableCardRead( _dropAreaCard, _draggableCard as DifferentSoundsForSameGraphemeCard );
			}
		}

		protected virtual void triggerOnClickCard( ClickableCard _card )
		{
			if ( onClickCard != null )
				onClickCard( _card.word );
		}

		protected virtual void initVar()
		{
			// The layout is enabled again so cards line up before the intro, which disables it at
			// its end.
			layout.enabled = true;
			nbCardsActive = model.wordsToPlace.Count();

			for ( int i = 0; i < cards.Count(); i++ )
			{
				var card = cards.ElementAt( i );
				if ( i < nbCardsActive )
				{
					card.init( model.wordsToPlace.ElementAt( i ) );
					card.displayCard( false );
					card.hasToFollowFinger( false );
					card.clickableCard.onClick += triggerOnClickCard;
					card.gameObject.SetActive( true );
				}
				else
				{
					card.gameObject.SetActive( false );
				}
			}

			// The colored grapheme is prepared here but hidden until the intro starts.
			text.text = LiteracyUtility.getColoredGrapheme( model.grapheme );
			text.enabled = false;

			for ( int i = 0; i < dropArea.Count(); i++ )
			{
				var dropAreaCard = dropArea.ElementAt( i );
				dropAreaCard.onDropArea += onDraggableRead;
				// Each drop area gets the illustrated word at its own index.
				dropAreaCard.init( new ElementToFind { word = model.illustratedWords.ElementAt( i ) } );
			}

			for ( int i = 0; i < images.Count(); i++ )
			{
				images.ElementAt( i ).GetComponent<ClickableCard>().init( model.illustratedWords.ElementAt( i ) );
				images.ElementAt( i ).GetComponent<ClickableCard>().onClick += triggerOnClickCard;

				// The sprite comes from the serialized list by word value, and each image stays
				// hidden until the intro reaches its word.
				var illus = illustrationDSFSG.First( illustration => illustration.word.isEqual( model.illustratedWords.ElementAt( i ).value ) );
				var image = images.ElementAt( i );
				image.setSprite( illus.sprite );
				image.gameObject.SetActive( false );
			}
		}

		#endregion
	}
}

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Selbenix.M_Localization.Core;
using UnityEngine;
using UnityEngine.UI;

namespace Selbenix.M_Literacy.Activities.WhatDoYou
{
    /// <summary>
    /// Allows user to find phonemesound in words
    /// <para>Prefab: App/Prefabs/Activities/What do you see</para>
    /// </summary>
    public abstract partial class WhatDoYouView : ActivityView
    {
		/// <summary>
		/// The card that user is interacting with to find phonemesound
		/// </summary>
		[Header("What Do You Components")]
		[SerializeField] GraphemeReadCard _card;
		protected GraphemeReadCard card { get { return _card; } }

		/// <summary>
		/// The class that displays illustration and manage graphemes displayed to user
		/// </summary>
		[SerializeField] WhatDoYouWordCard _prefabWhatDoYouWordCard;
		protected WhatDoYouWordCard prefabWhatDoYouWordCard { get { return _prefabWhatDoYouWordCard; } }

		/// <summary>
		/// The parent where card must be displayed in
		/// </summary>
		[Header("Cards Positions")]
		[SerializeField] Transform _spawnWordCard;
		protected Transform spawnWordCard { get { return _spawnWordCard; } }
		protected IEnumerable<Transform> position1 => _position1;
		protected IEnumerable<Transform> position2 => _position2;
		protected IEnumerable<Transform> position3 => _position3;

		/// <summary>
		/// The positions to display word card with illustration
		/// _position1 -> It is used when there is 1 card
		/// _position2 -> It is used when there is 2 cards
		/// _position3 -> It is used when there is 3 cards
		/// </summary>
		[SerializeField] List<Transform> _position1;
		[SerializeField] List<Transform> _position2;
		[SerializeField] List<Transform> _position3;
		[Header("Help Components")]
		[SerializeField]
		protected HelpArrow helpArrow;
		[SerializeField]
		protected AudioClip[] wrongHandAudios;

		/// <summary>
		/// Actual cards currently displayed
		/// </summary>
		protected ICollection<WhatDoYouWordCard> wordCards;

		protected IEnumerable<IEnumerable<Transform>> positions { get; private set; }
		/// <summary>
		/// The model of activity
		/// </summary>
		public ActivityGraphemeModel model { get; protected set; }
		/// <summary>
		/// The last stamped grapheme
		/// </summary>
		public string stampedGrapheme { get; set; }
		/// <summary>
		/// The default statement, sometimes change according to the context of the activity
		/// </summary>
		protected StatementName audioStatement;
		
		/// <summary>
		/// Triggered when user sticks piece on card, passing card and piece as parameter
		/// </summary>
		/// <returns></returns>
		public event Action<GraphemeReadCard, Piece> onPieceRead;

		public WhatDoYouView ()
		{
		}

		public override ActivityPrefabType prefabType => ActivityPrefabType.WhatDoYouSee;

		protected override void hookInitView()
		{
			if (position1.Count() != 1)
			{
				throw new Exception("positions[0] must have only 1 value");
			}
			else if (position2.Count() != 2)
			{
				throw new Exception("positions[1] must have only 2 values");
			}
			else if (position3.Count() != 3)
			{
				throw new Exception("positions[2] must have only 3 values");
			}
			else
			{
				positions = new IEnumerable<Transform>[] { position1, position2, position3 };
			}

			model = activityModel as ActivityGraphemeModel;
			audioStatement = StatementName.StampSoundInBox;
			wordCards = new List<WhatDoYouWordCard>();
			// Add a specific behaviour for the card stamp
			card.onPieceRead += triggerOnPieceRead;
		}

		protected override void hookOnDestroy()
		{
			// Remove specific behaviour of card
			card.onPieceRead -= triggerOnPieceRead;
		}

		protected override IEnumerator hookOnModelInit()
		{
			// Play the only one statement, once. 
			yield return playAudioClip(audioStatement.getAudioClip(LocalizationManagerType.mainLanguage));
		}

		/// <summary>
		/// Plays feedback when user success for first time
		/// </summary>
		/// <returns></returns>
		protected override IEnumerator hookOnModelUpdate()
		{
			// displays grapheme which enabled success
			card.changeGrapheme(model.foundGrapheme.grapheme, 1f);

			// "Yes, it sounds like <b>gh</b>"
			yield return playAudioClip(ouiClip, 1f);
			yield return waitShort;
			yield return playAudioClip(model.foundGrapheme.grapheme.getGraphemeAudioClip(), 1f);

			// Hook before display words with illustration
			hookBeforeGoodAnswerAnimation();

			yield return new WaitForEndOfFrame();

			// index of the next word card's place among the final positions
			int currentPositionIndex = 0;
			// Number of words to find
			int numberOfWordsToDisplay = Mathf.Min(3, model.wordsOfFoundGrapheme.Count());
			// Get the list of position according to number of words to find
			var finalPositions = positions.ElementAt(numberOfWordsToDisplay - 1);
			// We random by keeping the first letter as expected grapheme
			foreach (var word in model.wordsOfFoundGrapheme.randomize(numberOfWordsToDisplay))
			{
				var wordCard = Instantiate(prefabWhatDoYouWordCard, Vector3.zero, Quaternion.identity, spawnWordCard);
				wordCards.Add(wordCard);
				wordCard.init(new ElementToFind() { word = word, grapheme = model.foundGrapheme.grapheme });
				// Also preparing image in instantiation in case android freezes a little
				yield return wordCard.prepare();
				yield return wordCard.move(finalPositions.ElementAt(currentPositionIndex));
				StartCoroutine(playAudioClip(word.getAudioClip()));
				yield return wordCard.underline();
				yield return waitMiddle;
				currentPositionIndex++;
			}
			yield return waitLong;

			// After model update, destroy all words with illustraions
			foreach (var wordCard in wordCards)
			{
				Destroy(wordCard.gameObject);
			}
			wordCards.Clear();
		}

		/// <summary>
		/// Plays feedback when answer is wrong
		/// </summary>
		/// <returns></returns>
		protected override IEnumerator hookWrongAnswer()
		{
			// Display the stamped grapheme on card
			card.changeGrapheme(stampedGrapheme, 1f);

			// Play error animation on the card
			card.playAnimation(ComponentAnimation.Error);
			yield return playAudioClip(wrongAnswerClip, 1f);
			
			// Error animation goes empty card -> grapheme -> animation error
			// Thats why here we display grapheme empty
			card.changeGrapheme(string.Empty, 1f);
		}

		protected override IEnumerator hookStatement(LocalizationManagerType _languageType)
		{
			yield return playAudioClip(audioStatement.getAudioClip(_languageType), 1f);
		}

		/// <summary>
		/// Plays feedback when user asks for help
		/// </summary>
		protected override IEnumerator hookHelp()
		{
			yield return hookWrongAnswer();
			// Display expected grapheme
			card.changeGrapheme(model.graphemeToFind.grapheme, 0.6f);
			yield return waitMiddle;
		}

		/// <summary>
		/// Event triggered when user sticks a piece on card
		/// </summary>
		protected virtual void triggerOnPieceRead(PieceReadClickableCard _card, Piece _piece)
		{
			if (onPieceRead != null)
			{
				onPieceRead(_card as GraphemeReadCard, _piece);
			}
		}

		/// <summary>
		/// User will be able to read graphemes again in case there was an error
		/// </summary>
		public void resetCardColorToNormal()
		{
			card.resetColorImmediately();
		}

		/// <summary>
		/// Hook to display or hide element before hookOnModelUpdate display words
		/// </summary>
		protected virtual void hookBeforeGoodAnswerAnimation() { }

		/// <summary>
		/// Hook to stop specific coroutines when triggerfunctions is called
		/// </summary>
		protected override void hookStopCoroutines()
		{
			// In case something is still displayed after wrong answer animation coroutine stopped, make sure to remove it
			if (isWrongAnswerPlaying) {
				card.changeGrapheme(string.Empty, 1f);
			}
		}
	} 
}

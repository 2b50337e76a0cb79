using System;
using System.Collections;
using System.Linq;
using Selbenix.M_Localization.Core;
using UnityEngine;

namespace Selbenix.M_Literacy.Activities.WhatIs
{
	/// <summary>
	/// Allows user to find a word according to an illustration displayed
	/// <para>Prefab: App/Prefabs/Activities/What Is</para>
	/// </summary>
    public class WhatIsView : ActivityView
    {
		public override ActivityPrefabType prefabType => ActivityPrefabType.WhatIs;

		/// <summary>
		/// The model of activity
		/// </summary>
		public WhatIsModel model { get; protected set; }

		/// <summary>
		/// The card that user is interacting with to find good grapheme
		/// </summary>
		[Header("What Is Components")]
		[SerializeField] GraphemeReadCard _card;
		protected GraphemeReadCard card { get { return _card; } }

		/// <summary>
		/// The illustration image that represents the answer
		/// </summary>
		[SerializeField] NorvovelImage _imgWord;
		protected NorvovelImage imgWord { get { return _imgWord; } }

		/// <summary>
		/// The last stamped grapheme
		/// </summary>
		public string stampedGrapheme { get; set; }
		protected StatementName statement;

		/// <summary>
		/// Triggered when user sticks piece on card passing card and piece as parameter
		/// </summary>
		/// <returns></returns>
		public event Action<GraphemeReadCard, Piece> onPieceRead;

		/// <summary>
		/// Triggered when user is clicking on word
		/// </summary>
		public event Action onClickWord;

		protected override void hookInitView()
		{
			model = activityModel as WhatIsModel;
			statement = StatementName.StampBeginningSound;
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
			yield return playAudioClip(statement.getAudioClip(LocalizationManagerType.mainLanguage));
			yield return waitShort;
		}

		/// <summary>
		/// Plays feedback when user success for first time
		/// </summary>
		/// <returns></returns>
		protected override IEnumerator hookOnModelUpdate()
		{
			// displays stamped grapheme
			card.changeGrapheme(stampedGrapheme, 1f);

			// "Yes, this is right"
			yield return playAudioClip(ouiClip, 1f);
			yield return waitShort;

			// Read word
			yield return playAudioClip(model.foundGrapheme.word.getAudioClip());
			yield return waitLong;	
		}
		
		/// <summary>
		/// Plays audio and displays illustration for activity to be introduced
		/// </summary>
		/// <returns></returns>
		protected override IEnumerator hookSetUp()
		{
			// Erase the stamped demo
			card.changeGrapheme(string.Empty, 1f);
			// Display the image of the word
			imgWord.setSprite(model.graphemeToFind.word.getIllustration());
			// Play what you've just seen audio clip
			yield return playAudioClip(model.graphemeToFind.word.getAudioClip());
		}
		
		/// <summary>
		/// Plays feedback when answer is wrong
		/// </summary>
		/// <returns></returns>
		protected override IEnumerator hookWrongAnswer()
		{
			yield return StartCoroutine(displayWrongAnswer());

			// Read grapheme by saying the sound
			var graphemeSoundClip = model.graphemeToFind.grapheme.getGraphemeAudioClip();
			yield return playAudioClip(graphemeSoundClip);
		}

		/// <summary>
		/// Plays feedback when user asks for help
		/// </summary>
		protected override IEnumerator hookHelp()
		{
			yield return StartCoroutine(displayWrongAnswer());

			// Display expected grapheme
			card.changeGrapheme(model.graphemeToFind.grapheme, 0.4f);
			var graphemeToFindSoundClip = model.graphemeToFind.grapheme.getGraphemeAudioClip();
			yield return playAudioClip(graphemeToFindSoundClip);
			yield return waitLong;

			card.changeGrapheme(string.Empty, 1f);
		}

		protected override IEnumerator hookStatement(LocalizationManagerType _languageType)
		{
			yield return playAudioClip(statement.getAudioClip(_languageType), 1f);
			yield return waitShort;
			yield return playAudioClip(model.graphemeToFind.word.getAudioClip(), 1f);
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
		/// Toggle onClickWord
		/// </summary>
		public void triggerOnClickWord()
		{
			if (onClickWord != null) {
				onClickWord();
			}
		}

		/// <summary>
		/// Read the word to find out
		/// </summary>
		public void readWord()
		{
			stopUselessCoroutines();
			StartCoroutine (playAudioClip (model.graphemeToFind.word.getAudioClip()));
		}

		/// <summary>
		/// Show wrong answer and expected grapheme
		/// </summary>
		protected virtual IEnumerator displayWrongAnswer()
		{
			// Display the stamped grapheme on card
			card.changeGrapheme(stampedGrapheme, 1f);
			// Play error animation on the card
			card.playAnimation(ComponentAnimation.Error);
			yield return playAudioClip(wrongAnswerClip, 1f);
			yield return waitShort;
			// Error animation goes empty card -> grapheme -> animation error
			// Thats why here we display grapheme empty
			card.changeGrapheme(string.Empty, 1f);
			yield return playAudioClip(model.graphemeToFind.word.getAudioClip(), 1f);
			
			yield return waitShort;
		}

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

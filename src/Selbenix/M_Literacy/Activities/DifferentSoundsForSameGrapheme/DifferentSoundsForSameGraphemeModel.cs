/*
 * Builds the data for an activity where one grapheme makes two different sounds. It takes the
 * activity's first grapheme and keeps the two words from a fixed illustrated list that contain it.
 * It reads the phoneme each of those two words gives the grapheme, then draws up to six
 * rule-filtered words split between those two phonemes. The init steps must run in this order,
 * since initPhonemes reads illustratedWords and initWordsToFind reads phonemes. Once wordFound is
 * set, hookUpdateModel flags the matching element, the activity ends when every element is
 * flagged, and loopModel clears the flags for another round.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Selbenix.M_Literacy.Activities.DifferentSoundsForSameGrapheme
{
	public class DifferentSoundsForSameGraphemeModel : ActivityModel
	{
		#region PROPERTIES

		public IEnumerable<ElementToFind> wordsToPlace { get; protected set; }

		public ElementToFind wordFound { get; set; }

		public IEnumerable<Word> illustratedWords { get; protected set; }

		public string grapheme  { get; protected set; }

		public IEnumerable<string> phonemes { get; protected set; }

		#endregion

		#region PROTECTED METHODS

		protected override void hookInitModel( Activity _activity )
		{
			// Only the first grapheme is used; ElementAt throws if the activity has none.
			grapheme = _activity.graphemes.ElementAt( 0 );
			initIllustratedWords();
			initPhonemes();
			initWordsToFind( _activity.rules );
		}

		protected virtual void initIllustratedWords()
		{
			var illustratedWords = new List<Word>
			{
				WordsManager.words.First( word => word.value.isEqual( "beard" ) ),
				WordsManager.words.First( word => word.value.isEqual( "bear" ) ),
				WordsManager.words.First( word => word.value.isEqual( "moon" ) ),
				WordsManager.words.First( word => word.value.isEqual( "wood" ) ),
				WordsManager.words.First( word => word.value.isEqual( "cow" ) ),
				WordsManager.words.First( word => word.value.isEqual( "row" ) ),
				WordsManager.words.First( word => word.value.isEqual( "bath" ) ),
				WordsManager.words.First( word => word.value.isEqual( "they" ) ),
			};

			// The list's order decides which word is the main word (index 0) and which is the
			// comparison word (index 1).
			this.illustratedWords = illustratedWords.containAtLeastOneGrapheme( new[]
				{
					grapheme
				}
			);

			// Exactly two are required because initPhonemes and the view read indices 0 and 1
			// only.
			if ( this.illustratedWords.Count() != 2 )
				throw new Exception( "The number of illustrated words is not equal to 2" );
		}

		protected virtual void initPhonemes()
		{
			var listPhoneme = new List<string>();

			///////////////////////
			// init main phoneme
			var phonemeIndexMainWord = illustratedWords.ElementAt( 0 ).graphemes.indexOfIgnoreCase( grapheme );
			// A word's graphemes and phonemes line up by index, so the grapheme's position picks
			// the phoneme it makes in that word.
			listPhoneme.Add( illustratedWords.ElementAt( 0 ).phonemes.ElementAt( phonemeIndexMainWord ) );

			///////////////////////
			// init compare
			var phonemeIndexCompareWord = illustratedWords.ElementAt( 1 ).graphemes.indexOfIgnoreCase( grapheme );
			listPhoneme.Add( illustratedWords.ElementAt( 1 ).phonemes.ElementAt( phonemeIndexCompareWord ) );

			phonemes = listPhoneme.AsEnumerable();
		}

		protected virtual void initWordsToFind( IEnumerable<Rule> _rules )
		{
			var numberWordsToFind = 6;

			var ruleWords = WordsManager.words.filterByRules( _rules );

			var firstPhonemeWords = ruleWords.Where( word => word.phonemes.contains( phonemes.ElementAt( 0 ) ) );
			// Except drops words that also contain the first phoneme, so no word lands in both
			// groups.
			var secondPhonemeWords = ruleWords.Where( word => word.phonemes.contains( phonemes.ElementAt( 1 ) ) ).Except( firstPhonemeWords );

			var nbFirstPhonemeWords = 0;
			var nbSecondPhonemeWords = 0;

			// Integer division gives 6 / 2 = 3. With 10 first-phoneme words and 2 second-phoneme
			// words, the second group takes min(3, 2) = 2 and the first takes min(6 - 2, 10) = 4.
			// The smaller group gets at most half, the larger fills the rest, and the total can
			// fall below six when both are small.
			if ( firstPhonemeWords.Count() > secondPhonemeWords.Count() )
			{
				nbSecondPhonemeWords = Mathf.Min( Mathf.FloorToInt( numberWordsToFind / 2 ), secondPhonemeWords.Count());
				nbFirstPhonemeWords = Mathf.Min( numberWordsToFind - nbSecondPhonemeWords, firstPhonemeWords.Count());
			}
			else
			{
				nbFirstPhonemeWords = Mathf.Min( Mathf.FloorToInt( numberWordsToFind / 2 ), firstPhonemeWords.Count());
				nbSecondPhonemeWords = Mathf.Min( numberWordsToFind-nbFirstPhonemeWords, secondPhonemeWords.Count());
			}

			var selectedWords = new List<Word>();
			selectedWords.AddRange( firstPhonemeWords.randomize( nbFirstPhonemeWords ) );
			selectedWords.AddRange( secondPhonemeWords.randomize( nbSecondPhonemeWords ) );

			var wordsToFind = new List<ElementToFind>();

			foreach ( var word in selectedWords )
			{
				wordsToFind.Add( new ElementToFind
				{
					word = word,
					phonemeSound = string.Empty,
					grapheme = string.Empty,
					found = false,
				} );
			}

			// Shuffling mixes the two groups so the first-phoneme words are not all placed first.
			this.wordsToPlace = wordsToFind.shuffle();
		}

		protected override void hookUpdateModel()
		{
			// First throws if wordFound matches no element by ==.
			wordsToPlace.First( e => e == wordFound ).found = true;
		}

		protected override bool hookIsActivityEnded()
		{
			// All returns true on an empty list, so an activity with no words counts as ended.
			return wordsToPlace.All( e => e.found == true );
		}

		protected override void loopModel()
		{
			// Only the flags are reset; the same words are kept for the replay.
			wordsToPlace.forEach( word => word.found = false );
		}

		#endregion
	}
}

/*
 * Fills the discovery model: rule-filtered words (illustrated only for Vocabulary), a random draw
 * up to a maximum, wrapped as unfound elements, then a current word chosen.
 */
using System.Linq;

namespace Selbenix.M_Literacy.Activities.Discovery
{
	public class DiscoveryModel : ActivityWordModel
	{
		#region PROTECTED METHODS

		protected override void hookInitModel( Activity _activity )
		{
			graphemes = _activity.graphemes;
			positions = _activity.graphemePositions;

			var wordList = WordsManager.words.filterByRules( _activity.rules ).ToList();

			// Enum.Parse throws if the activity name is not an ActivityName.
			ActivityName activityName = (ActivityName)System.Enum.Parse( typeof( ActivityName ), _activity.name );
			if ( activityName == ActivityName.Vocabulary )
				wordList = wordList.onlyIllustrated().ToList();

			// A limit of 0 or less falls back to the ActivityExtension default; a limit of 4 stays
			// 4.
			var maxWords = _activity.nbWordsMax <= 0 ? ActivityExtension.nbWordsMax( _activity ) : _activity.nbWordsMax;

			this.wordsToFind = wordList.randomize( maxWords ).ToList().ConvertAll( w => new ElementToFind
			{
				word = w,
				grapheme = string.Empty,
				phonemeSound = string.Empty,
				found = false
			} );

			// Must run after wordsToFind is filled, since it picks the current word from that
			// list.
			changeWordToFind();
		}

		protected override void loopModel()
		{
			wordsToFind.forEach( word => word.found = false );
		}

		#endregion
	}
}

/*
 * Discovery view for vocabulary that hides a second card row when the words fit in half the cards.
 */
using System.Linq;
using UnityEngine;

namespace Selbenix.M_Literacy.Activities.Discovery.Vocabulary
{
	public class VocabularyView : DiscoveryView
	{
		#region PROPERTIES

		public override ActivityPrefabType prefabType => ActivityPrefabType.Vocabulary;

		protected override StatementName letsDiscoverStatement => StatementName.LetsDiscoverWords;

		#endregion

		#region ATTRIBUTES

		[Header( "Vocabulary Specific Components" )]
		[SerializeField]
		private GameObject _rowToDisable;

		#endregion

		#region PROTECTED METHODS

		protected GameObject rowToDisable => _rowToDisable;

		protected override void initCards()
		{
			// Dividing by 2f rounds up. With 8 cards the limit is 4 and with 7 it is ceil(3.5) =
			// 4, so 3 or 4 words hide the row and 5 keep it.
			if ( model.wordsToFind.Count() <= Mathf.Ceil( cards.Count() / 2f ) )
			{
				rowToDisable.SetActive( false );
			}
			
			base.initCards();
		}


		#endregion
	}
}

/*
 * Discovery view for sight words, with its own prefab type and the special-words intro statement.
 */
namespace Selbenix.M_Literacy.Activities.Discovery.SightWords
{
	public class SightWordsView : DiscoveryView
    {
		#region PROPERTIES

		public override ActivityPrefabType prefabType => ActivityPrefabType.SightWords;

		protected override StatementName letsDiscoverStatement => StatementName.LetsDiscoverSpecialWords;

		#endregion
	}
}

/*
 * Requires one similar word, which the spot-different view repeats on every card but one.
 */
namespace Selbenix.M_Literacy.Activities.Write.Words.MultipleStates.SpotDifferentWord
{
    public class SpotDifferentWordModel : WriteWordMultipleStatesModel
    {
        protected override int nbWordsRequired
        {
            get
            {
                return 1;
            }
        }
    }
}

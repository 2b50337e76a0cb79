/*
 * Sets the word count required by the multiple-state model to three for the list-of-words
 * activity.
 */
namespace Selbenix.M_Literacy.Activities.Write.Words.MultipleStates.ListOfWords
{
    public class ListOfWordsModel : WriteWordMultipleStatesModel
    {
        protected override int nbWordsRequired
        {
            get
            {
                return 3;
            }
        }
    }
}

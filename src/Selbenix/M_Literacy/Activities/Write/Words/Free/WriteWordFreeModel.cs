/*
 * Turns every animated word into a target with no grapheme or phoneme sound and picks the first
 * one. Whenever the base model reports the end, the list is rebuilt, so the activity never ends.
 */
using System.Linq;

namespace Selbenix.M_Literacy.Activities.Write.Words.Free
{
    public class WriteWordFreeModel : ActivityWordModel
    {
        protected override void hookInitModel(Activity _activity)
        {
            wordsToFind = WordsManager.words.onlyAnimated().ToList().ConvertAll(w => new ElementToFind
            {
                word = w,
                grapheme = string.Empty,
                phonemeSound = string.Empty,
                found = false
            });
            changeWordToFind();
        }

        protected override bool hookIsActivityEnded()
        {
            if (base.hookIsActivityEnded())
            {
                hookInitModel(null);
            }
            // Always false, even straight after a rebuild, so the caller never sees the activity
            // as finished.
            return false;
        }
    }
}

/*
 * Card that shows its element's grapheme as colored text when initialized.
 */
namespace Selbenix.M_Literacy.Activities.DifferentGraphemeForSameSound
{
	public class DifferentGraphemesForSameSoundCard : WordPieceReadClickableCard
	{
		protected override void hookOnInit ()
		{
			txtWord.text = element.grapheme.getColoredGrapheme ();
		}
	}
}

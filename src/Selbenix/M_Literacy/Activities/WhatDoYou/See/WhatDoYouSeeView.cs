using System.Collections;

namespace Selbenix.M_Literacy.Activities.WhatDoYou.See
{
	/// <summary>
	/// <para>This view is for all brands except JalbeVel</para>
	/// WhatDoYou.See -> WhatDoYouSee
	/// </summary>
	public class WhatDoYouSeeView : WhatDoYouView
	{
		protected override IEnumerator hookSetUp()
		{
			// Display the expected grapheme in card
			displayGraphemeToFind();

			// This yield is important. Unity coroutine doesn't work like we think 
			// If there was no yield, this coroutine would end here and execute next statement in same frame. 
			// So hookOnModelInit in WhatDoYouController wouldn't wait this coroutine to finish to continue playing audio
			yield return null;
		}

		/// <summary>
		/// Plays feedback when answer is wrong
        /// With a "How could you do this" type of feedback, display grapheme and play audio
		/// </summary>
		/// <returns></returns>
		protected override IEnumerator hookWrongAnswer()
		{
			yield return base.hookWrongAnswer();
			// Display expected grapheme
			displayGraphemeToFind();
		}

		/// <summary>
		/// Plays feedback when user asks for help
        /// With a "I am going to help you" type of feedback, only display grapheme
		/// </summary>
		protected override IEnumerator hookHelp()
		{
			yield return base.hookHelp();
			// Display expected grapheme
			displayGraphemeToFind();
		}

		/// <summary>
		/// Display expected grapheme with high transparency
		/// </summary>
		protected virtual void displayGraphemeToFind()
		{
			card.changeGrapheme(model.graphemeToFind.grapheme, 0.6f);
		}
	} 
}

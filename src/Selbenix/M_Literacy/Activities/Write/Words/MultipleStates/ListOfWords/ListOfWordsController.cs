/*
 * Adds an ordered word-list step in front of the writing step. Stamps and write-card clicks reach
 * the base handlers only in the WriteWord state. List card clicks count only in FirstStep, and the
 * cards must be clicked in index order. The expected index goes back to 0 at each view setup.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Selbenix.M_Localization;
using Selbenix.M_Literacy;

namespace Selbenix.M_Literacy.Activities.Write.Words.MultipleStates.ListOfWords
{
	public class ListOfWordsController : WriteWordController
	{
		#region Attributes

		/// <summary>
		/// Index of the list card that must be clicked next; reset in hookOnViewSetUp and advanced
		/// only by a matching click.
		/// </summary>
		protected int indexCurrentWord;

		protected ListOfWordsView viewList { get; private set; }

		#endregion // End Attributes

		#region Implementation ActivityController

		protected override void hookInitController(Activity _activity)
		{
			base.hookInitController(_activity);

			// The view must be a ListOfWordsView; otherwise viewList is null and the subscription
			// below throws.
			this.viewList = this.view as ListOfWordsView;
			this.viewList.onClickWordListCard += onClickWordCard;
		}

		protected override void hookOnDestroy()
		{
			base.hookOnDestroy();

			this.viewList.onClickWordListCard -= onClickWordCard;
		}

		protected override void hookOnViewSetUp()
		{
			base.hookOnViewSetUp();

			this.indexCurrentWord = 0;
		}

		#endregion // End Implementation ActivityController

		#region Implementation WriteWordController

		protected override void handleAnswer(LiteracyCard _card, Piece _piece = null)
		{
			if (this.viewList.modelList.state == WriteWordState.WriteWord)
			{
				base.handleAnswer(_card, _piece);
			}
		}

		protected override void onClickWriteCard(WriteCard _card)
		{
			if (this.viewList.modelList.state == WriteWordState.WriteWord)
			{
				base.onClickWriteCard(_card);
			}
		}

		/// <summary>
		/// Any click in FirstStep counts as activity, but only the expected card advances: with
		/// cards 0, 1, 2, clicking 1 first does nothing, and clicking 0 activates it so that 1 is
		/// expected next.
		/// </summary>
		protected virtual void onClickWordCard(ListOfWordsCard _card)
		{
			if (this.canDetectInputs && this.viewList.modelList.state == WriteWordState.FirstStep)
			{
				this.lastActivity = Time.time;

				if (_card.index == indexCurrentWord)
				{
					this.viewList.triggerActivateWordCard(indexCurrentWord);
					indexCurrentWord++;
				}
			}
		}

		#endregion // Implementation WriteWordController
	}
}

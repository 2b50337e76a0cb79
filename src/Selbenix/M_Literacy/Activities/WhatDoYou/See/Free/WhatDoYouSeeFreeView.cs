/*
 * Free-mode view: after a stamp, it shows and voices the stamped grapheme. It then deals the
 * model's words one by one into the position set sized for their count, underlining the grapheme
 * in each while the word plays, and destroys the cards afterwards. Setup only clears the card.
 */
using System.Collections;
using System.Linq;
using UnityEngine;

namespace Selbenix.M_Literacy.Activities.WhatDoYou.See.Free
{
	public class WhatDoYouSeeFreeView : WhatDoYouView
	{
		public WhatDoYouSeeFreeView()
		{
		}

		public WhatDoYouSeeFreeModel modelFree
		{
			get; protected set;
		}

		protected override void hookInitView()
		{
			base.hookInitView();
			modelFree = model as WhatDoYouSeeFreeModel;
		}

		protected override IEnumerator hookOnModelUpdate()
		{
			card.changeGrapheme(modelFree.stampedGrapheme);
			yield return playAudioClip(LiteracyUtility.getGraphemeAudioClip(modelFree.stampedGrapheme), 1);
			yield return new WaitForEndOfFrame();
			int currentPositionIndex = 0;
			// Position sets are indexed by count minus one: 2 words use the two-slot set, filled
			// in that set's order.
			var finalPositions = positions.ElementAtOrDefault(modelFree.words.Count() - 1);
			foreach (Word word in modelFree.words)
			{
				WhatDoYouWordCard wordCard = Instantiate(prefabWhatDoYouWordCard, spawnWordCard);
				wordCards.Add(wordCard);
				wordCard.init(new ElementToFind{word = word, grapheme = modelFree.stampedGrapheme});
				yield return wordCard.prepare();
				yield return wordCard.move(finalPositions.ElementAt(currentPositionIndex));
				// Started without waiting, so the underline animates while the word is spoken.
				StartCoroutine(playAudioClip(WordExtension.getAudioClip(word)));
				yield return wordCard.underline();
				yield return waitMiddle;
				currentPositionIndex++;
			}
			yield return waitLong;
			foreach(WhatDoYouWordCard wordCard in wordCards)
			{
				Destroy(wordCard.gameObject);
			}
			wordCards.Clear();
		}

		protected override IEnumerator hookSetUp()
		{
			card.changeGrapheme(string.Empty);
			yield return null;
		}
	}
}

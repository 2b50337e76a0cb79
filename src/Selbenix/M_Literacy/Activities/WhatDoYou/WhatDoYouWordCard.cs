/*
 * An illustrated word card. Once init binds a word and grapheme, prepare measures where that
 * grapheme sits in the word. The card then slides to a target position and grows a coloured
 * underline mask under the grapheme. Callers run prepare, move and underline in that order, since
 * prepare sets the mask position and the width that underline grows to.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Selbenix.M_Literacy.Activities.WhatDoYou
{
	public class WhatDoYouWordCard : MonoBehaviour
	{
		[Header("Word Components")]
		[SerializeField] private NorvovelImage imgWord;
		[SerializeField] private NorvovelText txtWord;

		[Header("Animation Components")]
		[SerializeField] private NorvovelImage imgUnderline;
		[SerializeField] private RectTransform rectMask;

		private WaitForEndOfFrame wait;
		private ElementToFind element;
		private float underlineWidth;

		private const float UNDERLINE_SPEED = 1000;
		private const float WORDCARD_MOVEMENT_SPEED = 7;

		public void init(ElementToFind _element)
		{
			element = _element;
			wait = new WaitForEndOfFrame();
			imgWord.setSprite(WordExtension.getIllustration(element.word));
			imgUnderline.color = LiteracyUtility.getGraphemeColor(element.grapheme);
			gameObject.SetActive(true);
		}

		public IEnumerator prepare()
		{
			float underlinePosition = 0;
			float graphemeTransformWidth = 0;
			RectTransform rectTransform = txtWord.transform as RectTransform;
			// Each grapheme is rendered alone for one frame so its width can be read, and widths
			// accumulate; for example, widths of 40 and 30 before a match put the mask at x = 70.
			foreach (string wordGrapheme in element.word.graphemes)
			{
				txtWord.text = wordGrapheme;
				yield return wait;
				graphemeTransformWidth = rectTransform.rect.width;
				if(wordGrapheme.isEqual(element.grapheme, false))
				{
					rectMask.anchoredPosition = new Vector2(underlinePosition, -60);
					underlineWidth = rectTransform.rect.width;
					break;
				}
				underlinePosition += graphemeTransformWidth;
			}
			// The full coloured word replaces the measuring text once the target is found or every
			// grapheme has been measured.
			txtWord.text = element.word.getColoredWord();
			yield return wait;
		}

		public IEnumerator move(Transform _transform)
		{
			float timeMoveBegin = Time.time;
			bool hasToContinue = true;
			do
			{
				transform.position = Vector2.MoveTowards(transform.position, _transform.position, WORDCARD_MOVEMENT_SPEED * Time.deltaTime);
				yield return wait;
				// Stops on arrival or after one second, so a target too far away to reach leaves
				// the card where it stands.
				if(Vector2.Distance(transform.position, _transform.position) < Mathf.Epsilon || Time.time - timeMoveBegin > 1)
				{
					hasToContinue = false;
				}
			} while(hasToContinue);
		}

		public IEnumerator underline()
		{
			var destination = new Vector2(underlineWidth, ((RectTransform)transform).rect.height);
			// Grows the mask width toward underlineWidth at 1000 units per second; if no grapheme
			// matched, underlineWidth stays 0 and the loop does not run.
			while(underlineWidth> rectMask.sizeDelta.x)
			{
				rectMask.sizeDelta = Vector2.MoveTowards(rectMask.sizeDelta, destination, UNDERLINE_SPEED * Time.deltaTime);
				yield return wait;
			}
		}
	}
}

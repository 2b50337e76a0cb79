/*
 * Sets the card image to the wrong-card colour on the ErrorKK animation and restores its default
 * colour one second later. Every animation, ErrorKK included, is still passed on to the base card.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Selbenix.M_Literacy.Activities.Write.Grapheme.JalbeVel
{
	public class GraphemeKKReadCard : GraphemeReadCard
	{
		#region Implementation GraphemeReadCard

		public override void playAnimation(ComponentAnimation _animation)
		{
			switch (_animation)
			{
				case ComponentAnimation.ErrorKK:
					// StartCoroutine runs the coroutine only up to its first wait, so the colour
					// set on the next line stays for the full second before the reset.
					StartCoroutine(resetColorAfterDelay());
					this.imgCard.color = ColorLibrary.wrongCardColor;
					break;

				default:
					break;
			}

			base.playAnimation(_animation);
		}

		private IEnumerator resetColorAfterDelay()
		{
			yield return new WaitForSeconds(1f);
			this.resetColorImmediately();
		}

		public override void resetColorImmediately()
		{
			this.imgCard.color = ColorLibrary.blueRalsavioKKDefaultColor;
		}

		#endregion // End Implementation GraphemeReadCard
	}
}

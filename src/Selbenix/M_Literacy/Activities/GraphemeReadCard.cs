/*
 * A clickable piece-reading card that also shows a single grapheme with a font size based on its
 * length. changeGrapheme sets the colored text. changeGraphemeAndHideIt does the same and clears
 * the text one second later. playAnimation forwards to the serialized AnimatorComponent, and
 * imgCard is read from the same object in Start.
 */
using System.Collections;
using UnityEngine;

namespace Selbenix.M_Literacy.Activities
{
    public class GraphemeReadCard : PieceReadClickableCard
	{
		[SerializeField]
		private NorvovelText _txtGrapheme = default;

		[SerializeField]
		[Range(1, 300)]
		private int _fontSizeNormal;

		[SerializeField]
		[Range(1, 300)]
		private int _fontSizeBigGrapheme;

		[SerializeField]
		private AnimatorComponent _animator = default;

		//--------------------------------------------------------------------------
		public NorvovelImage imgCard { get; private set; }

		//--------------------------------------------------------------------------
		protected NorvovelText txtGrapheme => _txtGrapheme;

		protected int fontSizeNormal => _fontSizeNormal;

		protected int fontSizeBigGrapheme => _fontSizeBigGrapheme;

		protected AnimatorComponent animator => _animator;

		//--------------------------------------------------------------------------
		private void Start()
		{
			imgCard = GetComponent<NorvovelImage>();
		}

		//--------------------------------------------------------------------------
		public virtual void changeGraphemeAndHideIt(string _grapheme, float _alpha = 1)
		{
			changeGrapheme(_grapheme, _alpha);
			// The delayed clear runs as a coroutine on this component, so a later changeGrapheme
			// call stops it.
			StartCoroutine(hideTextAfterDelay());
		}

		//--------------------------------------------------------------------------
		private IEnumerator hideTextAfterDelay()
		{
			yield return new WaitForSeconds(1);

			// After the delay the text is cleared and the font size goes back to normal, so a
			// following grapheme starts from the default size.
			txtGrapheme.text     = string.Empty;
			txtGrapheme.fontSize = fontSizeNormal;
		}

		//--------------------------------------------------------------------------
		public virtual void changeGrapheme(string _grapheme, float _alpha = 1)
		{
			// Stops every coroutine on this component, including a pending hide, so the new
			// grapheme is not blanked by an earlier changeGraphemeAndHideIt call.
			StopAllCoroutines();

			if (string.IsNullOrEmpty(_grapheme))
			{
				txtGrapheme.text = string.Empty;
			}
			else
			{
				txtGrapheme.text     = LiteracyUtility.getColoredGrapheme(_grapheme, _alpha);
				// Strings longer than two characters use the big size. For example, "eau" gets
				// fontSizeBigGrapheme and "ou" gets fontSizeNormal.
				txtGrapheme.fontSize = _grapheme.Length > 2 ? fontSizeBigGrapheme : fontSizeNormal;
			}
		}
		
		//--------------------------------------------------------------------------
		public virtual void playAnimation(ComponentAnimation _animation)
		{
			animator.playAnimation(_animation);
		}

		//--------------------------------------------------------------------------
		public virtual void resetColorImmediately()
		{
			
		}
	}
}

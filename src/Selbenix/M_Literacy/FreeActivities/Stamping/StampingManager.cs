/*
 * Builds a line of stamped graphemes from read pieces or dropped text, capped at maxLengthResult
 * characters, and deletes them from the end. Each appended grapheme spawns a component under
 * panelResult, shows its colored form and plays its sound. A space spawns a disabled, silent
 * component. Holding delete removes one grapheme at once, another after half a second, then one
 * every 0.05 seconds until release. resultNbCharacter counts string lengths rather than
 * components, so multi-letter graphemes use more of the limit.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;

using Selbenix.Framework;

using Selbenix.M_Localization;

using Selbenix.M_Literacy;

namespace Selbenix.M_Literacy.FreeActivities.Stamping
{
	[RequireComponent (typeof (AudioSource))]
	public class StampingManager : MonoBehaviour
	{
		[Header ("Result controls")]
		[SerializeField][Range (1, 30)] private int maxLengthResult;
		[SerializeField] private Transform panelResult;
		[SerializeField] private GraphemeComponent prefabTxtResult;

		[Header ("Delete controls")]
		[SerializeField] private NorvovelImage btnDelete;
		[SerializeField] private AudioClip audioClipDelete;
		
		// Privates ---------------------------------------------------------
		private AudioSource audioSource;
		private AudioClip upsideDownClip;
		private int resultNbCharacter;
		private List<GraphemeComponent> results;
		
		private bool isDeleting;
		private float timeBetweenDeletes;
		private float lastDeleteTime;

		// Functions --------------------------------------------------------
		
		#region default mono functions
		private void Awake ()
		{
			audioSource = GetComponent<AudioSource> ();
			upsideDownClip = StatementName.OopsLetterUpsideDown.getAudioClip ();

			resultNbCharacter = 0;
			isDeleting = false;
			// Delay before the first repeat delete; onPointerUpDelete restores it.
			timeBetweenDeletes = 0.5f;
			lastDeleteTime = 0;
			results = new List<GraphemeComponent> ();

			playStatement ();
		}

		private void Update ()
		{
			if (isDeleting)
			{
				if (Time.time >= lastDeleteTime + timeBetweenDeletes)
				{
					// Shortened after the first repeat so later deletes come quickly.
					timeBetweenDeletes = 0.05f;
					deleteLastResult ();
				}
			}
		}
		#endregion

		#region callback functions
		public void onDrop (Draggable _draggable)
		{
			appendToResults (_draggable.GetComponent<Text> ().text);
		}

		public void onPieceRead (Piece _piece)
		{
			// An upside-down letter plays a warning and adds nothing.
			if (_piece.isLetterUpsideDown ())
			{
				audioSource.Stop ();
				audioSource.clip = upsideDownClip;
				audioSource.Play ();
			}
			else
			{
				appendToResults (_piece.NLletter);
			}
		}

		public void onPointerDownDelete (BaseEventData _baseEventData)
		{
			// The delete clip is set here so the Play in deleteLastResult uses it on every repeat.
			audioSource.clip = audioClipDelete;

			deleteLastResult ();
			isDeleting = true;
		}

		public void onPointerUpDelete (BaseEventData _baseEventData)
		{
			isDeleting = false;
			timeBetweenDeletes = 0.5f;
		}

		public void onClickBtnInsertSpace ()
		{
			// A space counts as one character toward the limit.
			if (resultNbCharacter < maxLengthResult)
				instantiateResult (" ");
		}

		public virtual void onClickBtnStatement ()
		{
			playStatement ();
		}
		#endregion
		
		#region utility functions
		private void appendToResults (string _grapheme)
		{
			// Example: with maxLengthResult 10 and 9 characters used, "a" fits but "ch" is
			// ignored.
			if (resultNbCharacter + _grapheme.Length <= maxLengthResult)
				instantiateResult (_grapheme);
		}

		private void instantiateResult (string _grapheme)
		{
			resultNbCharacter += _grapheme.Length;

			GraphemeComponent instance = Instantiate (prefabTxtResult, panelResult);
			// Whitespace-only strings take the blank branch.
			if (!_grapheme.Trim ().Equals (string.Empty))
			{
				instance.txt.text = _grapheme.getColoredGrapheme ();
				AudioClip clip = _grapheme.getGraphemeAudioClip ();
				instance.btn.changeSoundToPlay (clip);
				audioSource.Stop ();
				audioSource.clip = clip;
				audioSource.Play ();
			}
			else
			{
				instance.txt.text = " ";
				instance.btn.enabled = false;
			}

			instance.grapheme = _grapheme;
			results.Add (instance);
		}

		private void deleteLastResult ()
		{
			if (results.Count > 0)
			{
				audioSource.Play ();

				GraphemeComponent lastComponent = results.ElementAt (results.Count - 1);
				resultNbCharacter -= lastComponent.grapheme.Length;
				results.Remove (lastComponent);
				Destroy (lastComponent.gameObject);

				// Only a real deletion resets lastDeleteTime, and the next repeat waits
				// timeBetweenDeletes from it.
				lastDeleteTime = Time.time;
			}
		}

		private void playStatement ()
		{
			audioSource.Stop ();

			if (LocalizationManager.mainLanguage != LanguageCode.zh_CN)
				audioSource.clip = StatementName.StampYourWords.getAudioClip ();
			else
				audioSource.clip = StatementName.StampTheWord.getAudioClip ();
			audioSource.Play ();
		}
		#endregion
	}
}

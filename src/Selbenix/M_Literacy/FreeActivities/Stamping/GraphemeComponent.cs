/*
 * Caches the required text and button on the same object in Awake, and holds a grapheme string for
 * callers to set and read.
 */
using UnityEngine;

namespace Selbenix.M_Literacy.FreeActivities.Stamping
{
	using UnityEngine.UI;

	[RequireComponent(typeof(NorvovelText), typeof(NorvovelButton))]
	public class GraphemeComponent : MonoBehaviour
	{
		public NorvovelText txt { get; set; }

		public NorvovelButton btn { get; set; }

		public string grapheme { get; set; }

		private void Awake()
		{
			txt = GetComponent<NorvovelText>();
			btn = GetComponent<NorvovelButton>();
		}
	}
}

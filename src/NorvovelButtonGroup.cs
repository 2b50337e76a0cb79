using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// This class represents a group of buttons.
/// A group of buttons means that only one button of the group can be on at a time.
/// </summary>
public class NorvovelButtonGroup : MonoBehaviour
{
	#region Editor Fields
	/// <summary>
	/// The event when a radio button is clicked.
	/// </summary>
	[SerializeField]
	private NorvovelButtonGroupEvent onRadioButtonClick;
	#endregion

	#region Internal Fields
	private Dictionary<int, NorvovelButton> buttonsByUniqueIndex;
	#endregion

	#region Getters
	public IEnumerable<NorvovelButton> buttons
	{
		get{
			return buttonsByUniqueIndex.Values;
		}
	}

	#endregion
	#region Monobehaviour
	public void Awake()
	{
		this.buttonsByUniqueIndex = new Dictionary<int, NorvovelButton>();

		// Retrieve all the correct buttons (ie. member of this group)
		IEnumerable<NorvovelButton> targetButtons = Resources.FindObjectsOfTypeAll<NorvovelButton>()
			.Where(btn => btn.getGroup == this);

		// Add the buttons of this group and index them by the unique index
		foreach (NorvovelButton button in targetButtons)
		{
			// Don't add the same button mutliple times
			if (!buttonsByUniqueIndex.ContainsKey(button.getUniqueIndex))
			{
				this.buttonsByUniqueIndex.Add(button.getUniqueIndex, button);
			}
			else
			{

				Debug.LogWarningFormat(
					"ButtonGroup: index {0} is used multiple times. Only the first occurence is keeped.",
					button.getUniqueIndex
				);
			}
		}
	}
	#endregion

	#region Public methods

	/// <summary>
	/// Sets all button to "off" state
	/// </summary>
	public void setAllBtnOff()
	{
		foreach (NorvovelButton btn in this.buttonsByUniqueIndex.Values) {
			btn.setIsOn (false);
		}
	}

	/// <summary>
	/// Return the current button which is active.
	/// </summary>
	/// <returns>The active button.</returns>
	public NorvovelButton getActiveButton()
	{
		return this.buttonsByUniqueIndex.Values.First(btn => btn.getIsOn);
	}


	/// <summary>
	/// Sets the button active.
	/// </summary>
	/// <param name="_index">Index.</param>
	/// <param name="_triggerEvent">If set to <c>true</c> call onRadioButtonClick event.</param>
	public void setButtonActive(int _index, bool _triggerEvent = true)
	{
		if (!this.buttonsByUniqueIndex.ContainsKey(_index))
		{
			throw new System.IndexOutOfRangeException("Index invalid");
		}

		this.setAllBtnOff();
		this.buttonsByUniqueIndex[_index].setIsOn(true);

		if (_triggerEvent)
		{
			this.triggerEvent();
		}
	}

	public bool hasButtonActive()
	{
		return this.buttonsByUniqueIndex.Values.Any(btn => btn.getIsOn);
	}

	public void triggerEvent()
	{
		if (this.onRadioButtonClick != null)
		{
			this.onRadioButtonClick.Invoke(this.getActiveButton());
		}
	}
	#endregion
}

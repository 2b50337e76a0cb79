/*
 * Image subclass that adds setSprite, a method form of the sprite setter.
 */
using UnityEngine;
using UnityEngine.UI;

public class NorvovelImage : Image
{
	public void setSprite (Sprite _newSprite)
	{
		this.sprite = _newSprite;
	}
}

/*
 * Turns a draggable dropped on this selector into a character choice for its fixed position. It
 * then raises both the choice and the character's main sprite.
 */
using Selbenix.UnityTools;
using UnityEngine;
using Selbenix.Enigma.Events;
using UnityEngine.UI;
using Selbenix.Enigma.Data;
using Selbenix.Framework;

namespace Selbenix.Enigma.Selector
{
    public class CharacterSelector : MonoBehaviour
    {
        [SerializeField] private PositionInActivity positionInActivity;

        [SerializeField] private CharacterChooseEvent characterEvent;
        [SerializeField] private CharacterSpriteEvent characterSpriteEvent;

        public void SelectCharacter(Draggable draggable)
        {
            CharacterDraggable drag = draggable.GetComponent<CharacterDraggable>();
            // Draggables without a CharacterDraggable component are ignored, and neither event
            // fires for them.
            if (drag != null)
            {
                CharacterChoose c = new CharacterChoose() { Character = drag.Character, Position = positionInActivity };
                characterEvent.Invoke(c);
                characterSpriteEvent.Invoke(drag.Character.MainSprite);
            }
        }
    }
}

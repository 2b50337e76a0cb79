/*
 * Sits on a draggable item to say which Character it stands for, and shows or hides that item's
 * Image.
 */
using UnityEngine;
using Selbenix.Enigma.Data;
using UnityEngine.UI;
using Selbenix.Framework;

namespace Selbenix.Enigma.Selector
{
    public class CharacterDraggable : MonoBehaviour
    {
        [SerializeField] private Image image;
        [SerializeField] private Character character;

        public Character Character => character;

        public void EnableImage(bool activate) => image.enabled = activate;
    }
}

/*
 * Shows the end-of-game version of the character chosen for this slot. It picks the first
 * selection entry whose position matches the serialized position, then applies that character's
 * animator controller and end-game sprite.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Selbenix.Enigma
{
    public class CharacterEndGame : MonoBehaviour
    {
        [SerializeField]
        private Image imageCharacter;

        [SerializeField]
        private Animator animator;

        [SerializeField]
        private Selector.PositionInActivity position;

        private Data.Character character;

        public void InitCharacterActivity(IEnumerable<Selector.CharacterChoose> charactersChoose)
        {
            character = charactersChoose.FirstOrDefault(c => c.Position == position).Character;

            animator.runtimeAnimatorController = character.Controller;

            imageCharacter.sprite = character.EndGameSprite;
        }
    }
}

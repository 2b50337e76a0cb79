/*
 * Collects character choices, keeping one per position, and raises the full list once every
 * waiting position has a choice. The list is recreated on each enable, so choices do not survive a
 * disable and enable cycle.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using Selbenix.Enigma.Events;

namespace Selbenix.Enigma.Selector
{
    public class CharactersSelector : MonoBehaviour
    {
        [SerializeField] private PositionInActivity[] positionWaiting;

        [Space]

        [SerializeField] private UnityEvent OnEnableEvent;
        [SerializeField] private CharactersChooseEvent charactersChooseEvent;

        private List<CharacterChoose> charactersChoose;

        private void OnEnable()
        {
            charactersChoose = new List<CharacterChoose>();
            OnEnableEvent.Invoke();
        }

        public void SelectCharacter(CharacterChoose characterChoose)
        {
            // A second choice for the same position replaces the stored character in place instead
            // of adding a duplicate entry.
            if (charactersChoose.Any(c => c.Position == characterChoose.Position))
            {
                charactersChoose.FirstOrDefault(c => c.Position == characterChoose.Position).Character = characterChoose.Character;
            }
            else
                charactersChoose.Add(characterChoose);

            CheckPositionsWaiting();
        }

        private void CheckPositionsWaiting()
        {
            foreach (PositionInActivity position in positionWaiting)
            {
                if (!charactersChoose.Any(c => c.Position == position)) return;
            }

            // The same list instance is passed each time, and once all positions are filled the
            // event fires again on every later choice.
            charactersChooseEvent.Invoke(charactersChoose);
        }
    }
}

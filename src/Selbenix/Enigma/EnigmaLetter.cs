/*
 * Abstract asset base that gives each letter a serialized id and sprite, both read-only at
 * runtime.
 */
using UnityEngine;

namespace Selbenix.Enigma
{
	public abstract class EnigmaLetter : ScriptableObject
	{
        [SerializeField] private string id;
        [SerializeField] private Sprite sprite;

        public string Id => id;
        public Sprite Sprite => sprite;
    }
}

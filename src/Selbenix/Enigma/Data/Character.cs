/*
 * An asset created in the editor that bundles a character's main sprite, end-game sprite and
 * animator override controller, all read-only at runtime.
 */
using UnityEngine;

namespace Selbenix.Enigma.Data
{
    [CreateAssetMenu(fileName = "Character", menuName = "Character")]
    public class Character : ScriptableObject
    {
        [SerializeField] private Sprite mainSprite;
        [SerializeField] private Sprite endGameSprite;
        [SerializeField] private AnimatorOverrideController controller;

        public Sprite MainSprite => mainSprite;

        public Sprite EndGameSprite => endGameSprite;

        public AnimatorOverrideController Controller => controller;
    }
}

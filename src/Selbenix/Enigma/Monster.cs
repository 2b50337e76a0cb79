/*
 * Controls a monster's arm animation and mouth image. The mouth sprite is loaded at 338 by 394,
 * either as the happy mouth or as the mouth configured for a given shape.
 */
using System.Linq;
using UnityEngine;

namespace Selbenix.Enigma
{
    public class Monster : MonoBehaviour
    {
        public enum MonsterAnimation
        {
            ArmsAnimation
        }

        const string TRIGGER_ARMS_ANIMATION = "triggerArmsAnimation";

        [SerializeField]
        private Animator animator;
        public Animator Animator => animator;

        [SerializeField]
        private NorvovelImage imgMouth;
        public NorvovelImage ImgMouth => imgMouth;
        
        [SerializeField]
        private MonsterMouth[] monsterMouths;

        public void PlayAnimation(MonsterAnimation _animation)
        {
            switch (_animation)
            {
                case MonsterAnimation.ArmsAnimation:
                    Animator.SetTrigger(TRIGGER_ARMS_ANIMATION);
                    break;
            }
        }

        public void SetHappyMouth()
        {
            // The sprite name is the enum member's name, produced by ToString.
            ImgMouth.sprite = Extensions.Activity.getSprite(
                Extensions.Activity.SpriteType.Mouth, MouthStates.mouth_happy.ToString(), 
                new Vector2Int(338, 394));
        }

        /// <summary>
        /// Uses the first monsterMouths entry whose MouthShape equals the shape. With no match it
        /// logs a warning and leaves the current mouth sprite in place.
        /// </summary>
        public void SetMouth(Shape shape)
        {
            MonsterMouth mouth = monsterMouths.FirstOrDefault(m => m.MouthShape == shape);
            if (mouth == null)
            {
                Debug.LogWarning("Mouth image not found");
                return;
            }

            ImgMouth.sprite = Extensions.Activity.getSprite(
                Extensions.Activity.SpriteType.Mouth, mouth.MouthId,
                new Vector2Int(338, 394)); 
        }
    }
}

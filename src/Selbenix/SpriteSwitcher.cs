/*
 * A concrete switcher that sends spriteOn through onSwitch when the state is set to true and
 * spriteOff when it is set to false. The base Switcher chooses which of the two values to send.
 */
using Selbenix.Events;
using UnityEngine;
using UnityEngine.Events;

namespace Selbenix
{
    public class SpriteSwitcher : Switcher<Sprite>
    {
        [SerializeField]
        private Sprite spriteOn;

        [SerializeField]
        private Sprite spriteOff;

        [Space]
        [SerializeField]
        private SpriteEvent onSwitch;
        protected override UnityEvent<Sprite> OnSwitch => onSwitch;

        protected override Sprite ObjToSendWhenOn => spriteOn;

        protected override Sprite ObjToSendWhenOff => spriteOff;
    }
}

/*
 * A concrete switcher that sends colorOn through onSwitch when the state is set to true and
 * colorOff when it is set to false. The base Switcher chooses which of the two values to send.
 */
using Selbenix.Events;
using UnityEngine;
using UnityEngine.Events;

namespace Selbenix.Enigma
{
    public class ColorSwitcher : Switcher<Color>
    {
        [SerializeField]
        private Color colorOn;

        [SerializeField]
        private Color colorOff;

        [Space]
        [SerializeField]
        private ColorEvent onSwitch;

        protected override UnityEvent<Color> OnSwitch => onSwitch;

        protected override Color ObjToSendWhenOn => colorOn;

        protected override Color ObjToSendWhenOff => colorOff;
    }
}

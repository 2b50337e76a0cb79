/*
 * Scales a mover's current speed by a factor, but only accepts the result when it lies strictly
 * between minValue and maxValue.
 */
using UnityEngine;

namespace Selbenix.Tools.Movers
{
    public class LinearMoverRegulator : MonoBehaviour
    {
        [SerializeField]
        private SimpleLinearMover linearMover;
        [SerializeField]
        private float maxValue;
        [SerializeField]
        private float minValue;

        public void ChangeSpeed(float factor)
        {
            var newSpeed = linearMover.currentSpeed * factor;
            // Results outside the range are dropped, not clamped. With speed 4, max 10 and factor
            // 3, the new value 12 is rejected and the speed stays 4.
            if (newSpeed < maxValue && newSpeed > minValue)
                linearMover.currentSpeed = newSpeed;
        }
    }
}

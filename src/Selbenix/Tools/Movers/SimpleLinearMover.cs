/*
 * Moves a GameObject by a fixed direction scaled by currentSpeed, once per frame, inside a
 * coroutine. StartTranslation resets the speed to startSpeed. Other code, such as
 * LinearMoverRegulator, may change currentSpeed while the coroutine runs.
 */
using System.Collections;
using UnityEngine;

namespace Selbenix.Tools.Movers
{
    public class SimpleLinearMover : MonoBehaviour, ILinearMover
    {
        [SerializeField]
        private UnityEngine.GameObject objectToMove;

        [SerializeField]
        private UnityEngine.Vector3 directionTranslation;

        [SerializeField]
        private float startSpeed;

        public float currentSpeed { get; set; }


        private Coroutine coroutine;

        public void StartTranslation()
        {
            // Stopping the previous run first keeps only one translation coroutine alive, so
            // restarting never doubles the movement.
            if (coroutine != null)
                StopCoroutine(coroutine);
            currentSpeed = startSpeed;
            coroutine = StartCoroutine(coroutTranslate());
        }

        public void StopTranslation()
        {
            if (coroutine != null)
                StopCoroutine(coroutine);
        }

        private IEnumerator coroutTranslate()
        {
            while (objectToMove != null)
            {
                // The step is applied once per frame in the object's local space, with no
                // Time.deltaTime factor. Speed 0.1 along (1,0,0) moves the object 0.1 units each
                // frame. The loop ends once objectToMove is destroyed.
                objectToMove.transform.Translate(directionTranslation * currentSpeed);
                yield return null;
            }
        }
    }
}

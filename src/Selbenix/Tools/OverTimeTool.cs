/*
 * Coroutine helpers that move a value or a transform toward a target over a duration, shaping
 * progress with an AnimationCurve; callers run them with StartCoroutine. Wrapper holds a float so
 * the lerp can write a result that the caller reads each frame. An iterator cannot take a ref
 * parameter.
 */
using System.Collections;
using UnityEngine;

namespace Selbenix.Tools
{
    public class Wrapper<T>
    {
        public T Value { get; set; }
    }

    public static class OverTimeTools
    {
        public static IEnumerator OverTimeLerp(Wrapper<float> valueToLerp, float startValue, float endValue, float duration, AnimationCurve animationCurve)
        {
            float t = 0f;
            while (t < 1.0)
            {
                // t grows by this frame's share of the duration. With duration 2 and a 0.5 s
                // frame, t rises by 0.25 per frame and reaches 1 after four frames. The loop ends
                // after the first step that reaches 1, so the last value is evaluated at t equal
                // to 1 or slightly above it.
                t += Time.deltaTime / duration;
                valueToLerp.Value = Mathf.Lerp(startValue, endValue, animationCurve.Evaluate(t));
                yield return null;
            }
        }

        public static IEnumerator OverTimeMoveRectTransform(RectTransform source,  RectTransform destination, float duration, AnimationCurve animationCurve)
        {
            float t = 0f;
            // Start and end positions and scales are captured once. Moving destination during the
            // animation therefore does not change the target.
            Vector3 sourcePosition = source.gameObject.transform.position;
            Vector3 sourceScale = source.gameObject.transform.localScale;
            Vector3 destinationPosition = destination.gameObject.transform.position;
            Vector3 destinationScale = destination.localScale;
            while (t < 1.0)
            {
                // Progress advances exactly as in OverTimeLerp. Position and scale share the same
                // curved value, so they arrive together.
                t += Time.deltaTime / duration;
                source.position = Vector3.Lerp(sourcePosition, destinationPosition, animationCurve.Evaluate(t));
                source.localScale = Vector3.Lerp(sourceScale, destinationScale, animationCurve.Evaluate(t));
                yield return null;
            }
        }

        /// <summary>
        /// Works the same way as the RectTransform version, but for any Transform.
        /// </summary>
        public static IEnumerator OverTimeMoveTransform(Transform source,  Transform destination, float duration, AnimationCurve animationCurve)
        {
            float t = 0f;
            Vector3 startPosition = source.position;
            Vector3 sourceScale = source.gameObject.transform.localScale;
            Vector3 destinationPosition = destination.position;
            Vector3 destinationScale = destination.localScale;
            while (t < 1.0)
            {
                t += Time.deltaTime / duration;
                source.position = Vector3.Lerp(startPosition, destinationPosition, animationCurve.Evaluate(t));
                source.localScale = Vector3.Lerp(sourceScale, destinationScale, animationCurve.Evaluate(t));
                yield return null;
            }
        }
    }
}

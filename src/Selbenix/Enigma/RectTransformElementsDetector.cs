/*
 * Polls a fixed list of UI elements every refreshRate seconds to see which ones are visible from a
 * camera. It raises onElementEntered when an element becomes visible and onElementLeft when a
 * reported element is no longer visible. DetectedElements remembers what has already been
 * reported, so each change fires only once. StartDetection creates that list, so it must run
 * before the loop begins.
 */
using System.Collections;
using System.Collections.Generic;
using Selbenix.Extensions;
using UnityEngine;
using UnityEngine.Events;

namespace Selbenix.Enigma
{
    public class RectTransformElementsDetector : MonoBehaviour
    {
        [SerializeField]
        List<RectTransformElement> myElementsToDetect;
        [SerializeField]
        Camera myCamera;
        [SerializeField]
        float refreshRate;
        [SerializeField]
        UnityElementDetectionEvent onElementEntered;
        [SerializeField]
        UnityElementDetectionEvent onElementLeft;

        List<RectTransformElement> DetectedElements { get; set; }

        private float RefreshRate
        {
            get {return refreshRate; }
        }

        private IEnumerable<RectTransformElement> MyElementsToDetect
        {
            get { return myElementsToDetect;}
        }
        private Camera MyCamera
        {
            // Falls back to Camera.main when no camera is assigned. Unity's overloaded null check
            // also treats a destroyed camera as missing.
            get { return myCamera != null ? myCamera : Camera.main;}
        }


        private Coroutine coroutine;

        public void StartDetection()
        {
            // Starting again clears what was reported, so elements that are still visible raise
            // entered again on the next check.
            StopDetection();
            DetectedElements = new List<RectTransformElement>();
            coroutine = StartCoroutine(coroutDetectRectTransforms());
        }

        public void StopDetection()
        {
            if(coroutine != null)
                StopCoroutine(coroutine);
        }

        private IEnumerator coroutDetectRectTransforms()
        {
            while (true)
            {
                // The wait comes first, so nothing is reported until refreshRate seconds after
                // detection starts.
                yield return new WaitForSeconds(RefreshRate);

                // Every flag is refreshed before any event fires, so listeners see one consistent
                // set of states.
                foreach (var element in MyElementsToDetect)
                {
                    element.IsVisible = element.MyRectTransform.IsVisibleFrom(MyCamera);
                }
                foreach (var element in MyElementsToDetect)
                {
                    if (element.IsVisible && !DetectedElements.Contains(element))
                    {
                        onElementEntered?.Invoke(element);
                        DetectedElements.Add(element);
                    }
                }
                // i steps back after each RemoveAt so the element that shifts into slot i is not
                // skipped. With [A,B] both hidden, A is removed, B moves to slot 0, and B is
                // checked next.
                for (int i = 0; i < DetectedElements.Count; i++)
                {
                    if (!DetectedElements[i].IsVisible)
                    {
                        onElementLeft?.Invoke(DetectedElements[i]);
                        DetectedElements.RemoveAt(i);
                        i--;
                    }

                }
            }
        }
    }

    [System.Serializable]
    public class UnityElementDetectionEvent : UnityEvent<RectTransformElement> { }
}

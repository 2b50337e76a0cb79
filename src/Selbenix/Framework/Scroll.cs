/*
 * ScrollConstraint clamps a ScrollRect's normalized position to [min, max] while dragging, plays a
 * tick through an optional PersistentAudioSource each time accumulated movement exceeds step, and
 * on release snaps to the nearest multiple of step with the ScrollTo coroutine. The final position
 * is reported through onScrollEnd. Each method works on the vertical or horizontal axis depending
 * on scrollRect.vertical.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Selbenix.Framework
{
	
    [Serializable]
    public class FloatEvent : UnityEvent<float>
    {
    }

    [RequireComponent(typeof(ScrollRect))]
    public class ScrollConstraint : MonoBehaviour, IBeginDragHandler, IEndDragHandler, IDragHandler
    {
        private ScrollRect scrollRect;
        private PersistentAudioSource sound;

        public float min;
        public float max = 1;
        public float step = 0.1f;
		public float scrollPos;

        public float transitionDuration = 0.125f;

        public FloatEvent onScrollEnd = new FloatEvent();

        void Awake()
        {
             this.scrollRect = GetComponent<ScrollRect>();
             // sound is optional; when null, OnDrag skips the tick logic.
             this.sound = GetComponent<PersistentAudioSource>();
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            // Stopping coroutines cancels any snap still running, and previousNormalizedPosition
            // is reset so the first tick is measured from the drag's start.
            StopAllCoroutines();
            previousNormalizedPosition = scrollRect.vertical ? scrollRect.verticalNormalizedPosition : scrollRect.horizontalNormalizedPosition;
        }

        public void SetMin(float v){
            min = v;
        }

        public void SetMax(float v){
            max = v;
        }

        public void SetScroll(float scroll)
        {
            // SetScroll can be called before Awake has run, so the component is fetched here if
            // still missing.
            if (scrollRect == null) {
                scrollRect = GetComponent<ScrollRect>();
            }
            
            if (scrollRect.vertical){
                scrollRect.verticalNormalizedPosition = scroll;
            }
            else{
                scrollRect.horizontalNormalizedPosition = scroll;
            }
        }

        /// <summary>
        /// Absolute movement accumulated since the last tick.
        /// </summary>
        float offset = 0;
        float previousNormalizedPosition = 0;

        public void OnDrag(PointerEventData eventData)
        {
            if (scrollRect.vertical)
            {
                scrollRect.verticalNormalizedPosition = Mathf.Clamp(scrollRect.verticalNormalizedPosition, min, max);
            }
            else
            {
                scrollRect.horizontalNormalizedPosition = Mathf.Clamp(scrollRect.horizontalNormalizedPosition, min, max);
            }
            
            if(sound != null)
            {
                float current = scrollRect.vertical ? scrollRect.verticalNormalizedPosition : scrollRect.horizontalNormalizedPosition;

                // With step 0.1 and three moves of 0.04, offset reaches 0.12, a tick plays and
                // 0.02 carries over; at most one tick plays per OnDrag call, however large the
                // jump.
                offset += Mathf.Abs(previousNormalizedPosition - current);

                if(offset > step)
                {
                    sound.Play();
                    offset -= step;
                }

                previousNormalizedPosition = current;
            }
            
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            float current = scrollRect.vertical ? scrollRect.verticalNormalizedPosition : scrollRect.horizontalNormalizedPosition;
            // Only positions strictly inside (0, 1) snap: 0.37 with step 0.1 gives Round(3.7) ×
            // 0.1 = 0.4, which is not clamped to min and max. At or past an edge the event fires
            // at once.
            if ( current > 0 && current < 1)
            {
                float target = Mathf.Round(current / step) * step;
                StartCoroutine(ScrollTo(target, transitionDuration));
            }
            else
            {
                // Clamp the position to [0, 1] in case it has been scrolled in a bouncing motion past the edge of the scroll region
                onScrollEnd.Invoke(Mathf.Clamp01(current));
            }
        }

		/// <summary>
		/// Copies the current position into scrollPos for other scripts to read.
		/// </summary>
		public void CheckAnimPositionTuto(){
			scrollPos = scrollRect.vertical ? scrollRect.verticalNormalizedPosition : scrollRect.horizontalNormalizedPosition;
			
		}


        /// <summary>
        /// Interpolates from the current position to the target over duration using frame time,
        /// then sets the exact target and raises onScrollEnd. If duration is not above the first
        /// frame's deltaTime, the loop body never runs and the position jumps.
        /// </summary>
        private System.Collections.IEnumerator ScrollTo(float scroll, float duration)
        {
            float clock = 0f;

            float start = scrollRect.vertical ? scrollRect.verticalNormalizedPosition : scrollRect.horizontalNormalizedPosition;

            while ((clock += Time.deltaTime) < duration)
            {
                if (scrollRect.vertical){
                    scrollRect.verticalNormalizedPosition = Mathf.Lerp(start, scroll, clock / duration);
                }
                else{
                    scrollRect.horizontalNormalizedPosition = Mathf.Lerp(start, scroll, clock / duration);
                }
                yield return null;
            }

            if (scrollRect.vertical){
                scrollRect.verticalNormalizedPosition = scroll;
            }
            else{
                scrollRect.horizontalNormalizedPosition = scroll;
            }

            onScrollEnd.Invoke(scroll);
        }

    }
}

/*
 * Lets UI objects be pressed, follow the pointer and be handed to any DropArea under the release
 * point. Two static slots shared by all instances allow at most two objects to move at once; a
 * third press is ignored. A press claims a slot, moves the object under the root canvas and
 * enlarges it. Update then moves it each frame. Release raycasts for drop areas, frees the slot
 * and restores the original parent, position and scale.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Selbenix.Framework
{
    public class Draggable : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        /// <summary>
        /// Shared by every Draggable; null means the slot is free.
        /// </summary>
        public static Draggable dragged;
        public static Draggable dragged2;
        public bool hasToFollow =true;
        Transform parent;
        /// <summary>
        /// Fraction added to the start scale while the object is held: with 0.2 and a start scale
        /// of 1, it grows to 1.2.
        /// </summary>
        [SerializeField]float m_scalePercentAugmentation = 0.2f;

        Vector3 localPosition;
        /// <summary>
        /// Pointer id saved at press time and matched against touch fingerIds in
        /// getTouchOfCurrentDraggable.
        /// </summary>
        int m_touchId;

        Vector3 m_localScaleInit;
        
        /// <summary>
        /// Records the home parent, position and scale that OnPointerUp restores. initLocalPosition
        /// can be called again to record a new home position.
        /// </summary>
        public void Start()
        {
            parent = transform.parent;

            initLocalPosition();
            m_localScaleInit = transform.localScale;
            m_touchId = 0;
         }

        public void initLocalPosition()
        {
            localPosition = transform.localPosition;
        }
            
        public void OnPointerDown(UnityEngine.EventSystems.PointerEventData eventData)
        {
            if (!hasToFollow)
            {
                return;
            }
            if (dragged == null)
            {
                dragged = this;
            } else if (dragged2 == null)
            {
                dragged2 = this;
            }
            else
            {
                return;
            }
            m_touchId = eventData.pointerId;

            //Je me met sous le root, sinon ça crash
            transform.SetParent(transform.root);
            transform.localScale = m_localScaleInit + (m_localScaleInit * m_scalePercentAugmentation);
        }

        void Update()
        {
            if (!hasToFollow)
            {
                return;
            }

            if (dragged == this || dragged2 == this)
            {
                if (Input.touchSupported)
                {
                    Vector2 pos;
                    // Converts the screen point into the root RectTransform's local space using
                    // the canvas camera, then back to world space to place the object.
                    RectTransformUtility.ScreenPointToLocalPointInRectangle(transform.root as RectTransform, getTouchOfCurrentDraggable(), transform.root.GetComponent<Canvas>().worldCamera, out pos);
                    transform.position = transform.root.TransformPoint(pos);
                }
                else
                {
                    Vector2 pos;
                    RectTransformUtility.ScreenPointToLocalPointInRectangle(transform.root as RectTransform, Input.mousePosition, transform.root.GetComponent<Canvas>().worldCamera, out pos);
                    transform.position = transform.root.TransformPoint(pos);
                }
            }
        }

        public void OnPointerUp(UnityEngine.EventSystems.PointerEventData eventData)
        {
            if (dragged == this || dragged2 == this)
            {
                List<RaycastResult> results = new List<RaycastResult>();
                transform.root.GetComponent<GraphicRaycaster>().Raycast(eventData, results);
                foreach (RaycastResult result in results)
                {
                    DropArea area = result.gameObject.GetComponent<DropArea>();
                    if (area != null)
                    {
                        area.Drop(this);
                    }
                }
                // The slot is freed only after the drop areas have run, so their handlers still
                // see this object as dragged and still parented to the root.
                if (dragged == this)
                {
                    dragged = null;
                } else if (dragged2 == this)
                {
                    dragged2 = null;
                }
                else
                {
                    return;
                }
                if (hasToFollow)
                {
                    transform.SetParent(parent);
                    transform.localPosition = localPosition;
                    transform.localScale = m_localScaleInit;
                }
                
            }
        }

        Vector2 getTouchOfCurrentDraggable()
        {
            for (int i = 0; i < Input.touchCount; i++)
            {
                if(Input.GetTouch(i).fingerId == m_touchId)
                {

                    return Input.GetTouch(i).position;
                }
            }
            Debug.Log("Touch id not found");
            // When no current touch matches the stored id, the object's own position is returned.
            return transform.position;
        }
    }

}

// Part of the stand-in of the Unity engine: UnityEngine.EventSystems (UIBehaviour, the event system and its
// raycasts, pointer event data, the handler interfaces and EventTrigger). The host delivers pointer events
// by calling the handlers; RaycastAll asks every active raycaster, the canvas made last first.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake() { }
        protected virtual void OnEnable() { }
        protected virtual void Start() { }
        protected virtual void OnDisable() { }
        protected virtual void OnDestroy() { }

        public virtual bool IsActive() => isActiveAndEnabled;
    }

    public class BaseEventData
    {
        protected readonly EventSystem m_EventSystem;

        public BaseEventData(EventSystem eventSystem) { m_EventSystem = eventSystem; }
    }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton { Left = 0, Right = 1, Middle = 2 }

        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }

        /// <summary>Screen position of the pointer, in pixels.</summary>
        public Vector2 position { get; set; }
        /// <summary>The touch's fingerId, or -1 for the mouse.</summary>
        public int pointerId { get; set; } = -1;
        public InputButton button { get; set; } = InputButton.Left;
    }

    /// <summary>
    /// Only the hit object is kept; Unity's RaycastResult also carries distance, depth, sorting
    /// order and positions.
    /// </summary>
    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }
    }

    public interface IEventSystemHandler { }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

    public abstract class BaseRaycaster : UIBehaviour
    {
        public abstract void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList);
    }

    public class EventSystem : UIBehaviour
    {
        private static readonly List<EventSystem> systems = new List<EventSystem>();

        public static EventSystem current
        {
            get
            {
                systems.RemoveAll(s => s == null);
                return systems.Count > 0 ? systems[0] : null;
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            systems.Add(this);
        }

        protected override void OnDisable()
        {
            systems.Remove(this);
            base.OnDisable();
        }

        /// <summary>Clears the list, then appends the hits of every active raycaster, topmost first.</summary>
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            // The hits stay in raycaster order and are never sorted, whereas Unity sorts all hits
            // by sorting layer, order, depth and distance, so overlapping raycasters can give a
            // different first hit here.
            raycastResults.Clear();
            foreach (BaseRaycaster r in Enumerable.Reverse(FindObjectsOfType<BaseRaycaster>()))
                r.Raycast(eventData, raycastResults);
        }
    }

    public enum EventTriggerType { PointerDown = 2, PointerUp = 3, PointerClick = 4 }

    /// <summary>Calls the callbacks of its entries for the pointer events it receives (the host wires them).</summary>
    public class EventTrigger : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler
    {
        [Serializable]
        public class TriggerEvent : UnityEvent<BaseEventData> { }

        [Serializable]
        public class Entry
        {
            public EventTriggerType eventID = EventTriggerType.PointerClick;
            public TriggerEvent callback = new TriggerEvent();
        }

        [SerializeField] private List<Entry> m_Delegates;

        public List<Entry> triggers
        {
            get => m_Delegates ??= new List<Entry>();
            set => m_Delegates = value;
        }

        private void execute(EventTriggerType id, BaseEventData eventData)
        {
            foreach (Entry e in triggers.ToList())
                if (e.eventID == id) e.callback?.Invoke(eventData);
        }

        public virtual void OnPointerClick(PointerEventData eventData) => execute(EventTriggerType.PointerClick, eventData);
        public virtual void OnPointerDown(PointerEventData eventData) => execute(EventTriggerType.PointerDown, eventData);
        public virtual void OnPointerUp(PointerEventData eventData) => execute(EventTriggerType.PointerUp, eventData);
    }
}

/*
 * Receives objects released over it and passes each one to two listeners: the Inspector-wired
 * OnDrop UnityEvent first, then the code-side onDrop event.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace Selbenix.Framework
{
    [Serializable]
    public class DraggableEvent : UnityEvent<Draggable> { }

    public class DropArea : MonoBehaviour
    {

        public DraggableEvent OnDrop = new DraggableEvent();

        public event Action<Draggable> onDrop;

        public void Drop(Draggable draggable)
        {
            OnDrop.Invoke(draggable);
            if (onDrop != null)
            {
                onDrop(draggable);
            }
        }
    }

}

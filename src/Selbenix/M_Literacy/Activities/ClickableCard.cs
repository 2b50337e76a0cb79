/*
 * A card the child taps, optionally holding a word: each tap goes out through onClick.
 */
using System;
using UnityEngine.EventSystems;

namespace Selbenix.M_Literacy.Activities
{
    public class ClickableCard : LiteracyCard, IPointerClickHandler
    {
        public Word word { get; private set; }

        public event Action<ClickableCard> onClick;

        public virtual void init(Word _word)
        {
            word = _word;
        }

        public virtual void OnPointerClick(PointerEventData _eventData)
        {
            onClick?.Invoke(this);
        }
    }
}

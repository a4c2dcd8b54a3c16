// Stand-in for Unity's UnityEngine.EventSystems: pointer event data, handler interfaces, EventTrigger.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

    public class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() => isActiveAndEnabled;
    }

    public class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; set; }
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public int clickCount { get; set; }
    }

    public enum EventTriggerType
    {
        PointerEnter, PointerExit, PointerDown, PointerUp, PointerClick, Drag, Drop, Scroll, UpdateSelected,
        Select, Deselect, Move, InitializePotentialDrag, BeginDrag, EndDrag, Submit, Cancel
    }

    /// <summary>
    /// Unlike Unity's EventTrigger, only these six handlers exist here, so entries for enter, exit,
    /// drop, scroll, select, submit and the other types are never invoked.
    /// </summary>
    public class EventTrigger : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler,
        IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        [Serializable] public class TriggerEvent : UnityEvent<BaseEventData> { }

        [Serializable]
        public class Entry
        {
            public EventTriggerType eventID = EventTriggerType.PointerClick;
            public TriggerEvent callback = new TriggerEvent();
        }

        [SerializeField] List<Entry> m_Delegates;
        public List<Entry> triggers { get => m_Delegates ?? (m_Delegates = new List<Entry>()); set => m_Delegates = value; }

        void Execute(EventTriggerType id, BaseEventData e)
        {
            foreach (Entry entry in triggers.ToArray())
                if (entry.eventID == id) entry.callback?.Invoke(e);
        }
        public virtual void OnPointerDown(PointerEventData e) => Execute(EventTriggerType.PointerDown, e);
        public virtual void OnPointerUp(PointerEventData e) => Execute(EventTriggerType.PointerUp, e);
        public virtual void OnPointerClick(PointerEventData e) => Execute(EventTriggerType.PointerClick, e);
        public virtual void OnBeginDrag(PointerEventData e) => Execute(EventTriggerType.BeginDrag, e);
        public virtual void OnDrag(PointerEventData e) => Execute(EventTriggerType.Drag, e);
        public virtual void OnEndDrag(PointerEventData e) => Execute(EventTriggerType.EndDrag, e);
    }
}

// Stand-in for Unity's UnityEngine.EventSystems (EventSystem, EventTrigger, pointer events and handlers) (Unity can't run here).
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }

    public class BaseEventData { }
    public class PointerEventData : BaseEventData { }

    public enum EventTriggerType { PointerEnter, PointerExit, PointerDown, PointerUp, PointerClick }

    public class EventTrigger : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler
    {
        [Serializable] public class TriggerEvent : UnityEvent<BaseEventData> { }
        [Serializable]
        public class Entry
        {
            public EventTriggerType eventID = EventTriggerType.PointerClick;
            public TriggerEvent callback = new TriggerEvent();
        }

        [SerializeField] List<Entry> m_Delegates = new List<Entry>();
        public List<Entry> triggers { get => m_Delegates ??= new List<Entry>(); set => m_Delegates = value; }

        void Execute(EventTriggerType id, BaseEventData data)
        {
            foreach (var e in triggers.ToArray())
                if (e.eventID == id) e.callback?.Invoke(data);
        }
        public void OnPointerEnter(PointerEventData d) => Execute(EventTriggerType.PointerEnter, d);
        public void OnPointerExit(PointerEventData d) => Execute(EventTriggerType.PointerExit, d);
        public void OnPointerDown(PointerEventData d) => Execute(EventTriggerType.PointerDown, d);
        public void OnPointerUp(PointerEventData d) => Execute(EventTriggerType.PointerUp, d);
        public void OnPointerClick(PointerEventData d) => Execute(EventTriggerType.PointerClick, d);
    }

    public class EventSystem : MonoBehaviour
    {
        static EventSystem s_Current;
        // The most recently enabled live EventSystem, as in Unity.
        public static EventSystem current { get => s_Current != null ? s_Current : null; set => s_Current = value; }
        public GameObject currentSelectedGameObject { get; private set; }

        void OnEnable() => current = this;
        /// <summary>
        /// Disabling the current system leaves current null in this stub even while another
        /// EventSystem is enabled; Unity then falls back to one of the others.
        /// </summary>
        void OnDisable() { if (s_Current == this) s_Current = null; }

        /// <summary>
        /// Only records the object here; Unity also sends deselect and select events to the old and
        /// new selection.
        /// </summary>
        public void SetSelectedGameObject(GameObject selected) => currentSelectedGameObject = selected;

        // True when the mouse is over a UI graphic that takes raycasts.
        public bool IsPointerOverGameObject() => UIRaycaster.Raycast(Input.mousePosition) != null;
    }
}

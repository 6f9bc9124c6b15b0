// Stand-in for UnityEngine.EventSystems.EventTrigger (engine UI events): runs the callbacks of its
// entries whose event type the event system delivers to its object.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Only these eight event types are handled, unlike Unity's EventTrigger, which also handles
    /// drag, drop, scroll, move, cancel and update-selected events, so entries for those never run
    /// here.
    /// </summary>
    public class EventTrigger : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler,
        IPointerEnterHandler, IPointerExitHandler, ISelectHandler, IDeselectHandler, ISubmitHandler
    {
        [Serializable]
        public class TriggerEvent : UnityEvent<BaseEventData>
        {
        }

        [Serializable]
        public class Entry
        {
            public EventTriggerType eventID = EventTriggerType.PointerClick;
            public TriggerEvent callback = new TriggerEvent();
        }

        [SerializeField] private List<Entry> delegates = new List<Entry>();

        public List<Entry> triggers
        {
            get => delegates;
            set => delegates = value;
        }

        private void Execute(EventTriggerType id, BaseEventData eventData)
        {
            foreach (Entry entry in delegates.ToArray())
            {
                if (entry.eventID == id)
                    entry.callback.Invoke(eventData);
            }
        }

        public void OnPointerDown(PointerEventData eventData) => Execute(EventTriggerType.PointerDown, eventData);
        public void OnPointerUp(PointerEventData eventData) => Execute(EventTriggerType.PointerUp, eventData);
        public void OnPointerClick(PointerEventData eventData) => Execute(EventTriggerType.PointerClick, eventData);
        public void OnPointerEnter(PointerEventData eventData) => Execute(EventTriggerType.PointerEnter, eventData);
        public void OnPointerExit(PointerEventData eventData) => Execute(EventTriggerType.PointerExit, eventData);
        public void OnSelect(BaseEventData eventData) => Execute(EventTriggerType.Select, eventData);
        public void OnDeselect(BaseEventData eventData) => Execute(EventTriggerType.Deselect, eventData);
        public void OnSubmit(BaseEventData eventData) => Execute(EventTriggerType.Submit, eventData);
    }
}

// Stand-in for UnityEngine.EventSystems.EventSystem (engine UI events): holds the selected object,
// tells handlers when selection changes, and delivers a click the way a real pointer would.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        private static EventSystem _current;

        private GameObject _currentSelectedGameObject;

        /// <summary>The active event system; one is created (kept across scenes) if none exists.</summary>
        public static EventSystem current
        {
            get
            {
                if (!_current)
                {
                    GameObject gameObject = new GameObject("EventSystem");
                    DontDestroyOnLoad(gameObject);
                    _current = gameObject.AddComponent<EventSystem>();
                }

                return _current;
            }
            set => _current = value;
        }

        public GameObject currentSelectedGameObject => _currentSelectedGameObject ? _currentSelectedGameObject : null;

        private void OnEnable()
        {
            if (!_current)
                _current = this;
        }

        public void SetSelectedGameObject(GameObject selected)
        {
            GameObject previous = currentSelectedGameObject;
            if (previous == selected)
                return;

            _currentSelectedGameObject = selected;
            BaseEventData eventData = new BaseEventData(this);
            if (previous)
                Send<IDeselectHandler>(previous, h => h.OnDeselect(eventData));
            if (selected)
                Send<ISelectHandler>(selected, h => h.OnSelect(eventData));
        }

        /// <summary>
        /// A full click on the target as a pointer makes it: pressing an interactable UI element
        /// selects it, then pointer down, pointer up and click are delivered to the target's
        /// enabled components that handle them.
        /// </summary>
        public void Click(GameObject target)
        {
            if (!target || !target.activeInHierarchy)
                return;

            UI.SelectableBase selectable = target.GetComponent<UI.SelectableBase>();
            if (selectable && selectable.enabled && selectable.IsInteractable())
                SetSelectedGameObject(target);

            PointerEventData eventData = new PointerEventData(this);
            Send<IPointerDownHandler>(target, h => h.OnPointerDown(eventData));
            Send<IPointerUpHandler>(target, h => h.OnPointerUp(eventData));
            Send<IPointerClickHandler>(target, h => h.OnPointerClick(eventData));
        }

        private static void Send<T>(GameObject target, System.Action<T> call) where T : class, IEventSystemHandler
        {
            if (!target || !target.activeInHierarchy)
                return;

            List<T> handlers = new List<T>(target.GetComponents<T>());
            foreach (T handler in handlers)
            {
                if (handler is Behaviour behaviour && !behaviour.enabled)
                    continue;
                // As the engine's event system, an exception of a handler is logged and the others still run.
                try
                {
                    call(handler);
                }
                catch (System.Exception e)
                {
                    Debug.LogException(e is System.Reflection.TargetInvocationException && e.InnerException != null ? e.InnerException : e);
                }
            }
        }
    }
}

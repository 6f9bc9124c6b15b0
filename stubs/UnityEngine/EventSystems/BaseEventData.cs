// Stand-in for UnityEngine.EventSystems (engine UI events): the data passed to event handlers.
namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
        private readonly EventSystem _eventSystem;

        public BaseEventData(EventSystem eventSystem)
        {
            _eventSystem = eventSystem;
        }

        public GameObject selectedObject => _eventSystem ? _eventSystem.currentSelectedGameObject : null;
    }
}

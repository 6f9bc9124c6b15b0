// Stand-in for UnityEngine.EventSystems.EventTriggerType (engine UI events).
namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Lacks several of Unity's members, such as Drag.
    /// </summary>
    public enum EventTriggerType
    {
        PointerEnter = 0,
        PointerExit = 1,
        PointerDown = 2,
        PointerUp = 3,
        PointerClick = 4,
        Select = 9,
        Deselect = 10,
        Submit = 15
    }
}

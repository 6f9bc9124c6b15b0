// Stand-in for Unity.VisualScripting: only the AddComponent<T>() extension on components that the code calls.
using UnityEngine;

namespace Unity.VisualScripting
{
    public static class ComponentHolderProtocol
    {
        public static T AddComponent<T>(this Object uo) where T : Component
        {
            GameObject go = uo as GameObject ?? ((Component)uo).gameObject;
            return go.AddComponent<T>();
        }
    }
}

// Stand-in for UnityEngine.ScriptableObject (engine): data objects; CreateInstance calls Awake and OnEnable.
using System;
using System.Reflection;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }

        public static ScriptableObject CreateInstance(Type type)
        {
            ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.name = "";
            foreach (string m in new[] { "Awake", "OnEnable" })
            {
                // A private Awake or OnEnable declared in a base class is not found here, though
                // Unity calls it.
                MethodInfo mi = type.GetMethod(m, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                if (mi != null) mi.Invoke(so, null);
            }
            return so;
        }
    }
}

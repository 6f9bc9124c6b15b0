// Stand-in for Produktivkeller.SimpleTools (outside library): finds the live assets of a type, and
// one by its id, among the ScriptableObjectWithId objects that exist (created or loaded).
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Produktivkeller.SimpleTools.Scriptable_Objects
{
    public static class ScriptableObjectProvider
    {
        private static readonly List<ScriptableObject> Known = new List<ScriptableObject>();

        internal static void Add(ScriptableObject asset)
        {
            Known.Add(asset);
        }

        public static List<T> GetAll<T>()
        {
            Known.RemoveAll(a => a == null);
            return Known.OfType<T>().ToList();
        }

        public static T GetById<T>(string id) where T : ScriptableObjectWithId
        {
            return GetAll<T>().FirstOrDefault(a => a.id == id);
        }
    }
}

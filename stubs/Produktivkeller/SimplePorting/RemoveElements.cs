// Stand-in for Produktivkeller.SimplePorting (outside toolkit): destroys objects by hierarchy path.
using System.Linq;
using Produktivkeller.SimpleLocalization.Unity.Extensions;
using UnityEngine;

namespace Produktivkeller.SimplePorting.Remove_Elements
{
    public static class RemoveElements
    {
        /// <summary>
        /// The path is "Root/Child/Object"; nothing happens when no active object is there.
        /// </summary>
        public static void DestroyAtPath(string path)
        {
            var target = Object.FindObjectsOfType<Transform>().FirstOrDefault(t => t.gameObject.BuildFullName() == path);
            if (target) Object.Destroy(target.gameObject);
        }
    }
}

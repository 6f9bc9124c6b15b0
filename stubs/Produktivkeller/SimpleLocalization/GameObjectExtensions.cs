// Stand-in for Produktivkeller.SimpleLocalization (outside toolkit): the hierarchy path of a GameObject.
using UnityEngine;

namespace Produktivkeller.SimpleLocalization.Unity.Extensions
{
    public static class GameObjectExtensions
    {
        /// <summary>
        /// "Root/Child/GameObject".
        /// </summary>
        public static string BuildFullName(this GameObject gameObject)
        {
            var parent = gameObject.transform.parent;
            return parent ? parent.gameObject.BuildFullName() + "/" + gameObject.name : gameObject.name;
        }
    }
}

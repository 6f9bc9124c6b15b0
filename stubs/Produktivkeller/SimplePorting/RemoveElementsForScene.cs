// Stand-in for Produktivkeller.SimplePorting (outside toolkit): removes the scene's elements that a console
// platform does not use, at start; on a desktop nothing is removed.
using UnityEngine;

namespace Produktivkeller.SimplePorting.Remove_Elements
{
    public abstract class RemoveElementsForScene : MonoBehaviour
    {
        private void Start()
        {
            if (Application.isConsolePlatform) Remove();
        }

        public abstract void Remove();
    }
}

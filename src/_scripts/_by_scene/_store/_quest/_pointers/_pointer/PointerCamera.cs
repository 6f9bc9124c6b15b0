using UnityEngine;

namespace _scripts._by_scene._store._quest._pointers._pointer
{
    public class PointerCamera : MonoBehaviour
    {
        // this is just a tag to find the right camera behind the player
    }
}

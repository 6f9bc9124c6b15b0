// Stand-in for Produktivkeller.SimpleTools (outside library): marks the camera that rays are shot from.
using UnityEngine;

namespace Produktivkeller.SimpleTools.Raycaster
{
    public class RaycasterCamera : MonoBehaviour
    {
        public Camera Camera
        {
            get { return GetComponent<Camera>(); }
        }
    }
}

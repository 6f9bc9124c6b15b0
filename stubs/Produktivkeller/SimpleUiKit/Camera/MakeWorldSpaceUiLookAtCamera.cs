// Stand-in for Produktivkeller.SimpleUiKit (outside toolkit): turns a world-space UI object to face the main camera.
using UnityEngine;

namespace Produktivkeller.SimpleUiKit.Core.World_Space_Pop_Up
{
    public class MakeWorldSpaceUiLookAtCamera : MonoBehaviour
    {
        private void LateUpdate()
        {
            var mainCamera = UnityEngine.Camera.main;
            if (!mainCamera) return;
            transform.rotation = Quaternion.LookRotation(transform.position - mainCamera.transform.position);
        }
    }
}

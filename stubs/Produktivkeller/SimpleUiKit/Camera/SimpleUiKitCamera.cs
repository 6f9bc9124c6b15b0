// Stand-in for Produktivkeller.SimpleUiKit (outside toolkit): marks the camera that the UI works with.
using UnityEngine;

namespace Produktivkeller.SimpleUiKit.Core.Camera
{
    public class SimpleUiKitCamera : MonoBehaviour
    {
    }
}

// Stand-in for the Anzu SDK (in-game ad service): the SDK's scene object, reachable as Instance
// while it exists.
namespace anzu
{
    public class AnzuUnity : UnityEngine.MonoBehaviour
    {
        public static AnzuUnity Instance { get; private set; }

        private void Awake()
        {
            Instance = this;
        }

        private void OnDestroy()
        {
            if (Instance == this)
                Instance = null;
        }
    }
}

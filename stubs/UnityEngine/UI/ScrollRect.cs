// Stand-in for UnityEngine.UI.ScrollRect (engine UI): holds the normalized scroll positions;
// nothing is laid out or drawn.
namespace UnityEngine.UI
{
    public class ScrollRect : MonoBehaviour
    {
        private float _horizontalNormalizedPosition;
        private float _verticalNormalizedPosition = 1f;

        public float horizontalNormalizedPosition
        {
            get => _horizontalNormalizedPosition;
            set => _horizontalNormalizedPosition = Mathf.Clamp01(value);
        }

        public float verticalNormalizedPosition
        {
            get => _verticalNormalizedPosition;
            set => _verticalNormalizedPosition = Mathf.Clamp01(value);
        }
    }
}

// Stand-in for UnityEngine.UI.LayoutElement (engine UI): holds its layout settings.
namespace UnityEngine.UI
{
    public class LayoutElement : MonoBehaviour
    {
        [SerializeField] private bool m_IgnoreLayout;

        public bool ignoreLayout
        {
            get => m_IgnoreLayout;
            set => m_IgnoreLayout = value;
        }
    }
}

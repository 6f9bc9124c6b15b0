// Stand-in for UnityEngine.UI.Graphic (engine UI): the base of drawn UI elements; nothing is drawn,
// the colour is held.
namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour
    {
        [SerializeField] private Color m_Color = Color.white;

        public virtual Color color
        {
            get => m_Color;
            set => m_Color = value;
        }
    }
}

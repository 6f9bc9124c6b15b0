// Stand-in for UnityEngine.Animations.Rigging: constraints only hold their weight; no pose is solved.
namespace UnityEngine.Animations.Rigging
{
    public class TwoBoneIKConstraint : MonoBehaviour
    {
        [SerializeField] private float m_Weight = 1f;
        public float weight { get { return m_Weight; } set { m_Weight = Mathf.Clamp01(value); } }
    }

    public class MultiAimConstraint : MonoBehaviour
    {
        [SerializeField] private float m_Weight = 1f;
        public float weight { get { return m_Weight; } set { m_Weight = Mathf.Clamp01(value); } }
    }

}

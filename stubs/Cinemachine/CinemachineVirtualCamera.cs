// Stand-in for Cinemachine 2.x (camera rig asset): a virtual camera that holds its lens settings;
// no camera is driven or rendered.
namespace Cinemachine
{
    public class CinemachineVirtualCamera : UnityEngine.MonoBehaviour
    {
        public LensSettings m_Lens = new LensSettings { FieldOfView = 60f };
    }
}

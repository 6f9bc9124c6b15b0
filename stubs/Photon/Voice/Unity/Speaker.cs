// Stand-in for Photon Voice (outside library): plays a remote player's voice; nothing is played here.
using UnityEngine;

namespace Photon.Voice.Unity
{
    public class Speaker : MonoBehaviour
    {
    }
}

// Stand-in for Photon Voice (outside library): the microphone recorder. Nothing is recorded or sent;
// the state the code sets is kept.
using UnityEngine;

namespace Photon.Voice.Unity
{
    public class Recorder : MonoBehaviour
    {
        public bool RecordingEnabled { get; set; }
        public bool DebugEchoMode { get; set; }
        public bool IsCurrentlyTransmitting => false;
    }
}

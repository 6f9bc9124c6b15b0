using UnityEngine;

namespace JaldaLor.ShopSimulatorModding.Background_Music
{
    public class MusicClips : ScriptableObject
    {
    }
}

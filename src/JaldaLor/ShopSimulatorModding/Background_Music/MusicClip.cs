using System;

namespace JaldaLor.ShopSimulatorModding.Background_Music
{
    [Serializable]
    public class MusicClip
    {
    }
}

using System;

namespace JaldaLor.ShopSimulatorModding.Proximity_Voice_Chat
{
    [Serializable]
    public class SoundOcclusion
    {
    }
}

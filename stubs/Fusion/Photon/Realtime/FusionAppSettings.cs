// Stand-in for Photon Fusion's realtime settings (outside library): app settings with the fixed region.
namespace Fusion.Photon.Realtime
{
    public class FusionAppSettings
    {
        public string FixedRegion = "";

        public FusionAppSettings GetCopy() => (FusionAppSettings)MemberwiseClone();
    }
}

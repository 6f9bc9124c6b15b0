// Stand-in for Photon Fusion's realtime settings (outside library): the global app settings and the
// region a session is made in (there is no cloud: the region only labels and filters sessions).
namespace Fusion.Photon.Realtime
{
    public class PhotonAppSettings
    {
        public static PhotonAppSettings Global { get; } = new PhotonAppSettings();

        public FusionAppSettings AppSettings { get; } = new FusionAppSettings();
    }
}

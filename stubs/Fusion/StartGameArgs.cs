// Stand-in for Photon Fusion (outside library): what NetworkRunner.StartGame is given.
using System.Collections.Generic;
using Fusion.Photon.Realtime;

namespace Fusion
{
    /// <summary>
    /// Holds a subset of Fusion's StartGameArgs fields; the nullable ones stay null unless set.
    /// </summary>
    public class StartGameArgs
    {
        public GameMode GameMode;
        public string SessionName;
        public int? PlayerCount;
        public bool? IsVisible;
        public bool? IsOpen;
        public Dictionary<string, SessionProperty> SessionProperties;
        public INetworkSceneManager SceneManager;
        public FusionAppSettings CustomPhotonAppSettings;
    }
}

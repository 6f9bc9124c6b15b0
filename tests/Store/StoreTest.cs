using System.Collections.Generic;
using System.Linq;
using _modules._simple_fusion._scripts._core;
using _scripts._save_system;
using Produktivkeller.SimpleUiKit.Core.Loading_Screen;
using UnityEngine;
using Zenject;

namespace Tests.Store
{
    /// <summary>
    /// A new single-player shop in save slot 1, entered as the shop configuration's Continue does: the
    /// configuration saved, the single-player session started, the store loaded through the loading screen.
    /// </summary>
    public abstract class StoreTest : GameTest
    {
        protected const string ShopName = "Corner Shop";

        protected void EnterStore(bool selectCharacter = true)
        {
            StartAt("Photon Fusion", "Shop Configuration");
            var persistence = ProjectContext.Instance.Container.Resolve<Persistence>();
            persistence.Load(0);
            persistence.SetInitialShopConfiguration(ShopName, "clubs", Color.blue);
            persistence.Save();
            SceneContext fusion = Object.FindObjectsOfType<SceneContext>().First(c => c.ContractNames.Contains("Photon Fusion"));
            fusion.Container.Resolve<Launcher>().StartSinglePlayer();
            LoadingScreen.Instance.FadeInAndUnloadAndLoad(new List<string> { "Shop Configuration" }, new List<string> { "Store" });
            Type("wait 5");
            if (selectCharacter) Type("click Confirm");
        }
    }
}

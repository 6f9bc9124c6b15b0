using System.Collections.Generic;
using System.Linq;
using _modules._simple_fusion._scripts._core;
using _scripts._by_scene._store._cash_register;
using _scripts._by_scene._store._delivery._article_box;
using _scripts._save_system;
using Produktivkeller.SimpleUiKit.Core.Loading_Screen;
using UnityEngine;
using Zenject;

namespace Tests.Store
{
    /// <summary>
    /// A new single-player shop in save slot 1, entered as the shop configuration's Continue does: the
    /// configuration saved, the single-player session started, the store loaded through the loading screen.
    /// The steps of a day that several jobs share are typed here as a user plays them.
    /// </summary>
    public abstract class StoreTest : GameTest
    {
        protected const string ShopName = "Corner Shop";

        protected void EnterStore(bool selectCharacter = true)
        {
            // The engine's random numbers start from the same seed in each test, as in a fresh run.
            Random.InitState(0);
            StartAt("Photon Fusion", "Shop Configuration");
            var persistence = ProjectContext.Instance.Container.Resolve<Persistence>();
            persistence.Load(0);
            persistence.SetInitialShopConfiguration(ShopName, "clubs", Color.blue);
            persistence.Save();
            SceneContext fusion = Object.FindObjectsOfType<SceneContext>().First(c => c.ContractNames.Contains("Photon Fusion"));
            fusion.Container.Resolve<Launcher>().StartSinglePlayer();
            LoadingScreen.Instance.FadeInAndUnloadAndLoad(new List<string> { "Shop Configuration" }, new List<string> { "Store" });
            Type("wait 5");
            if (!selectCharacter) return;
            Type("click Confirm", "wait 3");
            CloseTutorial();
        }

        /// <summary>A tutorial that comes up is read and paged through until it closes.</summary>
        protected void CloseTutorial()
        {
            for (int i = 0; i < 5 && Shown().Contains(" Description: "); i++) Type("press Tab");
        }

        /// <summary>At the desk: one box of apples bought, then up from the desk.</summary>
        protected void BuyABoxOfApples()
        {
            Type("look Desk Marker", "press InteractWithComputerPrimary", "wait 1", "click Shop App",
                "click Apple", "click Buy");
            for (int i = 0; i < 20 && Object.FindObjectOfType<ArticleBoxInStore>() == null; i++) Type("wait 1");
            Type("press WorkExit", "wait 1");
        }

        /// <summary>The delivered box carried to the shelf, opened, that many apples put in, the box thrown away.</summary>
        protected void StockApples(int count)
        {
            Type("look Box Spawn Marker", "press InteractWithComputerPrimary", "press Interact", "look Shelf Compartment(Clone)");
            for (int i = 0; i < count; i++) Type("press Use");
            Type("press Throw", "wait 1");
        }

        protected void SetPrice(string price)
        {
            Type("look Price Label", "press InteractWithComputerPrimary", "wait 1", "type Price Input Field " + price,
                "click Confirm Price", "wait 1");
        }

        protected void TurnEntrySign() => Type("look Entry Sign Marker", "press InteractWithComputerPrimary");

        protected static CashRegisterInStore Register() => Object.FindObjectOfType<CashRegisterInStore>();

        /// <summary>Waits (up to that many seconds) until a customer stands at the register to be served.</summary>
        protected void WaitForACustomerAtTheRegister(int seconds = 120)
        {
            for (int i = 0; i < seconds && Register().RegisterState != RegisterState.Scan; i++) Type("wait 1");
        }

        /// <summary>Sits at the register, closes its tutorial, scans every article the customer laid down.</summary>
        protected void SitDownAndScan()
        {
            Type("look Register", "press InteractWithComputerPrimary", "wait 2");
            CloseTutorial();
            for (int i = 0; i < 10 && Register().RegisterState == RegisterState.Scan; i++)
                Type("look Article(Clone)", "press A_InteractPrimary", "wait 1");
        }
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using _modules._simple_fusion._scripts._core;
using _scripts._by_scene._store._cash_register;
using _scripts._by_scene._store._tutorial;
using _scripts._save_system;
using Produktivkeller.SimpleUiKit.Core.Loading_Screen;
using UnityEngine;
using Zenject;

namespace Tests.Store2
{
    /// <summary>
    /// A single-player shop entered from its save (as the store test does), the save set up first as a
    /// game played until then would have left it (day, time, money..., the welcome tutorial seen). Then
    /// the office's desk is used.
    /// </summary>
    public abstract class OfficeTest : Tests.Store.StoreTest
    {
        protected void EnterSavedStore(Action<Persistence> played)
        {
            StartAt("Photon Fusion", "Shop Configuration");
            var persistence = ProjectContext.Instance.Container.Resolve<Persistence>();
            persistence.Load(0);
            persistence.SetInitialShopConfiguration(ShopName, "clubs", Color.blue);
            played(persistence);
            TutorialTracker.MarkAsSeen(TutorialId.Welcome);
            persistence.Save();
            SceneContext fusion = UnityEngine.Object.FindObjectsOfType<SceneContext>().First(c => c.ContractNames.Contains("Photon Fusion"));
            fusion.Container.Resolve<Launcher>().StartSinglePlayer();
            LoadingScreen.Instance.FadeInAndUnloadAndLoad(new List<string> { "Shop Configuration" }, new List<string> { "Store" });
            Type("wait 5", "click Confirm");
        }

        /// <summary>Sits down at the desk (in the office), where the computer's applications are used.</summary>
        protected void SitAtDesk()
        {
            Type("look Desk(Clone)", "press InteractWithComputerPrimary", "wait 1");
        }

        /// <summary>Stands up from the desk (the key differs while an application is open).</summary>
        protected void StandUp()
        {
            Type("press WorkExit", "press WorkExitForShortcutPC", "wait 1");
        }

        /// <summary>The money that the HUD shows, in cents (once the HUD shows again after a dialog).</summary>
        protected int MoneyShown()
        {
            for (int i = 0; i < 50 && !Shown().Contains("Money Text: "); i++) Type("wait 0.1");
            string line = Shown().Split('\n').First(l => l.StartsWith("Money Text: "));
            return (int)Math.Round(decimal.Parse(line.Substring(12).TrimEnd('$', ' '), System.Globalization.CultureInfo.InvariantCulture) * 100);
        }

        /// <summary>At the desk, the first worker is hired as cashier (once the shop's register is placed).</summary>
        protected void Hire()
        {
            // The shop's first register is placed by an asynchronous task that waits on real time.
            for (int i = 0; i < 100 && !CashRegisterInStore.All.Any(register => register); i++)
            {
                Thread.Sleep(20);
                Type("wait 0.1");
            }

            SitAtDesk();
            Type("click Workers App");
            WaitFor(() => Shown().Contains("Worker Item Name: "));
            Type("press SelectNext", "click Hire As Cashier", "wait 1");
        }

        protected void OpenShop()
        {
            Type("look Entry Sign Marker", "press InteractWithComputerPrimary");
        }
    }
}

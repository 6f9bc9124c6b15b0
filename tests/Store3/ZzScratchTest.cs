using System.IO;
using System.Linq;
using _scripts._by_scene._store._furniture;
using _modules._simple_fusion._scripts._player;
using Tests.Store;
using UnityEngine;
using Xunit;

namespace Tests.Store3
{
    public class ZzScratchTest : StoreTest
    {
        private string S() => " previews " + Object.FindObjectsOfType<FurnitureEditingPreview>().Length + " targetRef " +
            string.Join(",", Object.FindObjectsOfType<FurnitureEditingActivity>().Select(a => a.transform.parent.name + ":" + a.GetComponent<MultiplayerInteractionTarget>().PlayerRef)) + "\n";

        [Fact]
        public void Scratch()
        {
            EnterStore();
            Type("look Desk Marker", "press InteractWithComputerPrimary", "wait 1", "click Shop App",
                "click realistic-supermarket.shop-category.furniture.name", "click realistic-supermarket.shop-item.plant.name", "click Buy",
                "wait 2", "press WorkExit", "wait 1");
            Type("look Box Spawn Marker", "press InteractWithComputerPrimary", "press Toggle_Cash_Register", "look Floor Spot A",
                "press Start_Building_Mode_Confirm", "wait 1");
            string s = "placed" + S();
            foreach (var t in Object.FindObjectsOfType<Transform>(true).Where(t => t.name == "Furniture Editing"))
            {
                string path = t.name; for (var p = t.parent; p != null; p = p.parent) path = p.name + "/" + path;
                s += path + " active " + t.gameObject.activeInHierarchy + " groups " + string.Join(",", t.GetComponentsInParent<CanvasGroup>().Select(g => g.name + "=" + g.alpha)) + "\n";
            }
            Type("look Decoration(Clone)/Furniture Editing", "hold UiInteract 1.5");
            s += "held" + S();
            Type("look Floor Spot B", "press UiConfirm", "wait 1");
            s += "confirmed" + S();
            Type("look Decoration(Clone)/Furniture Editing", "hold UiInteract 1.5");
            s += "held" + S();
            Type("look Floor Spot A", "press UiCancel", "wait 1");
            s += "cancelled" + S();
            Type("look Decoration(Clone)/Furniture Editing", "hold UiInteract 1.5");
            s += "held" + S();
            File.WriteAllText("/tmp/p4-scratch/shown.txt", s + string.Join("\n", Output));
        }
    }
}

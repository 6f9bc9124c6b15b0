using System.IO;
using System.Linq;
using _scripts._by_scene._store._delivery._furniture_box;
using _modules._simple_fusion._scripts._player;
using Tests.Store;
using UnityEngine;
using Xunit;

namespace Tests.Store3
{
    public class ZzScratchTest : StoreTest
    {
        [Fact]
        public void Scratch()
        {
            EnterStore();
            Type("look Desk Marker", "press InteractWithComputerPrimary", "wait 1", "click Shop App",
                "click realistic-supermarket.shop-category.furniture.name", "click realistic-supermarket.shop-item.plant.name", "click Buy",
                "wait 2", "press WorkExit", "wait 1");
            Type("look Box Spawn Marker", "press InteractWithComputerPrimary", "press Toggle_Cash_Register", "look Floor Spot A",
                "press Start_Building_Mode_Confirm", "wait 1");
            Type("look Decoration(Clone)/Furniture Editing", "hold UiInteract 1.5", "press FurnitureSeize", "wait 1", "look Trash Bin Marker");
            var box = Object.FindObjectOfType<FurnitureBoxInStore>();
            var cam = Camera.main.transform;
            string s = "box at " + box.transform.position + " ref " + box.GetComponent<MultiplayerInteractionTarget>().PlayerRef + " local " + box.GetComponent<FurnitureBoxCarryActivity>().IsLocalPlayer() + " open " + box.IsOpen + "\n";
            s += "cam " + cam.position + " fwd " + cam.forward + "\n";
            foreach (var h in Physics.RaycastAll(cam.position, cam.forward, 10f))
                s += h.collider.name + " layer " + LayerMask.LayerToName(h.collider.gameObject.layer) + " at " + h.point + " " + h.distance + "\n";
            File.WriteAllText("/tmp/p4-scratch/shown.txt", s + string.Join("\n", Output));
        }
    }
}

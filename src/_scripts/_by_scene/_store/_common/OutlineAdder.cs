/*
 * Adds Outline components, configured but disabled, to interactable objects and hands most of them
 * to the component that will switch them. Generic outlines are white and 10 wide; the card reader
 * gets a green one, and bills get a thinner green one drawn only on visible parts.
 */
using _modules._simple_fusion._scripts._player;
using _scripts._by_scene._store._cash_register;
using JaldaLor.ShopSimulatorModding.Cash_Register.Card_Reader;
using Unity.VisualScripting;
using UnityEngine;

namespace _scripts._by_scene._store._common;

public static class OutlineAdder
{
    public static Outline AddOutline(GameObject gameObject, Outline.Mode mode = Outline.Mode.OutlineAll)
    {
        var outline = gameObject.AddComponent<Outline>();

        outline.OutlineWidth = 10;
        outline.OutlineColor = Color.white;
        // Starts disabled, so nothing is highlighted until something enables it.
        outline.enabled = false;
        outline.OutlineMode = mode;

        return outline;
    }

    /// <summary>
    /// A call with only the GameObject binds here, not to the overload below, because C# prefers
    /// the candidate that needs no defaulted parameter.
    /// </summary>
    public static void AddOutlineForMultiplayerInteractionTarget(GameObject gameObject)
    {
        var outline = AddOutline(gameObject);

        // The outline sits on the given object, while the interaction target can be on any child,
        // including an inactive one.
        gameObject.GetComponentInChildren<MultiplayerInteractionTarget>(true).SetOutline(outline);
    }

    public static void AddOutlineForMultiplayerInteractionTarget(GameObject gameObject, Outline.Mode mode = Outline.Mode.OutlineAll)
    {
        var outline = AddOutline(gameObject, mode);

        gameObject.GetComponentInChildren<MultiplayerInteractionTarget>(true).SetOutline(outline);
    }

    public static void AddOutlineForMultiplayerInteractionTarget<T>(GameObject gameObject, Outline.Mode mode = Outline.Mode.OutlineAll)
        where T : MonoBehaviour
    {
        var outline = AddOutline(gameObject, mode);

        // Takes the first T under the object, including inactive ones, and uses the interaction
        // target on that same child.
        gameObject.GetComponentInChildren<T>(true).GetComponent<MultiplayerInteractionTarget>().SetOutline(outline);
    }

    public static void AddOutlineForCardReader(CardReaderVisual cardReaderVisual)
    {
        var outline = cardReaderVisual.AddComponent<Outline>();

        outline.OutlineWidth = 10;
        outline.OutlineColor = Color.green;
        outline.enabled = false;

        // Walks up to the owning cash register and then down to its first CardReader, which
        // receives the outline.
        cardReaderVisual.GetComponentInParent<CashRegisterInStore>().GetComponentInChildren<CardReader>().SetOutline(outline);
    }

    public static void AddOutlineForBills(GameObject billOutline)
    {
        var outline = billOutline.AddComponent<Outline>();

        outline.OutlineWidth = 4;
        outline.OutlineColor = Color.green;
        // This outline is only added and stays disabled; this method passes it to no other
        // component.
        outline.OutlineMode = Outline.Mode.OutlineVisible;
        outline.enabled = false;
    }
}

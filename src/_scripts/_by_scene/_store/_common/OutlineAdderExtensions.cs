using UnityEngine;

namespace _scripts._by_scene._store._common;

/// <summary>
/// OutlineAdder's outline for an interaction target, called on the GameObject itself.
/// </summary>
public static class OutlineAdderExtensions
{
    public static void AddOutlineForMultiplayerInteractionTarget(this GameObject gameObject)
    {
        OutlineAdder.AddOutlineForMultiplayerInteractionTarget(gameObject);
    }

    public static void AddOutlineForMultiplayerInteractionTarget(this GameObject gameObject, Outline.Mode mode)
    {
        OutlineAdder.AddOutlineForMultiplayerInteractionTarget(gameObject, mode);
    }
}

/*
 * Puts a player object and all of its descendants on the self layer or the other layer. The choice
 * depends on whether the local peer has input authority.
 */
using UnityEngine;

namespace _modules._simple_fusion._scripts._player
{
    public abstract class DoNotShowForSelf
    {
        public static void UpdateLayers(GameObject gameObject, bool hasInputAuthority)
        {
            var realLayer = LayerMask.NameToLayer(hasInputAuthority ? "Player - Self" : "Player - Other");
            ApplyLayer(gameObject.transform, realLayer);
        }

        private static void ApplyLayer(Transform current, int layer)
        {
            current.gameObject.layer = layer;

            foreach (Transform child in current) ApplyLayer(child, layer);
        }
    }
}

/*
 * Resolves a layer name once and then recurses depth-first through the transform hierarchy. It
 * assigns that layer index to the object and to every descendant, including inactive children.
 */
using UnityEngine;

namespace _scripts._by_scene._common
{
    public static class ExtensionMethodsForLayers
    {
        public static void SetLayerRecursive(this GameObject gameObject, string layerName)
        {
            var layer = LayerMask.NameToLayer(layerName);
            SetLayerRecursively(gameObject, layer);
        }

        private static void SetLayerRecursively(GameObject gameObject, int layer)
        {
            gameObject.layer = layer;
            foreach (Transform child in gameObject.transform)
            {
                SetLayerRecursively(child.gameObject, layer);
            }
        }
    }
}

/*
 * Rebuilds this object's RectTransform layout on every frame, so layout changes show up in the
 * same frame.
 */
using UnityEngine;
using UnityEngine.UI;

namespace _scripts._by_scene._common
{
    public class ForceRebuildLayoutImmediateEachFrame : MonoBehaviour
    {
        private void Update()
        {
            LayoutRebuilder.ForceRebuildLayoutImmediate(GetComponent<RectTransform>());
        }
    }
}

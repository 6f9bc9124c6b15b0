/*
 * Moves a UI transform under a networked object and normalises its local placement.
 */
using Fusion;
using UnityEngine;

namespace _scripts._by_scene._common._networking
{
    public abstract class MoveToNewParent
    {
        public static void MoveUiElement(Transform toMove, NetworkBehaviour networkBehaviourOfParent)
        {
            // Unity's bool conversion on the behaviour makes this return early for both null and
            // destroyed objects.
            if (!networkBehaviourOfParent)
            {
                return;
            }

            // After reparenting, local rotation and scale are reset. Local z is zeroed while local
            // x and y are kept, so the element sits flat in the new parent's plane.
            toMove.SetParent(networkBehaviourOfParent.transform);
            toMove.localRotation = Quaternion.identity;
            toMove.localScale = Vector3.one;
            var localPosition = toMove.localPosition;
            localPosition.z = 0;
            toMove.localPosition = localPosition;
        }
    }
}

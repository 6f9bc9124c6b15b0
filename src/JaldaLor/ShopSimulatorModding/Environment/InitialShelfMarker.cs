/*
 * Marks a place in the environment and holds the Shelf that belongs there.
 */
using UnityEngine;

namespace JaldaLor.ShopSimulatorModding.Environment
{
    public class InitialShelfMarker : MonoBehaviour
    {
        [SerializeField] private Shelf.Shelf shelf;

        public Shelf.Shelf GetShelf()
        {
            return shelf;
        }
    }
}

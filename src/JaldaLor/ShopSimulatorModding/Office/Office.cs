/*
 * An empty MonoBehaviour; its type alone is what it adds to a GameObject.
 */
using UnityEngine;

namespace JaldaLor.ShopSimulatorModding.Office
{
    public class Office : MonoBehaviour
    {
    }
}

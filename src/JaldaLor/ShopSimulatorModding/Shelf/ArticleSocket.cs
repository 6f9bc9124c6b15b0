/*
 * An empty MonoBehaviour with no serialized data and no behaviour.
 */
using UnityEngine;

namespace JaldaLor.ShopSimulatorModding.Shelf
{
    public class ArticleSocket : MonoBehaviour
    {
    }
}

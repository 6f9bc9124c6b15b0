using UnityEngine;

namespace JaldaLor.ShopSimulatorModding.Article
{
    public class Article : MonoBehaviour
    {
    }
}

using UnityEngine;

namespace JaldaLor.ShopSimulatorModding.Box
{
    public class ArticleBox : MonoBehaviour
    {
    }
}

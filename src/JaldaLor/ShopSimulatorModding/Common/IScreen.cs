/*
 * A screen that reports its scale; ArticleScreen, ChangeScreen and the other screens return a
 * serialized Vector2.
 */
using UnityEngine;

namespace JaldaLor.ShopSimulatorModding.Common
{
    public interface IScreen
    {
        Vector2 GetScale();
    }
}

/*
 * Asset type that pairs the id from ScriptableObjectWithId with a sprite. Logos creates one tile
 * per instance.
 */
using Produktivkeller.SimpleTools.Scriptable_Objects;
using UnityEngine;

namespace _scripts._by_scene._shop_configuration._logo
{
    [CreateAssetMenu(fileName = "Shop Logo - New", menuName = "Shop Simulator/Shop Logo")]
    public class ShopLogo : ScriptableObjectWithId
    {
        public Sprite sprite;
    }
}

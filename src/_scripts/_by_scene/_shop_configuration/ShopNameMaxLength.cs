/*
 * Holds the 20-character shop name limit that is applied to the input field's characterLimit.
 */
namespace _scripts._by_scene._shop_configuration
{
    public abstract class ShopNameMaxLength
    {
        public const int VALUE = 20;
    }
}

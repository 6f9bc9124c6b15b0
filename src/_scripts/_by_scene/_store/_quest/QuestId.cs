/*
 * Quest identifiers; None has value zero, the value any unset QuestId field holds.
 */
namespace _scripts._by_scene._store._quest
{
    public enum QuestId
    {
        None,
        OrderArticle,
        PlaceArticle,
        SetPrice,
        OpenShop,
        ServeCustomer,
        BuyLicense,
        PlaceFurniture,
        UnlockAllLicensesAndExtensionProgressions
    }
}

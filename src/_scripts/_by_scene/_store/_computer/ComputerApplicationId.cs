/*
 * Ids of the computer's applications, with None as the zero default.
 */
namespace _scripts._by_scene._store._computer
{
    public enum ComputerApplicationId
    {
        None,
        Shop,
        License,
        Store,
        Construction,
        News,
        ClickAndCollect,
        Invoices,
        Worker,
        Loan
    }
}

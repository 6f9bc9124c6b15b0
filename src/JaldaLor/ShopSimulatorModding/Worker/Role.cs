/*
 * Roles a worker can hold, with None as the zero default.
 */
namespace JaldaLor.ShopSimulatorModding.Worker
{
    public enum Role
    {
        None,
        Cashier,
        Restocker,
        Manager,
        Customer,
        Owner
    }
}

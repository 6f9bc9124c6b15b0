/*
 * Kinds of furniture, with None as the zero default value.
 */
namespace JaldaLor.ShopSimulatorModding.Shelf
{
    public enum FurnitureType
    {
        None,
        Shelf,
        Decoration,
        Advertisement,
        CashRegister
    }
}

/*
 * Store sub-brands; Supermarket has value zero, the default of an unset field.
 */
namespace _scripts._sub_brand
{
    public enum SubBrand
    {
        Supermarket,
        PetShop
    }
}

/*
 * An AbstractAdvertisement type with no members of its own; only its class sets it apart.
 */
namespace JaldaLor.ShopSimulatorModding.Advertisement
{
    public class DynamicAdvertisement : AbstractAdvertisement
    {

    }
}

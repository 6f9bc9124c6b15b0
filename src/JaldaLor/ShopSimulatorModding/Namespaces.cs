// SDK namespaces that the game's files import without taking a type from them.
namespace JaldaLor.ShopSimulatorModding.Configuration
{
}

namespace JaldaLor.ShopSimulatorModding.Delivery
{
}

namespace JaldaLor.ShopSimulatorModding.Extension
{
}

namespace JaldaLor.ShopSimulatorModding.Extensions
{
}

namespace JaldaLor.ShopSimulatorModding.Timer
{
}

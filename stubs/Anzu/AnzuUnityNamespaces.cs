// Stand-in for the Anzu SDK (in-game ad service): the namespaces AnzuUnity and AnzuUnity.Core,
// which two game files import without using anything from them; each holds one empty marker so
// the imports resolve.
namespace AnzuUnity
{
    public static class AnzuUnityNamespace
    {
    }
}

namespace AnzuUnity.Core
{
    public static class AnzuUnityCoreNamespace
    {
    }
}

// Stand-in for Produktivkeller.SimpleTools (outside library): the game imports these namespaces but
// calls nothing in them; one empty class each keeps them present for the using lines.
namespace Produktivkeller.SimpleTools
{
    public static class NamespaceMarker
    {
    }
}

namespace Produktivkeller.SimpleTools.Extensions
{
    public static class NamespaceMarker
    {
    }
}

namespace Produktivkeller.SimpleTools.File_Handling
{
    public static class NamespaceMarker
    {
    }
}

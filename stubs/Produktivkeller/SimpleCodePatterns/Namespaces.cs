// Stand-in for Produktivkeller.SimpleCodePatterns (outside library): the game imports these two
// namespaces but calls nothing in them; one empty class each keeps them present for the using lines.
namespace Produktivkeller.SimpleCodePatterns
{
    public static class NamespaceMarker
    {
    }
}

namespace Produktivkeller.SimpleCodePatterns.Scripts.Exceptions
{
    public static class NamespaceMarker
    {
    }
}

// Stand-in for Produktivkeller.SimpleInput (outside library): the game imports these namespaces but
// calls nothing in them; one empty class each keeps them present for the using lines.
namespace Produktivkeller.SimpleInput.Access
{
    public static class NamespaceMarker
    {
    }
}

namespace Produktivkeller.SimpleInput.KeyBindings
{
    public static class NamespaceMarker
    {
    }
}

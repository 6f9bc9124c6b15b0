// Stand-in for Produktivkeller.SimplePorting (outside toolkit): set once a console platform has told the
// game about its storage; never on a desktop.
namespace Produktivkeller.SimplePorting.Save_System
{
    public static class SetStorageInformation
    {
        public static bool executed;
    }
}

// Stand-in for Produktivkeller.SimplePorting (outside toolkit): the game's save hook for the platform layer.
namespace Produktivkeller.SimplePorting.Save_System
{
    public interface ISaveProvider
    {
        void Save();
    }
}

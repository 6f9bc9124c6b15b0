// Stand-in for Produktivkeller.SimpleLocalization (outside toolkit): key lookup as a service.
namespace Produktivkeller.SimpleLocalization.Unity.Core
{
    public interface ILocalizationService
    {
        string ResolveLocalizationKey(string key);
    }
}

// Stand-in for Produktivkeller.SimpleLocalization (outside toolkit): where the chosen language is stored.
namespace Produktivkeller.SimpleLocalization.Persistence
{
    public interface ISimpleLocalizationPersistence
    {
        bool HasKey(string key);
        void SetFloat(string key, float value);
        float GetFloat(string key);
        void SetString(string key, string value);
        string GetString(string key);
        void DeleteKey(string key);
        void Save();
    }
}

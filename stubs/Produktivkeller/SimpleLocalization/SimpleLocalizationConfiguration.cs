// Stand-in for Produktivkeller.SimpleLocalization (outside toolkit): the localization settings.
namespace Produktivkeller.SimpleLocalization.Unity.Data
{
    public class SimpleLocalizationConfiguration
    {
        public LanguageId defaultLanguageId = LanguageId.en;
    }
}

// Stand-in for Produktivkeller.SimpleLocalization (outside toolkit): gives access to the one configuration.
namespace Produktivkeller.SimpleLocalization.Unity.Data
{
    public class SimpleLocalizationConfigurationProvider
    {
        public static SimpleLocalizationConfigurationProvider Instance { get; } = new SimpleLocalizationConfigurationProvider();

        public SimpleLocalizationConfiguration SimpleLocalizationConfiguration { get; } = new SimpleLocalizationConfiguration();
    }
}

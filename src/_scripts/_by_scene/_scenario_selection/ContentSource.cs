/*
 * Where scenario content comes from, with None as the zero default.
 */
namespace _scripts._by_scene._scenario_selection
{
    public enum ContentSource
    {
        None,
        BuiltIn,
        Development,
        DevelopmentPetShop,
        Nextcloud,
        ModIo
    }
}

/*
 * Lists the content ids the demo works with: two scenarios, their license categories and four
 * licenses, with no workers or extension progressions. UnlockAllDemoLicences walks LicenseIds.
 */
using System.Collections.Generic;

namespace _scripts._by_scene._store._common._demo;

public static class DemoConfiguration
{
    public static readonly List<string> ScenarioIds = new List<string>
    {
        "realistic-supermarket",
        "pet-shop",
    };

    public static readonly List<string> WorkerIds = new List<string>
    {
    };

    public static readonly List<string> ExtensionProgressionIds = new List<string>()
    {
    };

    public static readonly List<string> LicenseCategoryIds = new List<string>()
    {
        "corner-shop",
        "purrs-and-paws",
    };

    public static readonly List<string> LicenseIds = new List<string>()
    {
        "advertisement-1",
        "fruit-1",
        "dog-1",
        "cat-food",
    };
}

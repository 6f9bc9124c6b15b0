/*
 * Builds the folder paths used to find mod content: "Mods" under persistent data and under
 * streaming assets, development output folders, and one fixed scenario folder.
 */
using System.IO;
using UnityEngine;

namespace _scripts._by_scene._store._article
{
    public abstract class ContentPaths
    {
        public static string GetModIoPath()
        {
            return Path.Join(Application.persistentDataPath, "Mods");
        }
        
        public static string GetStreamingAssetsPath()
        {
            return Path.Join(Application.streamingAssetsPath, "Mods");
        }

        /// <summary>
        /// Checks drive Q, then P, and falls back to the C path without checking that it exists.
        /// </summary>
        public static string GetDevelopmentPath()
        {
            if (Directory.Exists(@"Q:\EXAMPLESTUDIO\Games\Shop Simulator - Modding\Assets\Output"))
            {
                return @"Q:\EXAMPLESTUDIO\Games\Shop Simulator - Modding\Assets\Output";
            }
            if (Directory.Exists(@"P:\EXAMPLESTUDIO\Games\Shop Simulator - Modding\Assets\Output"))
            {
                return @"P:\EXAMPLESTUDIO\Games\Shop Simulator - Modding\Assets\Output";
            }
            return @"C:\EXAMPLESTUDIO\Games\Shop Simulator - Modding\Assets\Output";
        }

        /// <summary>
        /// Searches drives in the same order as GetDevelopmentPath.
        /// </summary>
        public static string GetDevelopmentPath_PetShop()
        {
            if (Directory.Exists(@"Q:\EXAMPLESTUDIO\Games\Shop Simulator - Pet Shop\Output"))
            {
                return @"Q:\EXAMPLESTUDIO\Games\Shop Simulator - Pet Shop\Output";
            }
            if (Directory.Exists(@"P:\EXAMPLESTUDIO\Games\Shop Simulator - Pet Shop\Output"))
            {
                return @"P:\EXAMPLESTUDIO\Games\Shop Simulator - Pet Shop\Output";
            }
            return @"C:\EXAMPLESTUDIO\Games\Shop Simulator - Pet Shop\Output";
        }

        public static string GetNextcloudPath()
        {
            // Returned as is, without checking that the folder exists.
            return @"N:\EXAMPLESTUDIO\EXAMPLESTUDIO - Projekt Shop Simulator\Scenario\Latest";
        }
    }
}

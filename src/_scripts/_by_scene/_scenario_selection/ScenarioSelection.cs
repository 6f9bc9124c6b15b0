/*
 * Builds the scenario list on scene start. Start hides the hint and panel and resets the
 * thumbnail, then Refresh shows the loading hint and awaits LoadScenarios. LoadScenarios reads the
 * built-in streaming assets folder and the mod.io folder, merges the results, filters them for
 * demo builds, moves coming-soon entries last and waits until at least two seconds have passed.
 * Each folder yields one Scenario per scenario.json that parses and has a loadable thumbnail.jpg
 * beside it. The list then goes to ScenarioCards and the panel fades in.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using _scripts._by_scene._game_mode_selection;
using _scripts._by_scene._store._article;
using _scripts._demo;
using Newtonsoft.Json;
using Produktivkeller.SimpleAudioSolution.Access;
using Produktivkeller.SimpleCoroutines;
using Produktivkeller.SimpleInput;
using Produktivkeller.SimpleLocalization.Core.Servicing;
using Produktivkeller.SimpleLogging;
using Produktivkeller.SimpleTools.File_Handling;
using Produktivkeller.SimpleTools.Transform_Handling;
using Produktivkeller.SimpleUiKit.Core.Loading_Screen;
using Produktivkeller.SimpleUiKit.Core.Save_Slot_Selection;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using Zenject;

namespace _scripts._by_scene._scenario_selection
{
    public class ScenarioSelection : MonoBehaviour
    {
        [SerializeField] private int mockScenarioDuplicatesForTesting;
        
        [Inject] private LoadingScenariosHint _loadingScenariosHint;
        [Inject] private ScenarioSelectionAfterLoading _scenarioSelectionAfterLoading;
        [Inject] private ScenarioCards _scenarioCards;
        [Inject] private ScenarioThumbnail _scenarioThumbnail;
        
        private void Start()
        {
            _loadingScenariosHint.HideImmediate();
            _scenarioSelectionAfterLoading.HideImmediate();
            _scenarioThumbnail.Reset();
            
            Refresh();
        }

        /// <summary>
        /// Cards and thumbnail are cleared first, so calling Refresh again rebuilds from scratch.
        /// </summary>
        public async void Refresh()
        {
            _scenarioCards.Reset();
            _scenarioThumbnail.Reset();
            
            _loadingScenariosHint.FadeInFromLeft();
            
            List<Scenario> scenarios = await LoadScenarios();
            
            // Debug
            var firstScenarios = new List<Scenario>(scenarios);
            for (var i = 0; i < mockScenarioDuplicatesForTesting; i++)
            {
                // Each extra entry is a randomly picked loaded scenario, so the list grows by
                // exactly mockScenarioDuplicatesForTesting items.
                scenarios.Add(firstScenarios[Random.Range(0, firstScenarios.Count)]);
            }
            
            _scenarioCards.Apply(scenarios);
            _scenarioSelectionAfterLoading.FadeInFromLeft();
        }

        private async Task<List<Scenario>> LoadScenarios()
        {
            var startTime = Time.time;

            var loadingTasks = new List<Task<List<Scenario>>>
            {
                LoadScenariosFromFolder(ContentPaths.GetStreamingAssetsPath(), ContentSource.BuiltIn),
                LoadScenariosFromFolder(ContentPaths.GetModIoPath(), ContentSource.ModIo)
            };
            
            // WhenAll keeps task order, so built-in scenarios always come before mod.io ones in
            // the merged list.
            var results = await Task.WhenAll(loadingTasks);
            var scenarios = new List<Scenario>();

            foreach (var result in results)
            {
                scenarios = scenarios.Concat(result).ToList();
            }

            // In the demo build, only keep the demo scenarios and 'coming soon' ones.
            if (Demo.IsDemo)
            {
                scenarios = scenarios
                    .Where(s => s.IsComingSoon() || s.GetScenarioId() == "realistic-supermarket" || s.GetScenarioId() == "pet-shop")
                    .ToList();
            }

            // Put 'coming_soon' scenarios at the end.
            scenarios = scenarios.OrderBy(s => s.IsComingSoon()).ToList();

            // The total time is held to at least two seconds of Time.time; if loading took 0.5 s,
            // this waits about 1.5 s more in 100 ms steps.
            while (Time.time < startTime + 2)
            {
                await Task.Delay(100);
            }
            
            return scenarios;
        }
        
        private async Task<List<Scenario>> LoadScenariosFromFolder(string path, ContentSource contentSource)
        {
            var result = new List<Scenario>();

            // A missing folder, such as when nothing comes from mod.io, simply contributes no
            // scenarios.
            if (!Directory.Exists(path)) return result;

            // The search is recursive, so every directory holding a scenario.json at any depth
            // counts as one scenario.
            foreach (var scenarioJsonPath in Directory.EnumerateFiles(path, "scenario.json", SearchOption.AllDirectories))
            {
                var directoryInfo = new FileInfo(scenarioJsonPath).Directory;
            
                if (directoryInfo == null) continue;
            
                // Reading and deserializing run synchronously, and a malformed or unreadable file is skipped.
                ScenarioJson scenarioJson;
                try
                {
                    using var reader = new StreamReader(scenarioJsonPath);
                    string sceneJsonText = reader.ReadToEnd();
                    
                    scenarioJson = JsonConvert.DeserializeObject<ScenarioJson>(sceneJsonText);
                }
                catch (System.Exception e)
                {
                    Log("Could not read scenario at path: [" + scenarioJsonPath + "] " + e.Message);
                    continue;
                }
            
                // A file whose JSON is the literal null deserializes to null and is skipped.
                if (scenarioJson == null) continue;

                Texture2D thumbnail = null;
                string thumbnailPath = "file://" + Path.Join(directoryInfo.FullName, "thumbnail.jpg");

                Log("Loading thumbnail at path: [" + thumbnailPath + "]");
                using (var webRequest = UnityWebRequestTexture.GetTexture(thumbnailPath))
                {
                    UnityWebRequestAsyncOperation operation = webRequest.SendWebRequest();

                    // Yields until the request finishes, so the frame is not blocked while the
                    // image loads.
                    while (!operation.isDone)
                    {
                        await Task.Yield();
                    }
        
                    if (webRequest.result != UnityWebRequest.Result.Success)
                    {
                        Debug.Log(webRequest.error);
                    }
                    else
                    {
                        thumbnail = DownloadHandlerTexture.GetContent(webRequest);
                    }
                }
                
                // A scenario whose thumbnail failed to load is dropped entirely, not shown without
                // an image.
                if (thumbnail == null) continue;
                
                // The id combines the folder name with the content source, so equal folder names
                // from the built-in and mod.io roots stay distinct.
                var scenario = new Scenario(new ScenarioId
                {
                    id = directoryInfo.Name,
                    contentSource = contentSource
                }, directoryInfo, scenarioJson, thumbnail);
                
                result.Add(scenario);
            }
            
            return result;
        }

        private void Log(string message)
        {
            UnityEngine.Debug.Log("[ScenarioSelection] " + message);
        }
    }
}

// Stand-in for Unity Addressables (outside library): content catalogs read from JSON files (see
// ContentCatalog), assets loaded by label from the registered catalogs, and scenes loaded through the
// engine stand-in's SceneManager (the host registers each scene's builder).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.AddressableAssets.ResourceLocators;
using UnityEngine.ResourceManagement;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.ResourceManagement.ResourceProviders;
using UnityEngine.SceneManagement;

namespace UnityEngine.AddressableAssets
{
    public static class Addressables
    {
        public enum MergeMode
        {
            None,
            UseFirst,
            Union,
            Intersection
        }

        private static readonly List<ContentCatalog> Catalogs = new List<ContentCatalog>();

        // Reads and registers the catalog at once; the handle is already done.
        public static AsyncOperationHandle<IResourceLocator> LoadContentCatalogAsync(string catalogPath)
        {
            LoadOperation operation = new LoadOperation();
            try
            {
                ContentCatalog catalog = new ContentCatalog(catalogPath);
                Catalogs.Add(catalog);
                operation.Result = () => catalog;
            }
            catch (Exception e)
            {
                Fail(operation, e);
            }

            return new AsyncOperationHandle<IResourceLocator>(operation);
        }

        // Builds every asset of type T that the keys (labels) select, calling back once for each, at once.
        public static AsyncOperationHandle<IList<TObject>> LoadAssetsAsync<TObject>(IEnumerable keys, Action<TObject> callback, MergeMode mode)
        {
            LoadOperation operation = new LoadOperation();
            try
            {
                List<TObject> result = new List<TObject>();
                foreach (ContentCatalog catalog in Catalogs)
                {
                    foreach (Object asset in Select(catalog, keys.Cast<object>().Select(k => k.ToString()).ToList(), mode).Select(catalog.Get))
                    {
                        if (!(asset is TObject typed)) continue;
                        result.Add(typed);
                        callback?.Invoke(typed);
                    }
                }

                operation.Result = () => result;
            }
            catch (Exception e)
            {
                Fail(operation, e);
            }

            return new AsyncOperationHandle<IList<TObject>>(operation);
        }

        // The scene is built by the engine stand-in at the end of the next frame; Release unloads it.
        public static AsyncOperationHandle<SceneInstance> LoadSceneAsync(object key, LoadSceneMode loadMode, bool activateOnLoad)
        {
            string sceneName = key.ToString();
            UnityEngine.AsyncOperation load = SceneManager.LoadSceneAsync(sceneName, loadMode);
            load.allowSceneActivation = activateOnLoad;
            LoadOperation operation = new LoadOperation
            {
                IsDone = () => load.isDone,
                Result = () => new SceneInstance { Scene = SceneManager.GetSceneByName(sceneName) }
            };
            operation.Release = () =>
            {
                Scene scene = SceneManager.GetSceneByName(sceneName);
                if (scene.isLoaded) SceneManager.UnloadSceneAsync(scene);
            };
            return new AsyncOperationHandle<SceneInstance>(operation);
        }

        public static void Release(AsyncOperationHandle handle)
        {
            handle.Operation?.Release?.Invoke();
        }

        // Drops the catalog and destroys the assets that were built from it.
        public static void RemoveResourceLocator(IResourceLocator locator)
        {
            if (locator is ContentCatalog catalog && Catalogs.Remove(catalog)) catalog.DestroyAll();
        }

        public static void ClearResourceLocators()
        {
            foreach (ContentCatalog catalog in Catalogs) catalog.DestroyAll();
            Catalogs.Clear();
        }

        private static IEnumerable<string> Select(ContentCatalog catalog, List<string> labels, MergeMode mode)
        {
            List<List<string>> perLabel = labels.Select(catalog.KeysWithLabel).ToList();
            if (perLabel.Count == 0) return Enumerable.Empty<string>();
            switch (mode)
            {
                case MergeMode.Intersection:
                    return perLabel.Aggregate((a, b) => a.Intersect(b).ToList());
                case MergeMode.Union:
                    return perLabel.SelectMany(k => k).Distinct();
                default:
                    return perLabel[0];
            }
        }

        private static void Fail(LoadOperation operation, Exception e)
        {
            operation.Exception = e;
            ResourceManager.ExceptionHandler?.Invoke(new AsyncOperationHandle(operation), e);
        }
    }
}

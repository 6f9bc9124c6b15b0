/*
 * Loads one scenario's content through Unity Addressables and then serves the loaded assets to the
 * rest of the game through getters. The public LoadScenario coroutine works out the content folder
 * from the scenario's source and, in demo builds, checks that the scenario is allowed. The private
 * LoadScenario then registers the folder's catalogs and starts label-based loads whose callbacks
 * fill the fields below. Once every handle has finished, it resolves duplicate article ids, caps
 * article and furniture counts, fills IdCache, filters demo licenses, activates the loaded scene
 * and sets _initialized. OnDestroy releases the handles and catalog locators that loading
 * registered.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using _scripts._by_scene._scenario_selection;
using _scripts._by_scene._store._common._demo;
using _scripts._demo;
using Newtonsoft.Json;
using Produktivkeller.SimpleLogging;
using JaldaLor.ShopSimulatorModding.Article;
using JaldaLor.ShopSimulatorModding.Background_Music;
using JaldaLor.ShopSimulatorModding.Basket;
using JaldaLor.ShopSimulatorModding.Box;
using JaldaLor.ShopSimulatorModding.Cash_Register;
using JaldaLor.ShopSimulatorModding.Click_and_Collect;
using JaldaLor.ShopSimulatorModding.Currency;
using JaldaLor.ShopSimulatorModding.Customer;
using JaldaLor.ShopSimulatorModding.Desk;
using JaldaLor.ShopSimulatorModding.Employee;
using JaldaLor.ShopSimulatorModding.Furniture;
using JaldaLor.ShopSimulatorModding.License;
using JaldaLor.ShopSimulatorModding.Loans;
using JaldaLor.ShopSimulatorModding.Override;
using JaldaLor.ShopSimulatorModding.Shop;
using JaldaLor.ShopSimulatorModding.Staff_Chair;
using JaldaLor.ShopSimulatorModding.Trash_Bin;
using JaldaLor.ShopSimulatorModding.Worker;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.AddressableAssets.ResourceLocators;
using UnityEngine.ResourceManagement;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.ResourceManagement.ResourceProviders;
using UnityEngine.SceneManagement;

namespace _scripts._by_scene._store._article
{
    public class ContentProvider : MonoBehaviour
    {
        /// <summary>
        /// Assigned only by the load callbacks in LoadScenario(string). The lists are created by
        /// InitializeIfNecessary, and the single references stay null until an asset with their
        /// label has loaded.
        /// </summary>
        private List<Furniture> _furniture;
        private ShopCategories _shopCategories;
        private LicenseCategories _licenseCategories;
        private List<Article> _articles;
        private List<Customer> _customers;
        private StaffChair _staffChair;
        private Basket _basket;
        private List<ArticleBox> _articleBoxes;
        private Employees _employees;
        private MusicClips _musicClips;
        private List<Worker> _workers;
        private List<Bill> _bills;
        private Loans _loans;
        private ClickAndCollectBalancing _clickAndCollectBalancing;
        private CustomerLimitBalancing _customerLimitBalancing;
        private ArticleLimitPerShoppingTripBalancing _articleLimitPerShoppingTripBalancing;
        private FurnitureBox _furnitureBox;
        private ClickAndCollectBox _clickAndCollectBox;
        private ClickAndCollectTable _clickAndCollectTable;
        private Desk _desk;
        private CashRegister _cashRegister;
        private TrashBin _trashBin;

        /// <summary>
        /// Set to true only as the last step of LoadScenario(string); several getters return null
        /// until then.
        /// </summary>
        private bool _initialized;
        /// <summary>
        /// Becomes true after the first non-override catalog loads and is never reset, so later
        /// non-override AddContentCatalog calls on this component return at once.
        /// </summary>
        private bool _foundModPack;
        private bool _usesLocalizationFile;
        private ScenarioId _scenarioId;

        /// <summary>
        /// Holds the handles from the most recent LoadScenario(string) so OnDestroy can release
        /// them.
        /// </summary>
        private List<AsyncOperationHandle> _asyncOperationHandles;
        /// <summary>
        /// Overwritten by each catalog that loads, so it holds only the last locator returned.
        /// </summary>
        private IResourceLocator _resourceLocator;


        /// <summary>
        /// Uses _articles as the "already done" marker, so the lists are created once and are not
        /// recreated on a second load.
        /// </summary>
        private void InitializeIfNecessary()
        {
            if (_articles != null) return;

            _articles = new List<Article>();
            _furniture = new List<Furniture>();
            _customers = new List<Customer>();
            _articleBoxes = new List<ArticleBox>();
            _workers = new List<Worker>();
            _bills = new List<Bill>();

            _asyncOperationHandles = new List<AsyncOperationHandle>();
            if (Application.isConsolePlatform)
            {
                // On console platforms a handler is installed that discards ResourceManager
                // exceptions instead of passing them on.
                ResourceManager.ExceptionHandler = (_, _) =>
                {
                    /* do nothing */
                };
            }
        }

        /// <summary>
        /// Releases each handle from the last load. It then removes the stored locator and clears
        /// every registered locator, including catalogs from earlier loops whose locators were
        /// overwritten.
        /// </summary>
        private void OnDestroy()
        {
            if (_asyncOperationHandles != null)
            {
                foreach (AsyncOperationHandle asyncOperationHandle in _asyncOperationHandles)
                {
                    Addressables.Release(asyncOperationHandle);
                }
            }

            if (_resourceLocator != null)
            {
                Addressables.RemoveResourceLocator(_resourceLocator);
                Addressables.ClearResourceLocators();
            }
        }


        /// <summary>
        /// Builds the scenario folder as the source root joined with the id. For example, BuiltIn
        /// gives the streaming-assets path plus the id, while None gives just the id because
        /// joining onto an empty string adds nothing. In demo builds, ValidateDemoScenario can
        /// throw here, which happens before _scenarioId is set.
        /// </summary>
        public IEnumerator LoadScenario(ScenarioId scenarioId)
        {
            InitializeIfNecessary();

            string path = GetContentPath(scenarioId);
            path = Path.Join(path, scenarioId.id.Value);

            if (Demo.IsDemo)
            {
                ValidateDemoScenario(scenarioId, path);
            }

            _scenarioId = scenarioId;
            yield return LoadScenario(path);
        }

        /// <summary>
        /// Maps each ContentSource to its root folder through ContentPaths. A source value outside
        /// the listed cases throws ArgumentOutOfRangeException.
        /// </summary>
        private string GetContentPath(ScenarioId scenarioId)
        {
            return scenarioId.contentSource switch
            {
                ContentSource.None => string.Empty,
                ContentSource.BuiltIn => ContentPaths.GetStreamingAssetsPath(),
                ContentSource.ModIo => ContentPaths.GetModIoPath(),
                ContentSource.Development => ContentPaths.GetDevelopmentPath(),
                ContentSource.DevelopmentPetShop => ContentPaths.GetDevelopmentPath_PetShop(),
                ContentSource.Nextcloud => ContentPaths.GetNextcloudPath(),
                _ => throw new ArgumentOutOfRangeException()
            };
        }

        /// <summary>
        /// Passes only when both checks hold: the source is BuiltIn (or, in the editor, either
        /// development source), and the path contains one of DemoConfiguration.ScenarioIds as a
        /// substring. Anything else is logged and then thrown as InvalidOperationException.
        /// </summary>
        private void ValidateDemoScenario(ScenarioId scenarioId, string path)
        {
            bool isBuiltInContentSource = scenarioId.contentSource == ContentSource.BuiltIn;
            if (Application.isEditor)
            {
                isBuiltInContentSource = isBuiltInContentSource || scenarioId.contentSource == ContentSource.Development || scenarioId.contentSource == ContentSource.DevelopmentPetShop;
            }

            // The check is a substring match on the whole path, not an equality check on the id.
            bool containsScenarioId = DemoConfiguration.ScenarioIds.Any(path.Contains);
            if (isBuiltInContentSource && containsScenarioId) return;

            SLog.Warn($"Invalid scenario detected for demo mode. \n" +
                      $"contentSource: [{scenarioId.contentSource}] \n" +
                      $"path: [{path}] \n" +
                      $"Only some are allowed in demo mode.");

            throw new InvalidOperationException("Only some are allowed in demo mode.");
        }

        /// <summary>
        /// All loads are started before any is awaited, so they run side by side. The foreach then
        /// yields each handle in turn and only moves past the loop once every handle is complete.
        /// The catalog must finish first so that the labels can be resolved.
        /// </summary>
        private IEnumerator LoadScenario(string path)
        {
            yield return AddContentCatalog(path);

            AsyncOperationHandle<SceneInstance> sceneLoadAsyncOperationHandle = LoadScene("Environment");
            // This replaces the list created in InitializeIfNecessary. The single-asset loaders
            // assign through callbacks, so if several assets share a label, the last callback to
            // run decides the field.
            _asyncOperationHandles = new List<AsyncOperationHandle>
            {
                sceneLoadAsyncOperationHandle,
                LoadByLabelInto("Article", _articles),
                LoadByLabelInto("Furniture", _furniture),
                LoadByLabelInto("Customer", _customers),
                LoadByLabelInto("Article Box", _articleBoxes),
                LoadByLabelInto("Worker", _workers),
                LoadByLabelInto("Bill", _bills),
                LoadByLabelSingleInto<StaffChair>("Staff Chair", s => _staffChair = s),
                LoadByLabelSingleInto<Basket>("Basket", s => _basket = s),
                LoadByLabelSingleInto<Desk>("Desk", s => _desk = s),
                LoadByLabelSingleInto<FurnitureBox>("Furniture Box", s => _furnitureBox = s),
                LoadByLabelSingleInto<ClickAndCollectBox>("Click and Collect Box", s => _clickAndCollectBox = s),
                LoadByLabelSingleInto<ClickAndCollectTable>("Click and Collect Table", s => _clickAndCollectTable = s),
                LoadByLabelSingleInto<CashRegister>("Cash Register", c => _cashRegister = c),
                LoadByLabelSingleInto<TrashBin>("Trash Bin", t => _trashBin = t),
                LoadSingleScriptableObjectByLabelInto<ClickAndCollectBalancing>("Click and Collect Balancing", c => _clickAndCollectBalancing = c),
                LoadSingleScriptableObjectByLabelInto<Employees>("Employees", e => _employees = e),
                LoadSingleScriptableObjectByLabelInto<MusicClips>("Music Clips", m => _musicClips = m),
                LoadSingleScriptableObjectByLabelInto<CustomerLimitBalancing>("Customer Limit Balancing", c => _customerLimitBalancing = c),
                LoadSingleScriptableObjectByLabelInto<ArticleLimitPerShoppingTripBalancing>("Article Limit per Shopping Trip Balancing",
                    a => _articleLimitPerShoppingTripBalancing = a),
                LoadSingleScriptableObjectByLabelInto<ShopCategories>("Shop Categories", s => _shopCategories = s),
                LoadSingleScriptableObjectByLabelInto<LicenseCategories>("License Categories", l => _licenseCategories = l),
                LoadSingleScriptableObjectByLabelInto<Loans>("Loans", l => _loans = l)
            };

            foreach (AsyncOperationHandle asyncOperationHandle in _asyncOperationHandles)
            {
                yield return asyncOperationHandle;
            }

            // Overrides are resolved before the cap, so duplicate ids removed here do not count
            // toward the 254 limit.
            ResolveOverrides(_articles);

            // Keeps the first 254 in load order. For example, 300 articles leave 254, and the last
            // 46 are dropped before IdCache.Fill sees the list.
            if (_articles.Count > 254)
            {
                SLog.Warn("Article limit of [254] was exceeded. Removing articles to stay in limits.");
                _articles = _articles.Take(254).ToList();
            }

            // IdCache is filled from the capped list; the same order is then applied to furniture
            // with its limit of 127.
            IdCache.Fill(_articles);

            // For example, 130 furniture items leave the first 127.
            if (_furniture.Count > 127)
            {
                SLog.Warn("Furniture limit of [127] was exceeded. Removing furniture items to stay within limits.");

                _furniture = _furniture.Take(127).ToList();
            }

            IdCache.FillFurniture(_furniture);

            if (Demo.IsDemo)
            {
                FilterDemoLicenses();
            }

            // Makes the additively loaded Environment scene active. This needs the scene handle to
            // have completed, which the loop above ensures.
            SceneManager.SetActiveScene(sceneLoadAsyncOperationHandle.Result.Scene);

            _initialized = true;
        }

        /// <summary>
        /// Changes the loaded LicenseCategories asset itself by assigning filtered lists back to
        /// its fields. Categories not in LicenseCategoryIds are dropped first, then licenses not in
        /// LicenseIds are dropped from each remaining category.
        /// </summary>
        private void FilterDemoLicenses()
        {
            _licenseCategories.licenseCategoryList = _licenseCategories.licenseCategoryList.Where(c => DemoConfiguration.LicenseCategoryIds.Contains(c.id)).ToList();
            foreach (LicenseCategory licenseCategory in _licenseCategories.licenseCategoryList)
            {
                licenseCategory.licenses = licenseCategory.licenses.Where(l => DemoConfiguration.LicenseIds.Contains(l.GetId())).ToList();
            }

            SLog.Debug($"Filtered demo licenses and license categories. \n" +
                       $"allowedDemoLicenseCategoryIds: [{string.Join(", ", DemoConfiguration.LicenseCategoryIds)}] \n" +
                       $"allowedDemoLicenseIds: [{string.Join(", ", DemoConfiguration.LicenseIds)}]");
        }

        /// <summary>
        /// Compares every pair with the same GetId. The entry with the lower GetOverridePriority is
        /// marked for removal, so priorities 1 and 3 for one id keep the 3. Each pair is visited
        /// from both sides, so a loser can be marked twice; the second Remove then finds nothing.
        /// </summary>
        private void ResolveOverrides<T>(List<T> overrides) where T : MonoBehaviour, IOverride
        {
            List<T> toRemove = new List<T>();
            foreach (T ovr in overrides)
            {
                foreach (T other in overrides)
                {
                    if (ovr == other) continue;

                    bool isSameOverride = ovr.GetId() == other.GetId();
                    if (!isSameOverride) continue;

                    if (ovr.GetOverridePriority() < other.GetOverridePriority())
                    {
                        toRemove.Add(ovr);
                    }
                    else if (ovr.GetOverridePriority() > other.GetOverridePriority())
                    {
                        toRemove.Add(other);
                    }
                    else
                    {
                        // Tie case: for entries A before B with equal priority, the (A, B) visit
                        // marks B. The later (B, A) visit sees B already marked and skips, so A,
                        // the earlier entry, stays.
                        if (toRemove.Contains(ovr)) continue;

                        SLog.Warn($"Got override with same priority for id [{ovr.GetId()}] and class [{typeof(T)}]. Removing a random element.");
                        toRemove.Add(other);
                    }
                }
            }

            // Removal is deferred until after the scan because the loops are still enumerating the
            // list.
            foreach (T ovr in toRemove)
            {
                overrides.Remove(ovr);
            }
        }

        private List<string> FindScenarioOverrides(ScenarioId scenarioId)
        {
            List<string> allPaths = new List<string>();
            allPaths.AddRange(FindScenarioOverridesInFolder(scenarioId, ContentPaths.GetModIoPath()));
            allPaths.AddRange(FindScenarioOverridesInFolder(scenarioId, ContentPaths.GetDevelopmentPath()));
            allPaths.AddRange(FindScenarioOverridesInFolder(scenarioId, ContentPaths.GetDevelopmentPath_PetShop()));
            allPaths.AddRange(FindScenarioOverridesInFolder(scenarioId, ContentPaths.GetStreamingAssetsPath()));

            return allPaths;
        }

        private IEnumerable<string> FindScenarioOverridesInFolder(ScenarioId scenarioId, string path)
        {
            if (!Directory.Exists(path))
            {
                return new List<string>();
            }

            List<string> paths = new List<string>();
            foreach (string configPath in Directory.EnumerateFiles(path, "override.json", SearchOption.AllDirectories))
            {
                DirectoryInfo directoryInfo = new FileInfo(configPath).Directory;
                if (directoryInfo == null)
                {
                    continue;
                }

                using StreamReader streamReader = new StreamReader(configPath);
                OverrideJson overrideJson = JsonConvert.DeserializeObject<OverrideJson>(streamReader.ReadToEnd());
                if (overrideJson == null)
                {
                    continue;
                }

                if (overrideJson.scenario != scenarioId.id)
                {
                    continue;
                }

                paths.Add(directoryInfo.FullName);
            }

            return paths;
        }

        /// <summary>
        /// Loads every file in the folder (not its subfolders) whose name matches catalog*.json.
        /// The rewritten copy, replaced_catalog.json, does not start with "catalog", so the pattern
        /// never picks it up.
        /// </summary>
        private IEnumerator AddContentCatalog(string path, bool isOverride = false)
        {
            if (_foundModPack && !isOverride) yield break;
            if (!Directory.Exists(path)) yield break;

            foreach (string catalogFilePath in Directory.EnumerateFiles(path, "catalog*.json"))
            {
                DirectoryInfo directoryInfo = new FileInfo(catalogFilePath).Directory;
                if (directoryInfo == null)
                {
                    continue;
                }

                string actualCatalogPath = catalogFilePath;

                // Outside consoles, each catalog is copied with the StoreSimulatorModPath token
                // replaced by the catalog's own folder. Backslashes are doubled so the text stays
                // valid inside JSON strings; for example, C:\Mods\Shop becomes C:\\Mods\\Shop. The
                // copy is written next to the original and is what gets loaded. On consoles the
                // original file is loaded unchanged.
                if (!Application.isConsolePlatform)
                {
                    StreamReader catalogReader = new StreamReader(catalogFilePath);
                    string textContent = catalogReader.ReadToEnd();
                    catalogReader.Close();
                    textContent = textContent.Replace("StoreSimulatorModPath", directoryInfo.FullName.Replace("\\", "\\\\"));

                    string replacedCatalogPath = Path.Join(directoryInfo.FullName, "replaced_catalog.json");

                    StreamWriter catalogWriter = new StreamWriter(replacedCatalogPath);
                    catalogWriter.Write(textContent);
                    catalogWriter.Close();

                    actualCatalogPath = replacedCatalogPath;
                }

                // Waits for each catalog in turn before moving to the next file.
                AsyncOperationHandle<IResourceLocator> loadContentCatalogHandle = Addressables.LoadContentCatalogAsync(actualCatalogPath);
                yield return loadContentCatalogHandle;

                _resourceLocator = loadContentCatalogHandle.Result;
                if (!isOverride)
                {
                    _foundModPack = true;
                }
            }
        }

        private AsyncOperationHandle<SceneInstance> LoadScene(string label)
        {
            // Loads the scene additively and activates it on load. The caller still has to set it
            // as the active scene.
            return Addressables.LoadSceneAsync(label, LoadSceneMode.Additive, true);
        }

        /// <summary>
        /// Loads every GameObject under the label and adds its T component to targetList.
        /// GameObjects without that component are skipped silently.
        /// </summary>
        private AsyncOperationHandle LoadByLabelInto<T>(string label, List<T> targetList)
        {
            return Addressables.LoadAssetsAsync<GameObject>(new List<string> { label }, g =>
            {
                if (g.TryGetComponent(out T itemComponent))
                {
                    targetList.Add(itemComponent);
                }
            }, Addressables.MergeMode.Union);
        }

        /// <summary>
        /// Like LoadByLabelInto, but it hands each matching component to assignAction instead of
        /// collecting it.
        /// </summary>
        private AsyncOperationHandle LoadByLabelSingleInto<T>(string label, Action<T> assignAction) where T : MonoBehaviour
        {
            return Addressables.LoadAssetsAsync<GameObject>(new List<string> { label }, g =>
            {
                if (g.TryGetComponent(out T itemComponent))
                {
                    assignAction?.Invoke(itemComponent);
                }
            }, Addressables.MergeMode.Union);
        }

        private AsyncOperationHandle LoadByLabelSingleScriptableObjectInto<T>(string label, Action<T> assignAction) where T : ScriptableObject
        {
            return Addressables.LoadAssetsAsync<ScriptableObject>(new List<string> { label }, g =>
            {
                if (g != null)
                {
                    assignAction?.Invoke((T)g);
                }
            }, Addressables.MergeMode.Union);
        }

        private AsyncOperationHandle LoadScriptableObjectByLabelInto<T>(string label, List<T> targetList) where T : ScriptableObject
        {
            return Addressables.LoadAssetsAsync<ScriptableObject>(new List<string> { label }, g =>
            {
                if (g != null)
                {
                    targetList.Add((T)g);
                }
            }, Addressables.MergeMode.Union);
        }

        /// <summary>
        /// Hands each non-null asset under the label to assignAction after a direct cast to T. An
        /// asset of another ScriptableObject type under the same label would throw
        /// InvalidCastException in the callback.
        /// </summary>
        private AsyncOperationHandle LoadSingleScriptableObjectByLabelInto<T>(string label, Action<T> assignAction) where T : ScriptableObject
        {
            return Addressables.LoadAssetsAsync<ScriptableObject>(new List<string> { label }, g =>
            {
                if (g != null)
                {
                    assignAction?.Invoke((T)g);
                }
            }, Addressables.MergeMode.Union);
        }


        // Asset Providers
        public List<ShopCategory> GetAllShopCategories()
        {
            // Returns the asset's own list, so changes the caller makes to it reach the loaded
            // asset.
            return _shopCategories.shopCategoryList;
        }

        /// <summary>
        /// Unity's bool conversion treats a missing or destroyed Loans asset as false, giving an
        /// empty list. Demo builds offer only the small loan.
        /// </summary>
        public List<Loan> GetAllLoans()
        {
            if (!_loans) return new List<Loan>();

            if (!Demo.IsDemo)
            {
                return new List<Loan>(new[] { _loans.smallLoan, _loans.mediumLoan, _loans.bigLoan });
            }
            else
            {
                return new List<Loan>(new[] { _loans.smallLoan });
            }
        }

        /// <summary>
        /// Searches all three loans whatever the demo state, and returns null when no id matches.
        /// </summary>
        public Loan GetLoanById(string loanId)
        {
            return new List<Loan>(new[] { _loans.smallLoan, _loans.mediumLoan, _loans.bigLoan }).FirstOrDefault(loan => loan.id == loanId);
        }

        public List<LicenseCategory> GetAllLicenseCategories()
        {
            return !_licenseCategories ? new List<LicenseCategory>() : _licenseCategories.licenseCategoryList;
        }

        /// <summary>
        /// Flattens the licenses of all categories into a new list, in category order.
        /// </summary>
        public List<License> GetAllLicenses()
        {
            return !_licenseCategories ? new List<License>() : _licenseCategories.licenseCategoryList.SelectMany(l => l.licenses).ToList();
        }

        public List<Article> GetAllArticles()
        {
            return _articles;
        }

        public List<Customer> GetAllCustomers()
        {
            return _customers;
        }

        /// <summary>
        /// Outside demo builds this returns the live list; in demo builds it returns a new list
        /// holding only the workers in DemoConfiguration.WorkerIds.
        /// </summary>
        public List<Worker> GetAllWorkers()
        {
            if (!Demo.IsDemo) return _workers;
            return _workers.Where(worker => DemoConfiguration.WorkerIds.Contains(worker.GetId())).ToList();
        }

        public List<Bill> GetAllBills()
        {
            // Returns null rather than an empty list before loading has finished.
            return !IsInitialized() ? null : _bills;
        }

        public List<Employee> GetAllEmployees()
        {
            return !IsInitialized() ? null : _employees.GetEmployees();
        }

        public bool IsInitialized()
        {
            return _initialized;
        }

        public Customer GetCustomer(string id)
        {
            return !IsInitialized() ? null : _customers.FirstOrDefault(a => a.GetId() == id);
        }

        public Article GetArticle(string id)
        {
            return !IsInitialized() ? null : _articles.FirstOrDefault(a => a.GetId() == id);
        }

        public Worker GetWorker(string id)
        {
            return !IsInitialized() ? null : _workers.FirstOrDefault(w => w.GetId() == id);
        }

        public Furniture GetFurniture(string id)
        {
            return !IsInitialized() ? null : _furniture.FirstOrDefault(a => a.GetId() == id);
        }

        public ShopCategory GetShopCategory(string id)
        {
            return !IsInitialized() ? null : _shopCategories.shopCategoryList.FirstOrDefault(s => s.id == id);
        }

        public LicenseCategory GetLicenseCategory(string id)
        {
            return !IsInitialized() ? null : _licenseCategories.licenseCategoryList.FirstOrDefault(s => s.id == id);
        }

        /// <summary>
        /// Searches the categories in order and returns the first license with the id. Unity's bool
        /// check also skips destroyed entries.
        /// </summary>
        public License GetLicense(string id)
        {
            if (!IsInitialized()) return null;
            foreach (LicenseCategory licenseCategory in _licenseCategories.licenseCategoryList)
            {
                License license = licenseCategory.licenses.FirstOrDefault(l => l.GetId() == id);
                if (license) return license;
            }

            return null;
        }

        public StaffChair GetStaffChair()
        {
            return _staffChair;
        }

        public Desk GetDesk()
        {
            return _desk;
        }

        public Basket GetBasket()
        {
            return _basket;
        }

        public FurnitureBox GetFurnitureBox()
        {
            return _furnitureBox;
        }

        public ClickAndCollectBox GetClickAndCollectBox()
        {
            return _clickAndCollectBox;
        }

        public ClickAndCollectTable GetClickAndCollectTable()
        {
            return _clickAndCollectTable;
        }

        /// <summary>
        /// Returns the first article box, in load order, whose SupportsArticleSize accepts the
        /// article's size.
        /// </summary>
        public ArticleBox GetArticleBox(string articleId)
        {
            Article article = GetArticle(articleId);
            return _articleBoxes?.FirstOrDefault(a => a.SupportsArticleSize(article.GetArticleSize()));
        }

        public Employee GetEmployee(string employeeId)
        {
            return !IsInitialized() ? null : _employees.GetEmployees().FirstOrDefault(s => s.GetId() == employeeId);
        }

        public CashRegister GetCashRegister()
        {
            return _cashRegister;
        }

        public bool UsesLocalizationFile()
        {
            return true;
        }

        /// <summary>
        /// Returns the id passed to the public LoadScenario, which is stored only after demo
        /// validation has passed.
        /// </summary>
        public string GetScenarioId()
        {
            return _scenarioId.id.Value;
        }

        public TrashBin GetTrashBin()
        {
            return _trashBin;
        }

        public ClickAndCollectBalancing GetClickAndCollectBalancing()
        {
            return _clickAndCollectBalancing;
        }

        public CustomerLimitBalancing GetCustomerLimitBalancing()
        {
            return _customerLimitBalancing;
        }

        public ArticleLimitPerShoppingTripBalancing GetArticleLimitPerShoppingTripBalancing()
        {
            return _articleLimitPerShoppingTripBalancing;
        }

        public MusicClips GetMusicClips()
        {
            return _musicClips;
        }
    }
}

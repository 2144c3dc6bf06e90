/*
 * Keeps one loader per asset bundle name, downloads bundles from a URL built for the current
 * platform and quality, and counts references so that a bundle and the dependencies it pulled in
 * are unloaded only when the last user releases it. LoadManifest must run first and its loader
 * must succeed, because LoadBundle, variant remapping and the cache check all read Manifest, which
 * stays null until then. One shared coroutine updates every registered loader each frame and
 * reports their average progress. A variant bundle is swapped for the variant registered earliest
 * through AddVariant.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Object = UnityEngine.Object;
using com.telrania.dice.legends.model.config;
using com.telrania.dice.legends.service.assetmanagement.api;
using com.telrania.dice.legends.service.network.requsetbuilder;
using com.telrania.dice.legends.util;
using UnityEngine;

namespace com.telrania.dice.legends.service.assetmanagement
{
    public class AssetBundleProxy : IAssetBundleProxy
    {
        /// <summary>
        /// Loaders keyed by the name they were registered under: the remapped variant name for
        /// bundles and the caller's name for the manifest. An entry stays here until UnloadBundle
        /// removes it.
        /// </summary>
        private readonly IDictionary<string, IAssetBundleLoader> _assetBundles = new Dictionary<string, IAssetBundleLoader>();
        /// <summary>
        /// Dependency names per bundle, already remapped. The list is filled on a bundle's first
        /// load and read again on repeat loads and on unload.
        /// </summary>
        private readonly IDictionary<string, IList<string>> _dependencies = new Dictionary<string, IList<string>>();
        /// <summary>
        /// Variant suffixes in order of preference, where a lower index wins in RemapVariantName.
        /// </summary>
        private readonly IList<string> _variants = new List<string>();

        /// <summary>
        /// Non-null while LoadingLoop runs, so a second load does not start a second loop.
        /// </summary>
        private Coroutine _loadingRoutine;
        /// <summary>
        /// The last progress value dispatched, used to hold back changes smaller than 0.01.
        /// </summary>
        private float _loadingProgress;

        [Inject]
        public ICoroutineManager CoroutineManager { get; set; }

        [Inject]
        public ApplicationSignal.LoadingProgress LoadingProgress { get; set; }

        [Inject]
        public IRequestBuidler<AssetServiceRequestBuilder.RequestType> AssetServiceRequestBuilder { get; set; }

        public AssetBundleManifest Manifest { get; private set; }

        private IEnumerator LoadingLoop()
        {
            // Runs as long as any loader is registered, finished or not, because loaded bundles
            // stay in the dictionary until they are unloaded.
            while (_assetBundles.Any())
            {
                // Works on a copy, so the dictionary may change while loaders update without
                // breaking the enumeration.
                var loaders = _assetBundles.Values.ToList();

                foreach (var loader in loaders)
                {
                    loader.Update();
                }

                // The average over all loaders: three loaders at 1, 0.5 and 0 give 0.5.
                var progress = _assetBundles.Values.Sum(l => l.Progress) / _assetBundles.Values.Count;

                // A move from 0.50 to 0.505 is not dispatched, but a move from 0.50 to 0.52 is.
                if (Mathf.Abs(progress - _loadingProgress) >= 0.01f)
                {
                    _loadingProgress = progress;
                    LoadingProgress.Dispatch(progress);
                }

                yield return null;
            }

            // Clearing the handle lets the next LoadManifest or LoadBundle start a fresh loop.
            _loadingRoutine = null;
    
        }


        /// <summary>
        /// Gets already loaded asset-bundle.
        /// </summary>
        /// <param name="bundleName"></param>
        /// <returns></returns>
        /// <exception cref="ArgumentException"></exception>
        public AssetBundle GetAssetBundle(string bundleName)
        {
            try
            {
                // Only an unregistered name throws. A registered bundle that has not finished
                // returns the loader's Bundle as it currently stands.
                return _assetBundles[bundleName].Bundle;
            }
            catch (KeyNotFoundException)
            {
                throw new ArgumentException(string.Format("Bundle {0} wasn't loaded", bundleName));
            }
        }


        public IAssetLoader LoadManifest(string bundleName)
        {
            if (string.IsNullOrEmpty(bundleName))
            {
                throw new ArgumentException();
            }

            // An empty name makes FormatUrl return the platform folder URL, which is where the
            // manifest bundle is read from.
            var formattedUrl = FormatUrl(string.Empty);

            DlLogger.LogInfo(DlLogger.LogCategory.AssetBundle, "Loading asset bundle manifest from url: " + formattedUrl);

            Action<IAssetBundleLoader> callback = l =>
            {
                var assetBundle = l.Bundle;

                if (string.IsNullOrEmpty(l.Error))
                {
                    // Manifest is set only when the loader reports no error. On failure it keeps
                    // its previous value, which is null on the first call.
                    Manifest = assetBundle.LoadAsset<AssetBundleManifest>(AssetProviderContext.ManifestAssetName);
                }
                else
                {
                    DlLogger.LogError(l.Error);
                }
            };

            var loader = new AssetBundleLoader(formattedUrl, callback);

            // Registered under the caller's name with no reference taken. Dictionary.Add throws if
            // that name is already registered.
            _assetBundles.Add(bundleName, loader);

            _loadingRoutine = _loadingRoutine ?? CoroutineManager.StartCoroutine(LoadingLoop());

            return loader;
        }


        /// <summary>
        /// Returns the loader for a bundle and takes one reference on it, creating and registering
        /// the loader on first use. The dependency loaders come back through the out sequence. Each
        /// call needs one matching UnloadBundle.
        /// </summary>
        public IAssetBundleLoader LoadBundle(string bundleName, out IEnumerable<IAssetBundleLoader> dependencies)
        {
            if (string.IsNullOrEmpty(bundleName))
            {
                throw new ArgumentException();
            }

            // Remapping happens before the lookup, so a request for any variant of a bundle lands
            // on the entry of the preferred variant.
            RemapVariantName(ref bundleName);

            IAssetBundleLoader loader;

            if(!_assetBundles.TryGetValue(bundleName, out loader))
            {
                var formattedUrl = FormatUrl(bundleName);
                // The manifest hash is passed to the loader together with the URL, so Manifest
                // must already be loaded at this point.
                var hash = Manifest.GetAssetBundleHash(bundleName);

                loader = new AssetBundleLoader(formattedUrl, hash);

                _assetBundles.Add(bundleName, loader);

                _loadingRoutine = _loadingRoutine ?? CoroutineManager.StartCoroutine(LoadingLoop());

                // Dependencies are loaded, each taking one reference, only when this bundle is
                // first registered. They keep that reference until this bundle's count falls to
                // zero.
                dependencies = LoadBundleDependencies(bundleName);

                DlLogger.LogInfo(DlLogger.LogCategory.AssetBundle, string.Format("[AssetBundleProxy] Loading asset bundle. Name: \"{0}\"", bundleName));
            }
            else
            {
                // On a repeat load, the dependency loaders are looked up lazily when the caller
                // enumerates the sequence, and their counts are not raised again.
                dependencies = _dependencies[bundleName].Select(d => _assetBundles[d]);
            }

            // Raised for new and existing loaders alike, so n calls need n calls to UnloadBundle.
            loader.ReferencedCount++;

            return loader;
        }

        
        /// <summary>
        /// Loads each dependency named by the manifest through LoadBundle, so each one gets its own
        /// entry, its own reference and its own dependencies in turn. The name list is cached per
        /// bundle, with variant names remapped.
        /// </summary>
        private IEnumerable<IAssetBundleLoader> LoadBundleDependencies(string bundleName)
        {
            if (string.IsNullOrEmpty(bundleName))
            {
                throw new ArgumentException();
            }

            IList<string> dependencies;

            if (!_dependencies.TryGetValue(bundleName, out dependencies))
            {
                dependencies = Manifest.GetAllDependencies(bundleName).Select(d => { RemapVariantName(ref d); return d; }).ToList();
                _dependencies.Add(bundleName, dependencies);
            }

            var bundleLoaders = new List<IAssetBundleLoader>();

            foreach (string dependency in dependencies)
            {
                IEnumerable<IAssetBundleLoader> d;

                // The nested out sequence is discarded; the returned list holds one loader per
                // name in the dependency list.
                bundleLoaders.Add(LoadBundle(dependency, out d));
            }

            return bundleLoaders;
        }


        /// <summary>
        /// Releases one reference and ignores unknown names. Once the count is no longer positive,
        /// the dependencies are released first, the bundle is unloaded with Unload(false), which
        /// leaves already loaded assets in memory, and both dictionary entries are removed.
        /// </summary>
        public void UnloadBundle(string bundleName)
        {
            if (string.IsNullOrEmpty(bundleName))
            {
                throw new ArgumentException();
            }

            IAssetBundleLoader loader;

            if (!_assetBundles.TryGetValue(bundleName, out loader))
            {
                return;
            }

            // A count of 2 becomes 1 and the method returns. A count of 1 or 0 becomes 0 or -1 and
            // the bundle is unloaded.
            if (--loader.ReferencedCount > 0)
            {
                return;
            }

            UnloadDependencies(bundleName);

            // A loader without a Bundle is still removed from both dictionaries below.
            if (loader.Bundle != null)
            {
                loader.Bundle.Unload(false);
            }

            _assetBundles.Remove(bundleName);
            // With the list gone, a later load of this name reads the dependencies from the
            // manifest again.
            _dependencies.Remove(bundleName);

            DlLogger.LogInfo(DlLogger.LogCategory.AssetBundle, string.Format("[AssetBundleProxy] Asset bundle unloaded. Name: \"{0}\"", bundleName));
        }

        /// <summary>
        /// Calls UnloadBundle once for each cached dependency name, which releases the reference
        /// that LoadBundleDependencies took. A bundle with no cached list has nothing to release.
        /// </summary>
        private void UnloadDependencies(string bundleName)
        {
            if (string.IsNullOrEmpty(bundleName))
            {
                throw new ArgumentException();
            }

            IList<string> dependencies;

            if (!_dependencies.TryGetValue(bundleName, out dependencies))
            {
                return;
            }

            foreach (string dependency in dependencies)
            {
                UnloadBundle(dependency);
            }
        }

        /// <summary>
        /// Replaces a variant bundle name with the variant of the same base name whose suffix comes
        /// first in _variants. Names that are not in the manifest's variant list stay unchanged.
        /// For example, with variants "hd" then "sd" and manifest names "dice.sd" and "dice.hd", a
        /// request for "dice.sd" becomes "dice.hd". If none of the base name's suffixes is
        /// registered, the name is kept.
        /// </summary>
        private void RemapVariantName(ref string bundleName)
        {
            var allBundleNames = Manifest.GetAllAssetBundlesWithVariant();

            if (Array.IndexOf(allBundleNames, bundleName) == -1)
            {
                return;
            }

            // The text before the first dot is the base name to compare, and the second piece is
            // the variant suffix.
            var specifiedParts = bundleName.Split('.');
            
            var mostPreferredPartIndex = int.MaxValue;
            var mostPreferredBundleIndex = -1;

            for (int i = 0; i < allBundleNames.Length; i++)
            {
                var parts = allBundleNames[i].Split('.');
                
                if (parts[0] != specifiedParts[0])
                {
                    continue;
                }

                var index = _variants.IndexOf(parts[1]);

                // Because only a strictly smaller index replaces the current choice, the
                // earliest-registered variant wins. A suffix that is not registered is skipped.
                if (index == -1 || index >= mostPreferredPartIndex)
                {
                    continue;
                }

                mostPreferredPartIndex = index;
                mostPreferredBundleIndex = i;
            }

            if (mostPreferredBundleIndex != -1)
            {
                bundleName = allBundleNames[mostPreferredBundleIndex];
            }

        }

        public void UnloadUnusedBundles()
        {
            // A snapshot is taken because UnloadBundle changes the dictionary. Each listed count
            // drops to -1 and the bundle is unloaded, while a name already removed as a dependency
            // is ignored by UnloadBundle.
            var unusedBundles = _assetBundles.Where(kvp => kvp.Value.ReferencedCount == 0).Select(kvp => kvp.Key).ToList();

            foreach (string unusedBundle in unusedBundles)
            {
                UnloadBundle(unusedBundle);
            }
        }

        public void AddVariant(string variant)
        {
            _variants.Add(variant);
        }

        /// <summary>
        /// Appends "/platform/{platform}/quality/{quality}" to the versioned base URL, then "/" and
        /// the name when the name is not empty. An empty or null name gives the folder URL used for
        /// the manifest.
        /// </summary>
        public string FormatUrl(string bundleName)
        {
            var baseUrl = AssetServiceRequestBuilder.CreateRequest(com.telrania.dice.legends.model.config.AssetServiceRequestBuilder.RequestType.AssetBundle).Build();

            baseUrl = UrlUtil.Combine(baseUrl, "version/0.4.1");

            var platformUrl = string.Format("{0}/platform/{1}/quality/{2}", baseUrl, RuntimeConfig.CurrentPlatform, RuntimeConfig.CurrentQuality);

            return string.IsNullOrEmpty(bundleName) ? platformUrl : platformUrl + "/" + bundleName;
        }


        public string FormatSceneAssetBundleName(string sceneName)
        {
            // "Arena" gives "scene_arena"; a null name throws.
            return "scene_" + sceneName.ToLower();
        }

        public bool IsBundleLoading(string bundle)
        {
            IAssetBundleLoader loader;

            // Loading means the name is registered, there is no Bundle yet and Error is null. A
            // failed loader is neither loading nor loaded.
            return _assetBundles.TryGetValue(bundle, out loader) && loader.Bundle == null && loader.Error == null;
        }
        
        public bool IsBundleLoaded(string bundle)
        {
            IAssetBundleLoader loader;

            return _assetBundles.TryGetValue(bundle, out loader) && loader.Bundle != null;
        }

        public bool IsBundleCached(string bundle)
        {
            // Checks Unity's cache for this URL and the manifest hash without registering or
            // downloading anything. The name is used as given, with no variant remapping.
            return Caching.IsVersionCached(FormatUrl(bundle), Manifest.GetAssetBundleHash(bundle));
        }
    }
}

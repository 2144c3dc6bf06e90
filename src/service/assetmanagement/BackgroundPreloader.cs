/*
 * Downloads the bundles of scenes that are not yet in Unity's cache, one at a time in a coroutine.
 * Each bundle is released as soon as it and its dependencies have loaded or failed, so it stays
 * loaded only if something else holds a reference.
 */
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using com.telrania.dice.legends.service.assetmanagement.api;

namespace com.telrania.dice.legends.service.assetmanagement
{
    public class BackgroundPreloader : IBackgroundPreloader
    {
        [Inject]
        public IAssetBundleProxy AssetBundleProxy { get; set; }

        [Inject]
        public ICoroutineManager CoroutineManager { get; set; }

        public void PreloadScenes(IEnumerable<string> sceneNames)
        {
            // The list is built at once, so this cache check happens at call time.
            var uncachedNames = sceneNames
                .Select(n => AssetBundleProxy.FormatSceneAssetBundleName(n))
                .Where(s => !AssetBundleProxy.IsBundleCached(s))
                .ToList();

            CoroutineManager.StartCoroutine(LoadingHandler(uncachedNames));
        }

        private IEnumerator LoadingHandler(IEnumerable<string> bundleNames)
        {
            var loaders = new List<IAssetBundleLoader>();

            // The cache is checked again as the loop reaches each name, because an earlier
            // download may have cached it in the meantime.
            foreach (var bundleName in bundleNames.Where(n => !AssetBundleProxy.IsBundleCached(n)))
            {
                IEnumerable<IAssetBundleLoader> dependencyLoaders;

                var assetBundleLoader = AssetBundleProxy.LoadBundle(bundleName, out dependencyLoaders);

                loaders.Add(assetBundleLoader);
                loaders.AddRange(dependencyLoaders);

                while (loaders.Any(l => l.Bundle == null && string.IsNullOrEmpty(l.Error)))
                {
                    yield return null;
                }

                AssetBundleProxy.UnloadBundle(bundleName);

                // Cleared so that the next bundle waits only on its own loaders.
                loaders.Clear();
            }
        }
    }
}

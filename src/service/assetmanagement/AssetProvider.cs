/*
 * Loads assets and scenes either from asset bundles through IAssetBundleProxy or from Resources
 * and build scenes, and reports results through callbacks. A bundle load runs as a coroutine: it
 * takes a bundle reference, waits until the bundle and its dependencies have loaded or failed,
 * uses the bundle and then releases the reference. A scene is loaded from a bundle only when Unity
 * cannot load it directly, and every scene load ends by unloading unused Resources.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Object = UnityEngine.Object;
using com.telrania.dice.legends.service.assetmanagement.api;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace com.telrania.dice.legends.service.assetmanagement
{
    public class AssetProvider : IAssetProvider
    {
        /// <summary>
        /// Hashes of assets currently being loaded from bundles. It is a list, so two concurrent
        /// loads of the same asset add it twice, and IsAssetLoading stays true until both finish.
        /// </summary>
        private readonly IList<int> _loadingAssets = new List<int>();

        [Inject]
        public IAssetBundleProxy AssetBundleProxy { get; set; }

        [Inject]
        public ICoroutineManager CoroutineManager { get; set; }

        public void LoadAsset<T>(string assetName, string assetBundleName, Action<T> onComplete) where T : Object
        {
            CoroutineManager.StartCoroutine(LoadAssetFromBundle<T>(assetName, assetBundleName, onComplete));
        }

        /// <summary>
        /// The reference taken by LoadBundle is released on both the failure path and the success
        /// path.
        /// </summary>
        private IEnumerator LoadAssetFromBundle<T>(string assetName, string assetBundleName, Action<T> onComplete) where T : Object
        {
        
            
            IEnumerable<IAssetBundleLoader> dependencyLoaders;

            var assetBundleLoader = AssetBundleProxy.LoadBundle(assetBundleName, out dependencyLoaders);
            
            var loaders = dependencyLoaders.ToList();
            loaders.Add(assetBundleLoader);

            _loadingAssets.Add(GetAssetHash(assetName, assetBundleName));

            // Waits while any loader has neither a bundle nor an error.
            while (loaders.Any(l => l.Bundle == null && l.Error == null))
            {
                yield return null;
            }

            // One failed dependency fails the whole load, and onComplete then receives null.
            if (loaders.Any(l => l.Bundle == null))
            {
                _loadingAssets.Remove(GetAssetHash(assetName, assetBundleName));
                AssetBundleProxy.UnloadBundle(assetBundleName);
                onComplete(null);
                yield break;
            }

            var loadAssetRequest = assetBundleLoader.Bundle.LoadAssetWithSubAssetsAsync<T>(assetName);

            yield return loadAssetRequest;

            // onComplete runs before the bundle reference is released below.
            onComplete((T) loadAssetRequest.asset);

            _loadingAssets.Remove(GetAssetHash(assetName, assetBundleName));
            
            AssetBundleProxy.UnloadBundle(assetBundleName);
        }

        /// <summary>
        /// The bundle name comes from FormatSceneAssetBundleName. If that throws, for example on a
        /// null name, the coroutine logs the error and ends without loading anything.
        /// </summary>
        private IEnumerator LoadSceneFromBundle(string sceneName)
        {
            string bundleName;

            try
            {
                bundleName = AssetBundleProxy.FormatSceneAssetBundleName(sceneName);
            }
            catch (Exception)
            {
                Debug.LogError("Scene asset bundle not found. Scene name: " + sceneName);
                yield break;
            }

            IEnumerable<IAssetBundleLoader> dependencyLoaders;

            var assetBundleLoader = AssetBundleProxy.LoadBundle(bundleName, out dependencyLoaders);

            var loaders = dependencyLoaders.ToList();
            loaders.Add(assetBundleLoader);

            while (loaders.Any(l => l.Bundle == null && string.IsNullOrEmpty(l.Error)))
            {
                yield return null;
            }

            if (loaders.Any(l => l.Bundle == null))
            {
                Debug.LogError("Scene asset bundle failed to load. Scene name: " + sceneName);
                AssetBundleProxy.UnloadBundle(bundleName);
                yield break;
            }

            // The bundle reference is held until the scene finishes loading and is released
            // afterwards.
            yield return SceneManager.LoadSceneAsync(sceneName);

            AssetBundleProxy.UnloadBundle(bundleName);
        }

        /// <summary>
        /// Synchronous: onComplete runs before this method returns, and receives null when
        /// Resources has no matching asset.
        /// </summary>
        public void LoadAsset<T>(string assetPath, Action<T> onComplete) where T : Object
        {
            var asset = Resources.Load<T>(assetPath);
            onComplete(asset);
        }

        public void LoadSceneAsync(string sceneName, Action onComplete)
        {
            // Switches to the loading scene synchronously first, which replaces the current scene,
            // and then loads the target scene in the background.
            SceneManager.LoadScene(Scene.Loading.ToString());

            CoroutineManager.StartCoroutine(LoadingSceneCoroutine(sceneName, onComplete));
        }

        public void LoadScene(string sceneName)
        {
            SceneManager.LoadScene(sceneName);
        }

        public void LoadSceneInBackground(string sceneName, Action onComplete)
        {
            CoroutineManager.StartCoroutine(LoadingSceneCoroutine(sceneName, onComplete));
        }

        public bool IsAssetLoading(string assetName, string assetBundleName)
        {
            return _loadingAssets.Contains(GetAssetHash(assetName, assetBundleName));
        }

        private IEnumerator LoadingSceneCoroutine(string sceneName, Action onComplete)
        {
            // Scenes that Unity can load directly skip the bundle path; the rest are loaded from
            // their "scene_" bundle.
            if (!Application.CanStreamedLevelBeLoaded(sceneName))
            {
                yield return CoroutineManager.StartCoroutine(LoadSceneFromBundle(sceneName));   
            }
            else
            {
                yield return SceneManager.LoadSceneAsync(sceneName); 
            }

            // Runs on either path, even after a failed bundle load, before the optional callback.
            Resources.UnloadUnusedAssets();

            if (onComplete != null)
            {
                onComplete();
            }
        }
        
        private int GetAssetHash(string assetName, string bundleName)
        {
            // The XOR of the two string hashes, so swapping the two strings gives the same value.
            return assetName.GetHashCode() ^ bundleName.GetHashCode();
        }
    }
}

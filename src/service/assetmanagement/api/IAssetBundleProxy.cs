/*
 * Front for Unity asset bundles. It loads the manifest and individual bundles, and LoadBundle also
 * hands back the loaders of a bundle's dependencies through an out parameter. It unloads bundles
 * one by one or all unused ones at once, registers variants, and builds URLs and scene bundle
 * names. It also answers loading, loaded and cached queries by bundle name.
 */
using System.Collections.Generic;
using UnityEngine;

namespace com.telrania.dice.legends.service.assetmanagement.api
{
    public interface IAssetBundleProxy
    {
        AssetBundle GetAssetBundle(string bundleName);
        AssetBundleManifest Manifest { get; }
        IAssetLoader LoadManifest(string bundleName);
        IAssetBundleLoader LoadBundle(string bundleName, out IEnumerable<IAssetBundleLoader> dependencies);
        void UnloadBundle(string bundleName);
        void UnloadUnusedBundles();
        void AddVariant(string variant);
        string FormatUrl(string bundleName);
        string FormatSceneAssetBundleName(string sceneName);

        bool IsBundleLoading(string bundle);
        bool IsBundleLoaded(string bundle);
        bool IsBundleCached(string bundle);
  }
}

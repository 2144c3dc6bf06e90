/*
 * Holds shared asset-loading settings: the name of the manifest asset that AssetBundleProxy loads,
 * a settable base download URL, and a mapping from a Unity platform to its bundle folder name.
 */
using System;
using UnityEngine;

namespace com.telrania.dice.legends.service.assetmanagement
{
    public class AssetProviderContext
    {
        public const String ManifestAssetName = "AssetBundleManifest";

        public static string BaseDownloadingURL { get; set; }

        public static string GetPlatformFolderForAssetBundles(RuntimePlatform platform)
        {
            switch (platform)
            {
                case RuntimePlatform.Android:
                    return "Android";
                case RuntimePlatform.IPhonePlayer:
                    return "iOS";
                case RuntimePlatform.WindowsPlayer:
					return "Windows";
                case RuntimePlatform.OSXPlayer:
					return "OSX";
                case RuntimePlatform.WebGLPlayer:
                    return "WebGL";
                default:
                    // Any other platform, including the editor, gives null.
                    return null;
            }
        }
    }
}

/*
 * An asset loader that also exposes the loaded Unity AssetBundle and a settable reference count.
 */
using UnityEngine;

namespace com.telrania.dice.legends.service.assetmanagement.api {
    public interface IAssetBundleLoader : IAssetLoader {
      AssetBundle Bundle { get; }
      int ReferencedCount { get; set; }
    }
}

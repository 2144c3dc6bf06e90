/*
 * Holds what one popup needs: the asset to load, the payload handed to it, how it appears, and the
 * prefab and container it uses. The shared AssetNameIdComparer counts two instances as the same
 * popup when their runtime type, AssetName and Id all match.
 */
using System.Collections.Generic;
using strange.framework.api;
using UnityEngine;

namespace com.telrania.dice.legends.view.overlay.popup {
  public class PopupData {
    public PopupData() {}

    public PopupData(string assetName, object payload) {
      AssetName = assetName;
      Payload = payload;
    }

    private static readonly IEqualityComparer<PopupData> AssetNameIdComparerInstance = new AssetNameIdEqualityComparer();

    public string AssetName { get; set; }

    public string AssetBundleName { get; set; }

    public DialogContainer.AppearMode AppearMode { get; set; }

    public object Payload { get; set; }

    public GameObject Prefab { get; set; }

    public Transform Container { get; set; }

    public int Id { get; set; }

    /// <summary>
    /// Copies only AssetName and Payload; Id, AssetBundleName, AppearMode, Prefab and Container
    /// keep their current values.
    /// </summary>
    public void UpdateFrom(PopupData data) {
      AssetName = data.AssetName;
      Payload = data.Payload;
    }

    public static IEqualityComparer<PopupData> AssetNameIdComparer {
      get { return AssetNameIdComparerInstance; }
    }

    private sealed class AssetNameIdEqualityComparer : IEqualityComparer<PopupData> {
      public AssetNameIdEqualityComparer() {}

      public bool Equals(PopupData x, PopupData y) {
        if (ReferenceEquals(x, y)) return true;
        if (ReferenceEquals(x, null)) return false;
        if (ReferenceEquals(y, null)) return false;
        // Runtime types must match exactly, so a subclass instance never equals a plain PopupData
        // with the same name and Id.
        if (x.GetType() != y.GetType()) return false;
        return string.Equals(x.AssetName, y.AssetName) && x.Id == y.Id;
      }

      public int GetHashCode(PopupData obj) {
        unchecked {
          // Overflow wraps under unchecked. A null AssetName counts as 0, so a null name with Id 5
          // hashes to 5.
          return ((obj.AssetName != null ? obj.AssetName.GetHashCode() : 0) * 397) ^ (obj.Id);
        }
      }
    }
  }
}

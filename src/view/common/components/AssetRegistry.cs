/*
 * Maps asset names to their path and asset bundle. On enable, it deserializes a stored byte array
 * into AssetMetaData records once and indexes them by name. Both lookups throw with the asset name
 * when the name is missing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using IO = System.IO;

namespace com.telrania.dice.legends.view.common.components {
    public class AssetRegistry : ScriptableObject, api.IAssetRegistry {
        [SerializeField, HideInInspector]
        private byte[] _serializedAssetData;

        private IDictionary<string, AssetMetaData> _dictionary;

        public void OnEnable() {
            // Deserialization happens only the first time; later enables reuse the dictionary.
            if (_dictionary != null) {
                return;
            }

            AssetMetaData[] assets;
            using (var memStream = new IO.MemoryStream()) {
                memStream.Write(_serializedAssetData, 0, _serializedAssetData.Length);
                memStream.Position = 0;

                var binForm = new BinaryFormatter();
                // The bytes must hold a BinaryFormatter-serialized AssetMetaData array, or this
                // cast throws.
                assets = (AssetMetaData[]) binForm.Deserialize(memStream);
            }

            // ToDictionary throws ArgumentException if two records share a name.
            _dictionary = assets.ToDictionary(d => d.Name, d => d);
        }

		public string GetAssetPath(string assetName) {
		    // The KeyNotFoundException is replaced with a message naming the asset, and it is not
		    // kept as the inner exception.
		    try {
		        return _dictionary[assetName].Path;
		    } catch (KeyNotFoundException) {
                throw new Exception("Asset not found. " + assetName);
            }
		}

        public string GetAssetBundle(string assetName) {
            try {
                return _dictionary[assetName].AssetBundle;
            } catch (KeyNotFoundException) {
                throw new Exception("Asset not found. " + assetName);
            }
		}
    }
}

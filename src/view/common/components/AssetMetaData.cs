using System;

namespace com.telrania.dice.legends.view.common.components {
    /// <summary>
    /// Where an asset is found: its path and the asset bundle holding it. Kept serialized in the
    /// asset registry.
    /// </summary>
    [Serializable]
    public class AssetMetaData {
        private string _name;
        private string _path;
        private string _assetBundle;

        public AssetMetaData(string name, string path, string assetBundle) {
            _name = name;
            _path = path;
            _assetBundle = assetBundle;
        }

        public string Name {
            get { return _name; }
        }

        public string Path {
            get { return _path; }
        }

        public string AssetBundle {
            get { return _assetBundle; }
        }
    }
}

/*
 * A pollable load: Update returns a bool, alongside a float progress, an error string and a
 * Complete event carrying the loaded object.
 */
using System;

namespace com.telrania.dice.legends.service.assetmanagement.api {
    public interface IAssetLoader {
        event Action<object> Complete;
        float Progress { get; }
        string Error { get; }

        bool Update();
    }
}

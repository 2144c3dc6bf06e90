/*
 * Takes a sequence of scene names to preload; the call returns nothing and has no callback.
 */
using System.Collections.Generic;

namespace com.telrania.dice.legends.service.assetmanagement.api
{
    public interface IBackgroundPreloader
    {
        void PreloadScenes(IEnumerable<string> sceneNames);
    }
}

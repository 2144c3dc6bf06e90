/*
 * Starts loading the injected common asset bundle and its dependency bundles, and keeps the
 * command retained until every loader has finished or reported an error. Execute does nothing if
 * the bundle is already loading or already loaded. Otherwise LoadingComplete runs on each loader's
 * Complete event and releases the command once no loader is still pending.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using com.telrania.dice.legends.service.assetmanagement.api;
using strange.extensions.command.impl;

namespace com.telrania.dice.legends.controller.preloader
{
    public class PreloadCommonAssetBundleCommand : Command
    {
        private List<IAssetBundleLoader> _loaders;

        [Inject] public IAssetBundleProxy AssetBundleProxy { get; set; }
        [Inject(ApplicationContext.Variable.CommonAssetBundle)] public string AssetBundleName { get; set; }

        public override void Execute()
        {
            if (AssetBundleProxy.IsBundleLoading(AssetBundleName) || AssetBundleProxy.IsBundleLoaded(AssetBundleName))
            {
                return;
            }

            Retain();

            IEnumerable<IAssetBundleLoader> depsLoaders;
            var loader = AssetBundleProxy.LoadBundle(AssetBundleName, out depsLoaders);
            // The main bundle loader is added after its dependency loaders, so one list covers
            // every Complete event the command waits for.
            _loaders = new List<IAssetBundleLoader>(depsLoaders) {loader};
            foreach (var l in _loaders)
            {
                l.Complete += LoadingComplete;
            }
        }

        private void LoadingComplete(object o)
        {   
            // A loader counts as pending while its progress is below 1 and it has no error, so a
            // loader that has failed counts as done.
            if (_loaders.Any(l => l.Progress < 1.0f && string.IsNullOrEmpty(l.Error)))
            {
                return;
            }
            foreach (var l in _loaders)
            {
                l.Complete -= LoadingComplete;
            }

            Release();
        }
    }
}

/*
 * Loads Unity objects of type T, either by asset name within a named bundle or by a single path,
 * and hands the result to a callback. It can also tell whether a named asset in a bundle is
 * loading. Scenes load through three entry points: two take a completion callback, and LoadScene
 * takes none.
 */
using System;
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.model.user.api;
using UnityEngine;

namespace com.telrania.dice.legends.service.assetmanagement.api
{
    public interface IAssetProvider
    {
        void LoadAsset<T>(string assetName, string assetBundleName, Action<T> onComplete) where T : UnityEngine.Object;
        void LoadAsset<T>(string assetPath, Action<T> onComplete) where T : UnityEngine.Object;
        bool IsAssetLoading(string assetName, string assetBundleName);
        void LoadSceneAsync(string sceneName, Action onComplete);
		void LoadScene(string sceneName);
        void LoadSceneInBackground(string sceneName, Action onComplete);
    }
}

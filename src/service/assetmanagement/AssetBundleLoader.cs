/*
 * Polls a Unity WWW asset-bundle download through repeated Update calls. The first poll after the
 * download finishes stores either the bundle or an error message. It then calls the constructor
 * callback, raises Complete and disposes the request.
 */
using System;

using com.telrania.dice.legends.service.assetmanagement.api;

using UnityEngine;

namespace com.telrania.dice.legends.service.assetmanagement
{
	public class AssetBundleLoader : IAssetBundleLoader
	{
		private readonly WWW _www;
		private readonly Action<IAssetBundleLoader> _onComplete;

		public event Action<object> Complete;

		public float Progress { get; private set; }

		public AssetBundle Bundle { get; private set; }

		public string Error { get; private set; }

		public int ReferencedCount { get; set; }

		public AssetBundleLoader(string name, Hash128 hash)
		{
			_www = WWW.LoadFromCacheOrDownload(name, hash);
		}

		public AssetBundleLoader(string name, Action<IAssetBundleLoader> onComplete)
		{
			_www = new WWW(name);
			_onComplete = onComplete;
		}


		public AssetBundleLoader(string name)
		{
			_www = new WWW(name);
		}

		public bool Update()
		{
			// Once a bundle or error is stored, later calls return at once without touching the
			// disposed request.
			if (Bundle != null || Error != null) {
				return true;
			}

			if (_www.isDone) {
				Progress = 1.0f;

				if (string.IsNullOrEmpty(_www.error)) {
					Bundle = _www.assetBundle;
				} else {
					Error = FormatErrorMessage(_www);
				}

				if (_onComplete != null) {
					_onComplete(this);
				}

				if (Complete != null) {
					// Listeners get null when the download failed.
					Complete(Bundle);
				}

				_www.Dispose();
				return true;
			}

			Progress = _www.progress;

			return false;
		}

		private static string FormatErrorMessage(WWW www)
		{
			return www.error + " " + www.url;
		}
	}
}

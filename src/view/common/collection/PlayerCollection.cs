/*
 * Holds the on-screen list item views and loads their profile pictures. SetSize grows or shrinks
 * the item list, and the separators between items, through the factory found in Awake. LoadImages
 * gives each item a cached texture or the default one, and starts a download for each image URL
 * not yet seen. When a download ends, it stores the result and pushes it to every item showing
 * that URL.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using com.telrania.dice.legends.view.common.collection.api;

namespace com.telrania.dice.legends.view.common.collection {
    [RequireComponent(typeof(IGameObjectFactory))]
    public class PlayerCollection : strange.extensions.mediation.impl.View {
        [SerializeField]
        private GameObject _userContainerPrefab;

        [SerializeField]
        private GameObject _separatorPrefab;

        [SerializeField]
        private Transform _userContainer;

        private IGameObjectFactory _gameObjectFactory;

        /// <summary>
        /// Maps image URL to texture. A null value means a download for that URL has started but
        /// not finished.
        /// </summary>
        private readonly IDictionary<string, Texture2D> _imageCache = new Dictionary<string, Texture2D>();

        private readonly IList<GameObject> _separators = new List<GameObject>();

        /// <summary>
        /// Item views in display order. ScrollableListView builds its own map from these.
        /// </summary>
        public readonly IList<IPlayerListItemView> UserContainers = new List<IPlayerListItemView>();

        public Texture2D DefaultImage { get; set; }

        public GameObject UserContainerPrefab {
			get { return _userContainerPrefab; }
		}

        protected override void Awake() {
            base.Awake();
            _gameObjectFactory = GetComponent<IGameObjectFactory>();
        }

        /// <summary>
        /// Growing creates one item per missing index, and a separator with each new item except
        /// the one at index count - 1. For example, 0 to 3 makes three items and two separators.
        /// Shrinking removes items from the end, together with the separator at the same index when
        /// one exists.
        /// </summary>
        public void SetSize(int count) {
            for (int i = UserContainers.Count; i < count; i++) {
                var userContainer = _gameObjectFactory.Create(_userContainerPrefab, _userContainer, true).GetComponent<IPlayerListItemView>();
                UserContainers.Add(userContainer);
                if(_separatorPrefab != null && i < count - 1) {
                    _separators.Add(_gameObjectFactory.Create(_separatorPrefab, _userContainer, true));
                }
            }
            
            for (int i = UserContainers.Count; i > count; i--) {
                var userContainer = UserContainers[i - 1];
                UserContainers.Remove(userContainer);
                _gameObjectFactory.DestroyInstance(_userContainerPrefab, userContainer.GameObject);

                if (_separatorPrefab != null && i - 1 < _separators.Count) {
                    var separator= _separators[i - 1];
                    _separators.Remove(separator);
                    _gameObjectFactory.DestroyInstance(_separatorPrefab, separator);
                }
            }
        }

        /// <summary>
        /// Items with a UserId of zero or less are skipped.
        /// </summary>
        public void LoadImages() {
            foreach (var container in UserContainers.Where(c => c.UserId > 0)) {
                Texture2D image;
                if (container.ImageUrl != null && _imageCache.TryGetValue(container.ImageUrl, out image)) {
                    // A cached null means the download is still pending, so the default shows
                    // until DownloadImage updates the item.
                    container.SetImage(image ?? DefaultImage);
                } else {
                    if (!string.IsNullOrEmpty(container.ImageUrl)) {
                        container.SetImage(DefaultImage);
                        // StartCoroutine runs DownloadImage up to its first yield, so the cache
                        // entry exists before the loop reaches a later item with the same URL.
                        // That item then takes the cached branch instead of starting a second
                        // download.
                        StartCoroutine(DownloadImage(container.ImageUrl));
                    } else {
                        container.SetImage(DefaultImage);
                    }
                }
            }
        }

        /// <summary>
        /// The null placeholder is added before the request starts. Dictionary.Add throws if the
        /// URL is already a key.
        /// </summary>
        private IEnumerator DownloadImage(string url) {
            _imageCache.Add(url, null);

            var www = new WWW(url);
            while (!www.isDone) {
                yield return null;
            }

            Texture2D sprite;
            // On failure the default image is cached under the URL, so later LoadImages calls
            // reuse it and do not request that URL again.
            if (string.IsNullOrEmpty(www.error)) {
                sprite = www.texture;
            } else {
                sprite = DefaultImage;
                Debug.LogErrorFormat("Error loading Image: {0}", www.url);
            }

            _imageCache[url] = sprite;

            // Matches by URL rather than by item, so items bound to that URL after the download
            // began are updated as well.
            foreach (var container in UserContainers.Where(c => url.Equals(c.ImageUrl))) {
                container.SetImage(sprite);
            }
        }
    }
}

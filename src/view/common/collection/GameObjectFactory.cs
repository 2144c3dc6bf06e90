/*
 * Creates instances of prefabs and optionally recycles them. A poolable prefab gets a stack of
 * inactive instances: Create pops from it before instantiating, and DestroyInstance deactivates an
 * instance and pushes it back instead of destroying it. A second map records each instance's
 * prefab, so callers can release an instance without naming the prefab.
 */
using System.Collections.Generic;
using UnityEngine;
using com.telrania.dice.legends.view.common.collection.api;

namespace com.telrania.dice.legends.view.common.collection {   
    public class GameObjectFactory : MonoBehaviour, IGameObjectFactory {
        /// <summary>
        /// A prefab's key appears here on its first poolable Create, and its presence is what makes
        /// DestroyInstance pool rather than destroy.
        /// </summary>
        private readonly IDictionary<GameObject, Stack<GameObject>> _poolMap = new Dictionary<GameObject, Stack<GameObject>>();
        /// <summary>
        /// Filled for pooled and non-pooled instances alike, so the one-argument DestroyInstance
        /// can find the prefab.
        /// </summary>
        private readonly IDictionary<GameObject, GameObject> _prefabMap = new Dictionary<GameObject, GameObject>();
        
        public GameObject Create(GameObject prefab, Transform parent, bool isPoolable) {
            GameObject instance;
            if (isPoolable) {
                if (!TryGetFromPool(prefab, out instance)) {
                    instance = Instantiate(prefab, parent, false);
                    // The stack starts empty; it only fills as instances are handed back.
                    if (!_poolMap.ContainsKey(prefab)) {
                        _poolMap.Add(prefab, new Stack<GameObject>());
                    }
                }
            } else {
                instance = Instantiate(prefab, parent, false);
            }

            _prefabMap[instance] = prefab;

            return instance;
        }

        public void DestroyInstance(GameObject prefab, GameObject instance) {
            Stack<GameObject> pool;
            // The choice depends only on the prefab. Once any poolable instance of a prefab has
            // been created, every instance released with that prefab is deactivated and stacked.
            if (_poolMap.TryGetValue(prefab, out pool)) {
                instance.SetActive(false);
                pool.Push(instance);
            } else {
                Destroy(instance);
            }
        }

        public void DestroyInstance(GameObject instance) {
            GameObject prefab;
            if (_prefabMap.TryGetValue(instance, out prefab)) {
                DestroyInstance(prefab, instance);
            } else {
                Destroy(instance);
            }
        }

        /// <summary>
        /// Pops the most recently returned instance and reactivates it. It returns false when the
        /// prefab has no pool or its pool is empty.
        /// </summary>
        private bool TryGetFromPool(GameObject prefab, out GameObject instance) {
            Stack<GameObject> pool;
            if (_poolMap.TryGetValue(prefab, out pool)) {
                if (pool.Count > 0) {
                    instance = pool.Pop();
                    instance.SetActive(true);
                    return true;
                }
            }

            instance = null;
            return false;
        }
    }
}

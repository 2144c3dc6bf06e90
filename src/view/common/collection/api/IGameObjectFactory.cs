/*
 * Creates GameObjects from a prefab under a parent transform, with a flag for pooling. Instances
 * are destroyed either given the prefab as well or on their own.
 */
using UnityEngine;

namespace com.telrania.dice.legends.view.common.collection.api
{
    public interface IGameObjectFactory
    {
        GameObject Create(GameObject prefab, Transform parent, bool isPoolable);
        void DestroyInstance(GameObject prefab, GameObject instance);
        void DestroyInstance(GameObject instance);
    }
}

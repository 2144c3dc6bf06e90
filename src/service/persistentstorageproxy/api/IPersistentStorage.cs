/*
 * Storage by key with generic load and save. TKey is contravariant, and RemoveData carries a value
 * type parameter even though it receives only a key.
 */
namespace com.telrania.dice.legends.service.persistentstorageproxy.api
{
    public interface IPersistentStorage<in TKey>
    {
        bool HasKey(TKey key);
        TValue LoadData<TValue>(TKey key);
        void SaveData<TValue>(TKey key, TValue value);
        void RemoveData<TValue>(TKey key);
    }
}

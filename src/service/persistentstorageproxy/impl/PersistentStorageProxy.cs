/*
 * Stores and reads values keyed by DataKey, choosing the backend from the requested type. int,
 * float, string and bool go to Unity PlayerPrefs under the key's name, while ISerializable,
 * IEnumerable and [Serializable] types are written with BinaryFormatter to a file named after the
 * key in a storage folder. Each public call turns the key into its name and hands the type to a
 * private dispatcher that tries an exact type entry, then the first assignable entry, then the
 * Serializable attribute. The folder path is resolved once in the constructor and kept in
 * PlayerPrefs. When a file read fails with an IsolatedStorageException, two known entries are
 * moved to the Android files directory and the read is retried.
 */
using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System.Collections;
using com.telrania.dice.legends.service.persistentstorageproxy.api;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System.IO.IsolatedStorage;

namespace com.telrania.dice.legends.service.persistentstorageproxy.impl
{
	public class PersistentStorageProxy: IPersistentStorage<DataKey>
    {
        /// <summary>
        /// Set by injection after the constructor has run; only saves that must wait for a missing
        /// storage folder use it, and the constructor's own string save goes to PlayerPrefs without
        /// it.
        /// </summary>
        [Inject]
        public ICoroutineManager CoroutineManager { get; set; }

        /// <summary>
        /// Dispatch tables keyed by value type; the private LoadData, SaveData and RemoveData look
        /// up an exact match first, then any key the requested type is assignable to.
        /// </summary>
        private readonly IDictionary<Type, Func<String, object>> _readMethods;
        private readonly IDictionary<Type, Action<string, object>> _writeMethods;
        private readonly IDictionary<Type, Action<string>> _removeMethods;

        private readonly IFormatter _formatter;
        private string _localStoragePath;
        /// <summary>
        /// True while MigrateCache runs, so an IsolatedStorageException hit during migration is
        /// rethrown instead of starting another migration.
        /// </summary>
        private bool _migrating;

        public PersistentStorageProxy()
        {
            _formatter = new BinaryFormatter();
            // bool is kept as an int: true is written as 1 and false as 0, and any nonzero int
            // reads back as true.
            _readMethods = new Dictionary<Type, Func<string, object>>
            {
                {typeof (int), key => PlayerPrefs.GetInt(key)},
                {typeof (float), key => PlayerPrefs.GetFloat(key)},
                {typeof (string), key => PlayerPrefs.GetString(key)},
                {typeof (bool), key => Convert.ToBoolean(PlayerPrefs.GetInt(key))},
                {typeof (ISerializable), GetObject},
                {typeof (IEnumerable), GetObject}
            };
            _writeMethods = new Dictionary<Type, Action<string, object>>
            {
                {typeof (int), (key, value) => PlayerPrefs.SetInt(key, (int) value)},
                {typeof (float), (key, value) => PlayerPrefs.SetFloat(key, (float) value)},
                {typeof (string), (key, value) => PlayerPrefs.SetString(key, (string) value)},
                {typeof (bool), (key, value) => PlayerPrefs.SetInt(key, Convert.ToInt32((bool) value))},
                {typeof (ISerializable), SetObject},
                {typeof (IEnumerable), SetObject}
            };
            _removeMethods = new Dictionary<Type, Action<string>>
            {
                {typeof (int), PlayerPrefs.DeleteKey},
                {typeof (float), PlayerPrefs.DeleteKey},
                {typeof (string), PlayerPrefs.DeleteKey},
                {typeof (bool), PlayerPrefs.DeleteKey},
                {typeof (ISerializable), RemoveFile},
                {typeof (IEnumerable), RemoveFile}
            };

            // The tables above must exist first, because LoadData and SaveData use them. The path
            // is taken from an earlier save, else from persistentDataPath, else from the Android
            // files directory, and a newly chosen path is saved so later runs reuse it; as a
            // string it lives in PlayerPrefs, so reading it never depends on itself.
            if (PlayerPrefs.HasKey(DataKey.LocalStoragePath.ToString()))
            {
                _localStoragePath = LoadData<string>(DataKey.LocalStoragePath);
            }
            else if (!String.IsNullOrEmpty(Application.persistentDataPath))
            {
                _localStoragePath = Application.persistentDataPath;
                SaveData(DataKey.LocalStoragePath, _localStoragePath);
            }
            else
            {
                _localStoragePath = GetCanonicalPath();
                SaveData(DataKey.LocalStoragePath, _localStoragePath);
            }
        }

        #region IPersistentStorage

        public bool HasKey(DataKey dataKey)
        {
            // Works without knowing the value type: a PlayerPrefs entry or a file named after the
            // key both count.
            return PlayerPrefs.HasKey(dataKey.ToString())
                   || new FileInfo(FormatFilePath(dataKey.ToString())).Exists;
        }

        public TValue LoadData<TValue>(DataKey dataKey)
        {
            return (TValue) LoadData(dataKey.ToString(), typeof (TValue));
        }

        public void SaveData<TValue>(DataKey dataKey, TValue value)
        {
            SaveData(dataKey.ToString(), value, typeof (TValue));
        }

        public void RemoveData<TValue>(DataKey key)
        {
            RemoveData(key.ToString(), typeof (TValue));
        }

        #endregion

        /// <summary>
        /// For example, string is also IEnumerable, but the exact lookup keeps it in PlayerPrefs,
        /// while List&lt;int&gt; has no exact entry and matches IEnumerable, so it is read from its
        /// file. Types matching nothing throw NotSupportedException.
        /// </summary>
        private object LoadData(string key, Type type)
        {
            Func<string, object> method;
            if (_readMethods.TryGetValue(type, out method))
            {
                return method(key);
            }
            // Returns on the first match; ISerializable and IEnumerable both map to GetObject, so
            // a type implementing both reads the same way whichever comes first.
            foreach (var aMethod in _readMethods.Where(m => m.Key.IsAssignableFrom(type)))
            {
                return aMethod.Value(key);
            }
            if (Attribute.IsDefined(type, typeof(SerializableAttribute)))
            {
                // Only this branch recovers from IsolatedStorageException; the table entries call
                // GetObject directly.
                try
                {
                    return GetObject(key);
                }
                catch (IsolatedStorageException)
                {
                    // With no storage path there is nothing to migrate, and a failure during a
                    // migration is rethrown to avoid recursing.
                    if (string.IsNullOrEmpty(_localStoragePath) || _migrating)
                    {
                        throw;
                    }
                    _migrating = true;
                    try
                    {
                        MigrateCache(GetCanonicalPath());
                    }
                    finally
                    {
                        _migrating = false;
                    }
                    // Retries once against the new folder; a second failure propagates.
                    return GetObject(key);
                }
            }
            throw new NotSupportedException();
        }

        /// <summary>
        /// Dispatches on the declared type argument, not on the runtime type of value.
        /// </summary>
        private void SaveData(string key, object value, Type type)
        {
            Action<string, object> method;
            if (_writeMethods.TryGetValue(type, out method))
            {
                method(key, value);
                return;
            }
            foreach (var aMethod in _writeMethods.Where(m => m.Key.IsAssignableFrom(type)))
            {
                aMethod.Value(key, value);
                return;
            }
            if (Attribute.IsDefined(type, typeof(SerializableAttribute)))
            {
                SetObject(key, value);
                return;
            }
            throw new NotSupportedException();
        }

        private void RemoveData(string key, Type type)
        {
            Action<string> method;
            if (_removeMethods.TryGetValue(type, out method))
            {
                method(key);
                return;
            }
            foreach (var aMethod in _removeMethods.Where(m => m.Key.IsAssignableFrom(type)))
            {
                aMethod.Value(key);
                return;
            }
            if (Attribute.IsDefined(type, typeof(SerializableAttribute)))
            {
                RemoveFile(key);
                return;
            }
            throw new NotSupportedException();
        }

        private void RemoveFile(string name)
        {
            var path = FormatFilePath(name);
            new FileInfo(path).Delete();
        }

        private object GetObject(string name)
        {
            var path = FormatFilePath(name);

            // FileMode.Open throws when no file exists for the key; HasKey can check first.
            using (var stream = new FileStream(path, FileMode.Open))
            {
                return _formatter.Deserialize(stream);
            }
        }

        /// <summary>
        /// If the folder does not exist yet, the write is deferred to a coroutine and SaveData
        /// returns before the file exists. The object is serialized only when the write runs, so
        /// changes made to it before then are included.
        /// </summary>
        private void SetObject(string name, object data)
        {
            var persistantStorageFolder = new DirectoryInfo(_localStoragePath);
            if (!persistantStorageFolder.Exists)
            {
                CoroutineManager.StartCoroutine(WaitForPersistantFolderReady(persistantStorageFolder, name, data));
            }
            else
            {
                WriteFile(name, data);
            }
        }

        private void WriteFile(string name, object data)
        {
            var path = FormatFilePath(name);

            // FileMode.Create replaces any earlier file for the key.
            using (var stream = new FileStream(path, FileMode.Create))
            {
                _formatter.Serialize(stream, data);
            }
        }

        private IEnumerator WaitForPersistantFolderReady(DirectoryInfo persistantStorageFolder, string name, object data)
        {
            // This does not create the folder; it waits until it appears. WaitUntil re-checks each
            // frame, and Refresh is needed because DirectoryInfo caches Exists.
            yield return new WaitUntil(() =>
            {
                persistantStorageFolder.Refresh();
                return persistantStorageFolder.Exists;
            });
            WriteFile(name, data);
        }

        private string FormatFilePath(string name)
        {
            // Example: DataKey.AssetBundleManifest is stored at the storage path joined with
            // "AssetBundleManifest".
            return Path.Combine(_localStoragePath, name);
        }

        private static string GetCanonicalPath()
        {
            // Asks the current Unity Android activity for getFilesDir().getCanonicalPath() through
            // the Java bridge.
            using (AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject currentActivity = up.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    AndroidJavaObject fileObject = currentActivity.Call<AndroidJavaObject>("getFilesDir");
                    return fileObject.Call<string>("getCanonicalPath");
                }
            }
        }

        /// <summary>
        /// Moves the FacebookLoginData and AssetBundleManifest files to destination. Both are read
        /// while _localStoragePath still points to the old folder, then the path is switched so the
        /// saves write to the new one, and the new path is persisted last; reading after the switch
        /// would look in the new folder. Other files stay in the old folder.
        /// </summary>
        [Obsolete]
        private void MigrateCache(string destination)
        {
            object facebookLoginData = LoadData<object>(DataKey.FacebookLoginData);
            IEnumerable assetBundleManifest = LoadData<IEnumerable>(DataKey.AssetBundleManifest);
            _localStoragePath = destination;
            SaveData(DataKey.FacebookLoginData, facebookLoginData);
            SaveData(DataKey.AssetBundleManifest, assetBundleManifest);
            SaveData(DataKey.LocalStoragePath, destination);
        }
    }
}

/*
 * Empties Unity's downloaded-asset cache and deletes every PlayerPrefs key, so values stored there
 * fall back to their defaults on the next read.
 */
using com.telrania.dice.legends.service.persistentstorageproxy.api;
using com.telrania.dice.legends.service.persistentstorageproxy.impl;
using strange.extensions.command.impl;
using UnityEngine;
using Caching = UnityEngine.Caching;

namespace com.telrania.dice.legends.controller.application {
    public class ClearCacheCommand : EventCommand {

        [Inject]
        public IPersistentStorage<DataKey> PersistentStorage { get; set; }

        public override void Execute() {
            Caching.CleanCache();
            PlayerPrefs.DeleteAll();
        }
    }
}

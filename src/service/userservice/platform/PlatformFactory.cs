/*
 * Creates, caches and persists the login platforms used for guest and Facebook sign-in.
 * GetPlatform keeps one ISocialPlatform per PlatformType, building it on first request through
 * InitNewPlatform and reusing it afterwards. PlatformInitialized is raised synchronously for a
 * cached platform or a new guest platform. A new Facebook platform instead gets a callback that
 * raises the event when FacebookPlatform invokes it. SaveAuthData and ClearAuthData write and
 * remove the stored credentials that the Init methods read back from persistent storage.
 */
using System;
using System.Collections.Generic;
using System.IO.IsolatedStorage;
using System.Runtime.Serialization;
using com.telrania.dice.legends.service.persistentstorageproxy.api;
using com.telrania.dice.legends.service.persistentstorageproxy.impl;
using com.telrania.dice.legends.service.userservice.api;
using com.telrania.dice.legends.service.userservice.api.facebook;
using com.telrania.dice.legends.service.userservice.impl;
using com.telrania.dice.legends.service.userservice.platform.facebook;
using com.telrania.dice.legends.service.userservice.platform.guest;
using com.telrania.dice.legends.util;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace com.telrania.dice.legends.service.userservice.platform
{
    public class PlatformFactory : IPlatformFactory
    {
        [Inject]
        public IPersistentStorage<DataKey> PersistentStorage { get; set; }

        private readonly Dictionary<PlatformType, ISocialPlatform> _platforms = new Dictionary<PlatformType, ISocialPlatform>();

        /// <summary>
        /// SocialPlatform.SelectPlatform subscribes here to learn when the platform it requested is
        /// ready; GetPlatform and the Init methods decide when it fires.
        /// </summary>
        public event Action PlatformInitialized;


        /// <summary>
        /// Called after a successful authentication. Facebook stores the account data plus the
        /// IsAlreadyMerged flag that FacebookConnectFsm checks, Guest stores the local user id as
        /// its auth token, and any other type throws NotSupportedException.
        /// </summary>
        public void SaveAuthData(PlatformType platformType, ISocialPlatform platform)
        {
            DlLogger.LogInfo(DlLogger.LogCategory.Login, String.Format("SaveAuthData: {0}", platformType));

            switch (platformType)
            {
                case PlatformType.Facebook:
                    var fbLocalUser = (IFacebookLocalUser) platform.localUser;
                    PersistentStorage.SaveData<object>(DataKey.FacebookLoginData, fbLocalUser.AccountData);
                    PersistentStorage.SaveData(DataKey.IsAlreadyMerged, true);
                    break;

                case PlatformType.Guest:
                    PersistentStorage.SaveData(DataKey.GuestAuthToken, platform.localUser.id);
                    break;

                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Guest and None remove nothing, so a stored guest token survives a switch away and is
        /// reused by InitGuestPlatform on the next guest selection; Facebook also logs out of the
        /// SDK.
        /// </summary>
        public void ClearAuthData(PlatformType platformType)
        {
            DlLogger.LogInfo(DlLogger.LogCategory.Login, String.Format("ClearAuthData: {0}", platformType));

            switch (platformType)
            {
                case PlatformType.Facebook:
                    PersistentStorage.RemoveData<object>(DataKey.FacebookLoginData);
                    FB.LogOut();
                    break;

                case PlatformType.Guest:
                    break;

                case PlatformType.None:
                    break;

                default:
                    throw new NotSupportedException();
            }
        }

        public ISocialPlatform GetPlatform(PlatformType platformType)
        {
            DlLogger.LogInfo(DlLogger.LogCategory.Login, String.Format("GetPlatform: {0}", platformType));

            ISocialPlatform platform;
            // A cached platform counts as already initialized, so the event fires before this
            // method returns.
            if (_platforms.TryGetValue(platformType, out platform))
            {
                if (PlatformInitialized != null)
                {
                    PlatformInitialized();
                }

                return platform;
            }

            // For a new guest platform, the event has already fired inside InitNewPlatform before
            // the platform is added to the cache.
            platform = InitNewPlatform(platformType);
            _platforms.Add(platformType, platform);
            return platform;
        }

        private ISocialPlatform InitNewPlatform(PlatformType platformType)
        {
            DlLogger.LogInfo(DlLogger.LogCategory.Login, String.Format("InitNewPlatform: {0}", platformType));
            ISocialPlatform platform;

            switch (platformType)
            {
                case PlatformType.Guest:
                    platform = InitGuestPlatform();
                    break;

                case PlatformType.Facebook:
                    platform = InitFacebookPlatform();
                    break;

                default:
                    throw new NotSupportedException();
            }

            return platform;
        }

        private ISocialPlatform InitFacebookPlatform()
        {
            ILocalUser localUser = null;

            // Saved account data is restored into a FacebookLocalUser. If reading fails with an
            // isolated storage or serialization error, the cache is cleaned and localUser stays
            // null, so the platform starts with no saved user.
            if (PersistentStorage.HasKey(DataKey.FacebookLoginData))
            {
                try
                {
                    var accountData = (IAccountData) PersistentStorage.LoadData<object>(DataKey.FacebookLoginData);
                    localUser = new FacebookLocalUser(accountData);
                }
                catch (IsolatedStorageException)
                {
                    Caching.CleanCache();
                    DlLogger.LogError("Facebook account data is inacessible. Clearing cache");
                }
                catch (SerializationException)
                {
                    Caching.CleanCache();
                    DlLogger.LogError("Facebook account data is broken. Clearing cache");
                }
            }

            return new FacebookPlatform(() =>
            {
                if (PlatformInitialized != null)
                {
                    PlatformInitialized();
                }
            }, localUser);
        }

        private ISocialPlatform InitGuestPlatform()
        {
            // A missing token yields a fresh GUID that is not saved here; SaveAuthData stores
            // platform.localUser.id only after a successful Authenticate.
            var authToken = PersistentStorage.HasKey(DataKey.GuestAuthToken)
                ? PersistentStorage.LoadData<string>(DataKey.GuestAuthToken)
                : Guid.NewGuid().ToString();

            if (PlatformInitialized != null)
            {
                PlatformInitialized();
            }

            return new GuestPlatform(new GuestLocalUser(authToken));
        }
    }
}

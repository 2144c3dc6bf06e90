/*
 * Social login plumbing and user lookups. It defines a platform type enum and a factory that
 * builds a social platform per type and saves or clears that type's auth data. A notifier reports
 * login success, failure and cancel, and a proxy tracks and switches the active platform type. The
 * user service creates and removes user models for Sfs2X users, updates the profile, and fetches
 * images by URL or Facebook id.
 */
using System;
using com.telrania.dice.legends.model.user.api;
using Sfs2X.Entities;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace com.telrania.dice.legends.service.userservice.api {

	public enum PlatformType {
		/// <summary>
		/// None is explicitly 0, so Guest, Facebook and GPlay are 1, 2 and 3, and an unset
		/// PlatformType reads as None.
		/// </summary>
		None = 0,
		Guest,
        Facebook,
		GPlay
	}

    public interface IFacebookConnectService {
        void Start();
    }

    public interface IPlatformFactory {
        event Action PlatformInitialized;

        ISocialPlatform GetPlatform(PlatformType platformType);
        void SaveAuthData(PlatformType platformType, ISocialPlatform platform);
        void ClearAuthData(PlatformType platformType);
    }

    public interface ISocialPlatformNotifier {
        event Action LoginSuccess;
        event Action LoginFailed;
        event Action LoginCanceled;
    }

	public interface ISocialPlatformProxy {

        event Action PlatformChanged;

		PlatformType ActivePlatformType { get; }
        void SelectPlatform(PlatformType platformType);
    }

    public interface IUserService {
        IUserModel CreateUserModel(User user);
        void RemoveUserModel(User user);
        void UpdateUserProfile();
        void GetUserImage(string url, Action<Texture2D> complete);
        void GetUserImageByFbId(string userId, Action<Texture2D> complete);
    }

}

/*
 * Signs a player in through the Facebook SDK and keeps the resulting profile, friends and token.
 * Authenticate logs in, stores the token as account data, then waits for LoadUserProfile to raise
 * UserDataReceived, and only after that loads the friends and answers its caller. ErrorString,
 * LoginCanceled, id and the account data are shared by these steps and overwritten by whichever
 * runs last. RequestPublishPermission reports through the PublishPermissionReceived event rather
 * than a callback, and Logout clears only the sign-in state and friends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.service.userservice.api.facebook;
using com.telrania.dice.legends.service.userservice.impl;
using com.telrania.dice.legends.util;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace com.telrania.dice.legends.service.userservice.platform.facebook
{
    /// <summary>
    /// The player signed in with Facebook. Authenticate signs in through the Facebook SDK and loads
    /// the profile and the friends who play; the profile fields are read from the Graph API.
    /// Account data stored from an earlier run gives the user id before the sign-in.
    /// </summary>
    public class FacebookLocalUser : LocalUser, IFacebookLocalUser
    {
        private static readonly string[] ReadPermissions = {"public_profile", "email", "user_friends", "user_birthday"};

        private const string PublishPermission = "publish_actions";

        /// <summary>
        /// A field missing from the answer is read as null by Field.
        /// </summary>
        private const string ProfileQuery = "/me?fields=id,name,first_name,last_name,email,birthday,gender";

        private const string FriendsQuery = "/me/friends?fields=id,name";

        /// <summary>
        /// Raised by every profile load; Authenticate adds a listener here that removes itself on
        /// its first call.
        /// </summary>
        public event Action<bool> UserDataReceived;
        public event Action<bool> PublishPermissionReceived;

        /// <summary>
        /// Null until stored data is given or a token is stored; replaced by StoreAccessToken after
        /// each successful sign-in or publish grant.
        /// </summary>
        private AccountData _accountData;

        public FacebookLocalUser(IAccountData accountData)
        {
            if (accountData != null)
            {
                // A new object is built from the passed data, so StoreAccessToken can later
                // replace it without touching the caller's instance.
                _accountData = new AccountData
                {
                    AuthResponse = accountData.AuthResponse,
                    AuthToken = accountData.AuthToken,
                    SocialNetworkId = accountData.SocialNetworkId,
                    AuthTokenExpiration = accountData.AuthTokenExpiration
                };
                // Gives the user an id before any sign-in; LoadUserProfile and StoreAccessToken
                // overwrite it later.
                id = accountData.SocialNetworkId;
            }
        }

        /// <summary>
        /// True when the last sign-in ended because the player closed the Facebook dialog.
        /// </summary>
        internal bool LoginCanceled { get; private set; }

        public IAccountData AccountData
        {
            get { return _accountData; }
        }

        public string ErrorString { get; private set; }
        public string FirstName { get; private set; }
        public string LastName { get; private set; }
        public string Email { get; private set; }
        public string Birthday { get; private set; }
        public GenderType Gender { get; private set; }

        public IEnumerable<string> Permissions
        {
            get
            {
                // Reads the SDK's current token on each call; no token or no permission list gives
                // an empty sequence.
                var token = AccessToken.CurrentAccessToken;
                return token != null && token.Permissions != null ? token.Permissions : Enumerable.Empty<string>();
            }
        }

        #region ILocalUser

        /// <summary>
        /// Signs in with the read permissions (the SDK asks the player only for the ones not yet
        /// granted), then loads the profile and the friends. The callback gets false when the
        /// sign-in is canceled or fails, or the profile can't be loaded; LoginCanceled and
        /// ErrorString tell which.
        /// </summary>
        public override void Authenticate(Action<bool> callback)
        {
            // Cleared first so the values read after the callback describe this attempt only.
            LoginCanceled = false;
            ErrorString = null;

            FB.LogInWithReadPermissions(ReadPermissions, result =>
            {
                // A null result counts as a cancel, so FacebookPlatform raises LoginCanceled
                // rather than LoginFailed.
                if (result == null || result.Cancelled)
                {
                    DlLogger.LogInfo(DlLogger.LogCategory.Login, "Facebook login canceled");
                    LoginCanceled = true;
                    callback(false);
                    return;
                }

                // When only IsLoggedIn is false, the sign-in fails with ErrorString left null or
                // empty.
                if (!string.IsNullOrEmpty(result.Error) || !FB.IsLoggedIn)
                {
                    ErrorString = result.Error;
                    DlLogger.LogWarning(DlLogger.LogCategory.Login, "Facebook login failed: " + result.Error);
                    callback(false);
                    return;
                }

                // Stored before the profile load, so AccountData and id hold the new token even
                // when that load then fails.
                StoreAccessToken(result.RawResult);

                // Declared as null first so the lambda can refer to itself when it unsubscribes.
                Action<bool> onUserData = null;
                onUserData = received =>
                {
                    UserDataReceived -= onUserData;
                    // authenticated follows the profile load, not the login itself: a login whose
                    // profile load fails leaves the user offline.
                    authenticated = received;
                    if (!received)
                    {
                        callback(false);
                        return;
                    }

                    // The friends list only adds to the profile, so a failure to load it doesn't
                    // fail the sign-in.
                    LoadFriends(friendsLoaded => callback(true));
                };
                UserDataReceived += onUserData;
                LoadUserProfile();
            });
        }

        public override void Authenticate(Action<bool, string> callback)
        {
            // After a cancel ErrorString is null, so the string callback gets false and null.
            Authenticate(success => callback(success, ErrorString));
        }

        /// <summary>
        /// Loads the friends who play the game; an error leaves the previous list.
        /// </summary>
        public override void LoadFriends(Action<bool> callback)
        {
            FB.API(FriendsQuery, HttpMethod.GET, result =>
            {
                if (result == null || !string.IsNullOrEmpty(result.Error) || result.ResultDictionary == null)
                {
                    // This error also lands in ErrorString when Authenticate succeeds, since the
                    // friends step there ignores its result.
                    ErrorString = result != null ? result.Error : null;
                    callback(false);
                    return;
                }

                object data;
                // The Graph answer lists friends under "data"; when that key is missing or not a
                // list, friends becomes an empty array.
                var list = result.ResultDictionary.TryGetValue("data", out data) ? data as IEnumerable<object> : null;
                friends = (list ?? Enumerable.Empty<object>())
                    .OfType<IDictionary<string, object>>()
                    .Select(f => (IUserProfile) new FacebookFriend(Field(f, "id"), Field(f, "name")))
                    .ToArray();
                callback(true);
            });
        }

        #endregion

        public void LoadUserProfile()
        {
            FB.API(ProfileQuery, HttpMethod.GET, result =>
            {
                if (result == null || !string.IsNullOrEmpty(result.Error) || result.ResultDictionary == null)
                {
                    // A missing answer is reported as "No answer".
                    ErrorString = result != null ? result.Error : "No answer";
                    DlLogger.LogWarning(DlLogger.LogCategory.Login, "Facebook profile not loaded: " + ErrorString);
                    OnUserDataReceived(false);
                    return;
                }

                var profile = result.ResultDictionary;
                // Keeps the id already known when the answer has none.
                id = Field(profile, "id") ?? id;
                userName = Field(profile, "name");
                FirstName = Field(profile, "first_name");
                LastName = Field(profile, "last_name");
                Email = Field(profile, "email");
                Birthday = Field(profile, "birthday");

                GenderType gender;
                var genderName = Field(profile, "gender");
                // Parsed ignoring case; an empty name or one matching no GenderType member gives
                // UNKNOWN.
                Gender = !string.IsNullOrEmpty(genderName) && Enum.TryParse(genderName, true, out gender) ? gender : GenderType.UNKNOWN;

                OnUserDataReceived(true);
            });
        }

        public void RequestPublishPermission()
        {
            FB.LogInWithPublishPermissions(new[] {PublishPermission}, result =>
            {
                // Approved only when the refreshed token lists the publish permission; closing the
                // dialog gives false and leaves ErrorString as it was.
                var approved = result != null && !result.Cancelled && string.IsNullOrEmpty(result.Error) && Permissions.Contains(PublishPermission);
                if (result != null && !string.IsNullOrEmpty(result.Error))
                {
                    ErrorString = result.Error;
                }
                else if (approved)
                {
                    // Only an approved grant replaces the stored account data.
                    StoreAccessToken(result.RawResult);
                }

                // Listeners hear refusals and errors too, as false.
                if (PublishPermissionReceived != null)
                {
                    PublishPermissionReceived(approved);
                }
            });
        }

        public void Logout()
        {
            FB.LogOut();
            // The account data and id are kept, so AccountData still returns the last token after
            // logging out.
            authenticated = false;
            friends = null;
        }

        /// <summary>
        /// Keeps the current token as the account data stored between runs.
        /// </summary>
        private void StoreAccessToken(string authResponse)
        {
            var token = AccessToken.CurrentAccessToken;
            if (token == null)
            {
                return;
            }

            // The token's user id replaces any id taken from stored account data.
            id = token.UserId;
            _accountData = new AccountData
            {
                AuthResponse = authResponse,
                AuthToken = token.TokenString,
                SocialNetworkId = token.UserId,
                AuthTokenExpiration = token.ExpirationTime
            };
        }

        private void OnUserDataReceived(bool received)
        {
            if (UserDataReceived != null)
            {
                UserDataReceived(received);
            }
        }

        private static string Field(IDictionary<string, object> data, string key)
        {
            object value;
            // Any value is turned into a string with ToString; a missing key or null value gives
            // null.
            return data.TryGetValue(key, out value) && value != null ? value.ToString() : null;
        }

        /// <summary>
        /// A friend from the Graph API's friends list.
        /// </summary>
        private class FacebookFriend : IUserProfile
        {
            public FacebookFriend(string id, string userName)
            {
                this.id = id;
                this.userName = userName;
            }

            public string userName { get; private set; }
            public string id { get; private set; }
            /// <summary>
            /// Every friend comes from the friends list, so isFriend is always true; the answer
            /// carries no presence, so state is always Offline.
            /// </summary>
            public bool isFriend { get { return true; } }
            public UserState state { get { return UserState.Offline; } }
            public Texture2D image { get { return null; } }
        }
    }
}

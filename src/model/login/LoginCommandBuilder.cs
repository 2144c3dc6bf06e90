/*
 * Gathers the user fields and option parameters for a LoginCommand. The constructor seeds
 * parameters describing the client build, device, time zone and language. AddSessionId adds the
 * session id, and AddGuestUser or AddFacebookUser fills the user fields and appends the account
 * parameters. Build passes everything to the LoginCommand constructor. Each Add method appends
 * without checking names, so calling two user methods, or AddSessionId twice, leaves duplicate
 * entries.
 */
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.service.userservice.api.facebook;
using com.telrania.dice.legends.view.util;
using Facebook.Unity;
using System;
using System.Collections;

namespace com.telrania.dice.legends.model.login
{
    public class LoginCommandBuilder
    {
        /// <summary>
        /// Ordered name/value pairs sent with the login, seeded in the constructor and extended by
        /// the Add methods.
        /// </summary>
        readonly ArrayList _parameters;

        string _userId;
        string _firstName;
        string _lastName;
        string _birthday;
        string _email;
        string _authToken;
        GenderType _gender;
        SocialNetworkType _snType;
        
        public LoginCommandBuilder()
        {
            _parameters = new ArrayList()
            {
                new OptionParameter("carrier", null),
                new OptionParameter("game_type_id", 11.ToString()),
                new OptionParameter("client_version", RuntimeConfig.Version),
                new OptionParameter("client_version_build", RuntimeConfig.VersionLabel),
                new OptionParameter("device", UnityEngine.SystemInfo.deviceModel),
                new OptionParameter("os", UnityEngine.SystemInfo.operatingSystem),
                new OptionParameter("tz", TimeZone.CurrentTimeZone.GetUtcOffset(DateTime.Now).Hours.ToString()),
                new OptionParameter("user_language", LanguageHelper.SystemLanguageToIso().ToLower()),
                new OptionParameter("use_rest", true.ToString()),
            };
        }

        public LoginCommandBuilder AddSessionId(long sessionId)
        {
            _parameters.Add(new OptionParameter("session_id", sessionId.ToString()));
            return this;
        }

        public LoginCommandBuilder AddGuestUser(UnityEngine.SocialPlatforms.IUserProfile user)
        {
            _userId = user.id;
            _firstName = user.userName;
            // Fields not set here, such as last name, email and token, keep whatever an earlier
            // call stored, or null.
            _gender = GenderType.UNKNOWN;
            _snType = SocialNetworkType.NONE;

            _parameters.Add(new OptionParameter("sn_type_id", 5.ToString()));
            _parameters.Add(new OptionParameter("app_friends_count", 0.ToString()));
            _parameters.Add(new OptionParameter("client_type_id", 145.ToString()));
            _parameters.Add(new OptionParameter("platform_id", 2.ToString()));
            _parameters.Add(new OptionParameter("is_mobile", 1.ToString()));

            return this;
        }

        public LoginCommandBuilder AddFacebookUser(IFacebookLocalUser user)
        {
            _userId = user.id;
            _firstName = user.FirstName;
            _lastName = user.LastName;
            _birthday = user.Birthday;
            _email = user.Email;
            // The token is read from the Facebook SDK's current access token rather than from the
            // user object.
            _authToken = AccessToken.CurrentAccessToken.TokenString;
            _gender = user.Gender;
            _snType = SocialNetworkType.FACEBOOK;

            _parameters.Add(new OptionParameter("sn_type_id", 2.ToString()));
            // A null friends array counts as zero friends.
            _parameters.Add(new OptionParameter("app_friends_count", user.friends != null ? user.friends.Length.ToString() : 0.ToString()));
            _parameters.Add(new OptionParameter("client_type_id", 144.ToString()));
            _parameters.Add(new OptionParameter("platform_id", 2.ToString()));
            _parameters.Add(new OptionParameter("is_mobile", 1.ToString()));

            return this;
        }

        public LoginCommand Build()
        {
            return new LoginCommand(
                _userId,
                _firstName,
                _lastName,
                _birthday,
                _email,
                _authToken,
                _gender,
                _snType,
                _parameters);
        }
    }
}

/*
 * Unity local user and profile extended for Facebook. It can load the user profile, request
 * publish permission and log out, with bool events for received user data and publish permission.
 * It also exposes account auth data, an error string, first and last names, email, birthday,
 * gender and a list of permission names.
 */
using System;
using System.Collections.Generic;
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.service.userservice.impl;
using UnityEngine.SocialPlatforms;

namespace com.telrania.dice.legends.service.userservice.api.facebook
{
    public interface IFacebookLocalUser : ILocalUser, IUserProfile
    {
        event Action<bool> UserDataReceived;
        event Action<bool> PublishPermissionReceived;

        void LoadUserProfile();
        void RequestPublishPermission();
        void Logout();

        IAccountData AccountData { get; }
        string ErrorString { get; }
        string FirstName { get; }
        string LastName { get; }
        string Email { get; }
        string Birthday { get; }
        GenderType Gender { get; }
        IEnumerable<string> Permissions { get; }
    }
}

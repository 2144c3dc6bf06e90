/*
 * Serializable holder for an auth response, an auth token with its expiration time, and a social
 * network id.
 */
using System;

namespace com.telrania.dice.legends.service.userservice.impl
{
    [Serializable]
    public class AccountData : IAccountData
    {
        public AccountData( ) { }

        public string AuthResponse { get; set; }
        public string AuthToken { get; set; }
        public string SocialNetworkId { get; set; }
        public DateTime AuthTokenExpiration { get; set; }
    }
}

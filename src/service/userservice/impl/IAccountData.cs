/*
 * Auth response and token strings, a social network id and the token's expiry as a DateTime.
 */
using System;

namespace com.telrania.dice.legends.service.userservice.impl
{
    public interface IAccountData 
    {
        string AuthResponse { get; }
        string AuthToken { get; }
        string SocialNetworkId { get; }
        DateTime AuthTokenExpiration { get; }
    }
}

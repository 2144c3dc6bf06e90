/*
 * Three known deep link keys, and a service that parses parameters into a dictionary from those
 * keys to string values.
 */
using System.Collections.Generic;

namespace com.telrania.dice.legends.service.deeplink
{
    public enum KnownDeepLinkKey
    {
        CouponId,
        JackpotId,
        H2HId
    }

    public interface IDeepLinkService
    {
        IDictionary<KnownDeepLinkKey, string> ReceivedDeepLinkParameters { get; }
        void ParseDeepLinkParameters();
    }
}

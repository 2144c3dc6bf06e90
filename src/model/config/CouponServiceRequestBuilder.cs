/*
 * Turns the eight coupon request kinds into URLs: the map pairs each kind with a path under
 * "coupons", and the base builder puts the Coupon service endpoint in front of it.
 */
using System.Collections.Generic;

namespace com.telrania.dice.legends.model.config
{
    public class CouponServiceRequestBuilder : RequestBuilder<CouponServiceRequestBuilder.RequestType>
    {
        /// <summary>
        /// Every RequestType member has an entry here, and a new member needs one too, or
        /// CreateRequest throws NotSupportedException for it.
        /// </summary>
        private static readonly IDictionary<RequestType, string> SuffixMap = new Dictionary<RequestType, string>
        {
            {RequestType.Coupons, "coupons"},
            {RequestType.Collect, "coupons/collect"},
            {RequestType.CollectAll, "coupons/collectAll"},
            {RequestType.Create, "coupons/create"},
            {RequestType.CreateSend, "coupons/createSend"},
            {RequestType.Reject, "coupons/reject"},
            {RequestType.Send, "coupons/send"},
            {RequestType.UserStats, "coupons/userStats"},
        };

        public CouponServiceRequestBuilder() : base(Service.Coupon, SuffixMap)
        {
        }
        
        public enum RequestType
        {
            Coupons,
            Collect,
            CollectAll,
            Create,
            CreateSend,
            Reject,
            Send,
            UserStats
        }
    }
}

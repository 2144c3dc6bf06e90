/*
 * Newtonsoft.Json fills this from a collect call's body. GiftsModel matches its Token against the
 * coupons it holds and hands the whole response to CouponCollected subscribers.
 */
using Newtonsoft.Json;

namespace com.telrania.dice.legends.service.gift.dto
{
	public class CollectResponse 
	{
		[JsonProperty("token")]
		public string Token { get; private set; }

		[JsonProperty("senderSnId")]
		public string SenderSnId { get; private set; }

		[JsonProperty("groupId")]
		public long GroupId { get; private set; }

		[JsonProperty("typeId")]
		public long TypeId { get; private set; }

		[JsonProperty("giftRewardType")]
		public long GiftRewardType { get; private set; }

		[JsonProperty("giftTypeId")]
		public long GiftTypeId { get; private set; }

		[JsonProperty("quantity")]
		public long Quantity { get; private set; }

		[JsonProperty("isGiftBackAllowed")]
		public bool IsGiftBackAllowed { get; private set; }
	}
}

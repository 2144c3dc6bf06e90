/*
 * The reply to registering a sent gift. GiftsModel reads only Receivers, matching them against
 * friend ids and coupon sender ids.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace com.telrania.dice.legends.service.gift.dto
{
	public class GiftSentResponse  
	{
		[JsonProperty("token")]
		public string Token { get; private set; }

		[JsonProperty("senderSnId")]
		public string SenderSnId { get; private set; }

		[JsonProperty("typeId")]
		public long TypeId { get; private set; }

		[JsonProperty("receivers")]
		public IEnumerable<string> Receivers { get; private set; }
	}
}

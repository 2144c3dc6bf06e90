/*
 * A received coupon as returned by the coupons endpoint, plus two client-side states with change
 * events that views can subscribe to. GiftsModel calls CollectThis and GiftBackSentAlready once
 * server responses confirm a collect or a gift back.
 */
using System;
using Newtonsoft.Json;

namespace com.telrania.dice.legends.service.gift.dto
{
	public class CouponInfo 
	{
		[JsonProperty("senderSnId")]
		public string SenderSnId { get; set; }

		[JsonProperty("token")]
		public string Token { get; set; }

		[JsonProperty("typeId")]
		public long TypeId { get; set; }

		[JsonProperty("isGiftBackAllowed")]
		public bool IsGiftBackAllowed { get; set; }

		[JsonProperty("giftTypeId")]
		public long GiftTypeId { get; set; }

		[JsonProperty("giftRewardType")]
		public long GiftRewardType { get; set; }

		[JsonProperty("senderFirstName")]
		public string SenderFirstName { get; set; }

		[JsonProperty("senderLastName")]
		public string SenderLastName { get; set; }

		[JsonProperty("userToUser")]
		public bool UserToUser { get; set; }

		[JsonProperty("quantity")]
		public long Quantity { get; set; }

		[JsonProperty("multiplier")]
		public double Multiplier { get; set; }

		/// <summary>
		/// Compared as a plain number when GiftsModel sorts gifts oldest first.
		/// </summary>
		[JsonProperty("createDate")]
		public long CreatedDate { get; set; }

		[JsonProperty("couponId")]
		public long CouponId { get; set; }

		/// <summary>
		/// Not mapped from JSON: it starts false and only CollectThis sets it. GiftsModel's count
		/// skips coupons where it is true.
		/// </summary>
		public bool AlreadyCollected { get; private set; }

		public event Action Collected;
		public event Action GiftBackSent;

		public CouponInfo(){
			// Json.NET overwrites this default of 1 only when the body has a "multiplier" field.
			Multiplier = 1;
		}

		public void CollectThis()
		{
			AlreadyCollected = true;

			if (Collected != null)
				Collected ();
		}

		public void GiftBackSentAlready()
		{
			IsGiftBackAllowed = false;

			if (GiftBackSent != null)
				GiftBackSent ();
		}
	}
}

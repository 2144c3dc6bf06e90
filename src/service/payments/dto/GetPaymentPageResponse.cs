/*
 * Server reply to the payment page request, read with Newtonsoft.Json. A result code wraps the
 * page hash, user tier, page type, an untyped extra field and the page itself. The page carries
 * its id, status, tier multiplier, the CostItem options offered for purchase, and image URLs for
 * its buttons, icons and backgrounds.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace com.telrania.dice.legends.service.payments.dto
{
	[Serializable]
	public class GetPaymentPageResponse
	{
        [JsonProperty("resultCode")]
        public long ResultCode { get; set; }

        [JsonProperty("result")]
        public PaymentPageResultDto Result { get; set; }
    }
    
	[Serializable]
    public class PaymentPageResultDto
	{
        /// <summary>
        /// Has no JsonProperty, so it is filled through the implicit string conversion below or
        /// only by a JSON member that matches its name.
        /// </summary>
        public string ErrorMessage { get; set; }

        [JsonProperty("paymentPageHash")]
        public string PaymentPageHash { get; set; }
        [JsonProperty("paymentPage")]
        public PaymentPageDto PaymentPage { get; set; }
        [JsonProperty("userTier")]
        public long UserTier { get; set; }
        [JsonProperty("paymentPageType")]
        public long PaymentPageType { get; set; }
        /// <summary>
        /// Declared as object, so whatever JSON appears here keeps Newtonsoft's generic
        /// representation instead of binding to a typed class.
        /// </summary>
        [JsonProperty("additionalInfo")]
        public object AdditionalInfo { get; set; }

		/// <summary>
		/// Lets a string be assigned where a result is expected. The result carries only
		/// ErrorMessage, and every other field keeps its default value.
		/// </summary>
		public static implicit operator PaymentPageResultDto(string errorMessage)
		{
            return new PaymentPageResultDto()
            {
                ErrorMessage = errorMessage
            };
		}
    }

    [Serializable]
    public class PaymentPageDto
	{
        [JsonProperty("pageId")]
        public long PageId { get; set; }
        [JsonProperty("localizedImagesUrls")]
        public LocalizedImagesUrlsDto LocalizedImagesUrls { get; set; }
        [JsonProperty("statusChangeTs")]
        public long StatusChangeTs { get; set; }
        [JsonProperty("status")]
        public string Status { get; set; }
        [JsonProperty("tierMultiplier")]
        public double TierMultiplier { get; set; }
        /// <summary>
        /// Each entry is a CostItem, and its optionId is what CreateTransaction sends as
        /// paymentOptionId.
        /// </summary>
        [JsonProperty("options")]
        public IEnumerable<CostItem> Options { get; set; }
    }

    [Serializable]
    public class LocalizedImagesUrlsDto
	{
        [JsonProperty("buyButtonUrl")]
        public string  BuyButtonUrl { get; set; }
        [JsonProperty("tierIconUrl")]
        public string  TierIconUrl { get; set; }
        [JsonProperty("closeButtonUrl")]
        public string  CloseButtonUrl { get; set; }
        [JsonProperty("radioButtonUrl")]
        public string  RadioButtonUrl { get; set; }
        [JsonProperty("quickBuyBackgroundUrl")]
        public string  QuickBuyBackgroundUrl { get; set; }
        [JsonProperty("backgroundUrl")]
        public string  BackgroundUrl { get; set; }
        [JsonProperty("boosterBoxUrl")]
        public string  BoosterBoxUrl { get; set; }
        [JsonProperty("size")]
        public string  Size { get; set; }
	}
}

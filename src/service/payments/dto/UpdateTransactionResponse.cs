/*
 * Reply to the update-transaction request that follows a store purchase or a recovered purchase.
 * The payments service reads ResultCode, Result.Status and Result.Cost. A ResultCode of 0 lets the
 * purchase be consumed, Status fills the error message otherwise, and Cost is the revenue reported
 * when no item is in progress.
 */
using System;
using Newtonsoft.Json;

namespace com.telrania.dice.legends.service.payments.dto
{
    [Serializable]
    public class UpdateTransactionResponse
	{
        [JsonProperty("resultCode")] 
        public long ResultCode { get; set; }

        [JsonProperty("result")]
        public UpdateTransactionResponseResult Result { get; set; }
	}

    [Serializable]
    public class UpdateTransactionResponseResult
    {
        [JsonProperty("status")]
        public string Status { get; set; }
        /// <summary>
        /// Declared as a string here, while CreateTransactionResponseResult declares the ticket as
        /// a number.
        /// </summary>
        [JsonProperty("transactionTicket")]
        public string TransactionTicket { get; set; }
        [JsonProperty("message")]
        public string Message { get; set; }
        [JsonProperty("transactionSourceTypeId")]
        public long TransactionSourceTypeId { get; set; }
        [JsonProperty("paymentPageId")]
        public long PaymentPageId { get; set; }
        [JsonProperty("paymentOptionId")]
        public long PaymentOptionId { get; set; }
        [JsonProperty("paymentPageTypeId")]
        public long PaymentPageTypeId { get; set; }
        [JsonProperty("paymentPageAttributeId")]
        public long PaymentPageAttributeId { get; set; }
        [JsonProperty("skuId")]
        public long SkuId { get; set; }
        [JsonProperty("userId")]
        public string UserId { get; set; }
        /// <summary>
        /// Used by the payments service as the reported revenue for recovered purchases, which
        /// normally have no ProcessingItem.
        /// </summary>
        [JsonProperty("cost")]
        public double Cost { get; set; }
        [JsonProperty("srPoints")]
        public long SrPoints { get; set; }
        [JsonProperty("totalRewards")]
        public double TotalRewards { get; set; }
        [JsonProperty("purchaseSpecificInfo")]
        public PurchaseSpecificInfoDto PurchaseSpecificInfo { get; set; }
    }

    /// <summary>
    /// Coin details for the purchase. They are mapped from JSON, but the payments service does not
    /// read them.
    /// </summary>
    [Serializable]
    public class PurchaseSpecificInfoDto 
    {
        [JsonProperty("coinsAdded")]
        public double CoinsAdded { get; set; }
        [JsonProperty("currentBalance")]
        public double CurrentBalance { get; set; }
        [JsonProperty("multiplier")]
        public double Multiplier { get; set; }
    }
}

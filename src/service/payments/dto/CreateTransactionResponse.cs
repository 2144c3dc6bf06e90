/*
 * Reply to the create-transaction request. ResultCode 0 marks success, and the numeric
 * Result.TransactionTicket is passed to the store as a string payload. Otherwise Result.Status is
 * put into the error message.
 */
using System;
using Newtonsoft.Json;

namespace com.telrania.dice.legends.service.payments.dto
{
    [Serializable]
    public class CreateTransactionResponse
    {
        [JsonProperty("resultCode")]
        public long ResultCode { get; set; }

        [JsonProperty("result")]
        public CreateTransactionResponseResult Result { get; set; }
    }

    [Serializable]
	public class CreateTransactionResponseResult
	{
        [JsonProperty("transactionTicket")]
        public long TransactionTicket { get; set; }
        [JsonProperty("status")]
        public string Status { get; set; }
	}
}

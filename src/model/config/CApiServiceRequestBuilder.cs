/*
 * Builds payment-service URLs for the Capi service: each of the three request kinds maps to a
 * fixed path, which the base builder joins onto the Capi endpoint.
 */
using System.Collections.Generic;

namespace com.telrania.dice.legends.model.config
{
	public class CApiServiceRequestBuilder : RequestBuilder<CApiServiceRequestBuilder.RequestType>
	{
		/// <summary>
		/// A request kind left out of this map makes CreateRequest throw NotSupportedException.
		/// </summary>
		private static readonly IDictionary<RequestType, string> SuffixMap = new Dictionary<RequestType, string>
		{
			{RequestType.GetPaymentPage, "public/paymentservice/page/getPaymentPage.do"},
			{RequestType.CreateTransaction, "public/paymentservice/transaction/createTransaction.do"},
			{RequestType.UpdateTransaction, "public/paymentservice/transaction/updateTransaction.do"}
		};
		public CApiServiceRequestBuilder() : base(Service.Capi, SuffixMap)
		{
		}

		public enum RequestType
		{
			GetPaymentPage,
			CreateTransaction,
			UpdateTransaction
		}
	}
}

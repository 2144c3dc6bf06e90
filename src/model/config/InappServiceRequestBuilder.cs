/*
 * Supplies the single Messages request for the Inapp service to the shared URL builder.
 */
using System.Collections.Generic;

namespace com.telrania.dice.legends.model.config
{
	public class InappServiceRequestBuilder : RequestBuilder<InappServiceRequestBuilder.RequestType>
	{		
		public InappServiceRequestBuilder(): base(Service.Inapp, RequestSuffix)
		{
		}

		public enum RequestType
		{
			Messages
		}

		/// <summary>
		/// Being static, this is initialized before any constructor passes it to the base.
		/// </summary>
		static readonly IDictionary<RequestType, string> RequestSuffix = new Dictionary<RequestType, string>
		{
			{RequestType.Messages, "messages"}
		};
	}
}

/*
 * JSON envelope shared by server replies; InappsService treats Service.Code zero as success and
 * returns early on any other code.
 */
namespace com.telrania.dice.legends.service.inapps.dto
{
	using Newtonsoft.Json;

	public class BaseMessageDto
	{
		[JsonProperty("service")]
		public ServiceDto Service
		{
			get; set;
		}

		public class ServiceDto
		{
			[JsonProperty("code")]
			public int Code
			{
				get; set;
			}

			[JsonProperty("error_type")]
			public string ErrorType
			{
				get; set;
			}

			[JsonProperty("error_description")]
			public string ErrorDescription
			{
				get; set;
			}
		}
	}
}

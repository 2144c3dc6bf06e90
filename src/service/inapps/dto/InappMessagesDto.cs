/*
 * Reply to the messages request: the envelope status plus the message list under the "data" key.
 */
namespace com.telrania.dice.legends.service.inapps.dto
{
	using System.Collections.Generic;
	using Newtonsoft.Json;

	public class InappMessagesDto : BaseMessageDto
	{
		[JsonProperty("data")]
		public IEnumerable<InappMessageDto> Messages
		{
			get; set;
		}
	}
}

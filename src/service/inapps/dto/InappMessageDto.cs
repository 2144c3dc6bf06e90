/*
 * One in-app message as Newtonsoft deserializes it, each property bound to the server's camelCase
 * key.
 */
namespace com.telrania.dice.legends.service.inapps.dto
{
	using Newtonsoft.Json;

	public class InappMessageDto
	{
		/// <summary>
		/// Handed unchanged to the message's action as its payload, read as a URL, coupon token or
		/// template id depending on the action.
		/// </summary>
		[JsonProperty("actionData")]
		public string ActionData
		{
			get; set;
		}

		[JsonProperty("createdDt")]
		public long CreatedDt
		{
			get; set;
		}

		[JsonProperty("languageId")]
		public int LanguageId
		{
			get; set;
		}

		/// <summary>
		/// Picks the action class in InappActionsFactory; ids it does not map get the no-op action.
		/// </summary>
		[JsonProperty("messageActionId")]
		public int MessageActionId
		{
			get; set;
		}

		[JsonProperty("messageExpireDateTime")]
		public long MessageExpireDateTime
		{
			get; set;
		}

		[JsonProperty("messageId")]
		public int MessageId
		{
			get; set;
		}

		[JsonProperty("messageName")]
		public string MessageName
		{
			get; set;
		}

		[JsonProperty("messageStartDateTime")]
		public long MessageStartDateTime
		{
			get; set;
		}

		[JsonProperty("messageStatus")]
		public string MessageStatus
		{
			get; set;
		}

		/// <summary>
		/// Compared with "PROMOTION" in InappsService to decide whether a collect request is
		/// posted.
		/// </summary>
		[JsonProperty("messageType")]
		public string MessageType
		{
			get; set;
		}

		[JsonProperty("messageUrl")]
		public string MessageUrl
		{
			get; set;
		}

		[JsonProperty("priorityId")]
		public int PriorityId
		{
			get; set;
		}

		[JsonProperty("rotationTime")]
		public int RotationTime
		{
			get; set;
		}

		[JsonProperty("segmentId")]
		public int SegmentId
		{
			get; set;
		}
	}
}

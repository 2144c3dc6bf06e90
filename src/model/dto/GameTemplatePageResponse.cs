using System.Collections.Generic;
using Newtonsoft.Json;

namespace com.telrania.dice.legends.model.dto {
	/// <summary>
	/// One page of the lobby's game list, read from the client service: the page number asked for
	/// and the templates on it.
	/// </summary>
	public class GameTemplatePageResponse {

		[JsonProperty("page")]
		public int Page { get; set; }

		[JsonProperty("gameTemplates")]
		public IEnumerable<GameTemplate> GameTemplates { get; set; }
	}
}

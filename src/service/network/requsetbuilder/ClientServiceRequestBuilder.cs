/*
 * Maps the client API request kinds to their paths under api/client for the Client service. The
 * shared base builder turns a kind into a full URL on that service's endpoint.
 */
using System.Collections.Generic;
using com.telrania.dice.legends.model.config;

namespace com.telrania.dice.legends.service.network.requsetbuilder
{
	public class ClientServiceRequestBuilder : RequestBuilder<ClientServiceRequestBuilder.RequestType>
	{
		
		public ClientServiceRequestBuilder() : base(Service.Client, RequestSuffix)
		{
		}
		
		public enum RequestType
		{
			Login,
			Profile,
			Tutorial,
			Bonus,
			JackpotLiveFeed,
			JackpotHallOfFame,
			LeaderBoard,
			AvailableFeatures,
			GameTemplate,
			GameTemplatePage,
			JackpotChallengeLastWinner
		}

		/// <summary>
		/// Static initializers run before the constructor, so this map is ready even though it is
		/// declared below the constructor. An enum member without an entry here makes CreateRequest
		/// throw.
		/// </summary>
		static readonly IDictionary<RequestType, string> RequestSuffix = new Dictionary<RequestType, string>
		{
			{RequestType.Login, "api/client/login"},
			{RequestType.Profile, "api/client/profile"},
			{RequestType.Tutorial, "api/client/profile/tutorial"},
			{RequestType.Bonus, "api/client/bonus"},
			{RequestType.JackpotLiveFeed, "api/client/jackpot/liveFeed"},
			{RequestType.JackpotHallOfFame, "api/client/jackpot/hallOfFame"},
			{RequestType.LeaderBoard, "api/client/lobby/leaderBoard"},
			{RequestType.AvailableFeatures, "api/client/feature/availableFeature"},
			{RequestType.GameTemplate, "api/client/game/template"},
			{RequestType.GameTemplatePage, "api/client/game/templates"},
			{RequestType.JackpotChallengeLastWinner, "api/client/item/lastWinner"}
		};
	}
}

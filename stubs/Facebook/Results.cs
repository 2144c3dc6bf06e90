// Stand-in for the Facebook SDK for Unity (Facebook.Unity): the delegates, the access token and the result objects its calls answer with.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace Facebook.Unity
{
	public delegate void InitDelegate();

	public delegate void HideUnityDelegate(bool isUnityShown);

	public delegate void FacebookDelegate<T>(T result) where T : IResult;

	public enum HttpMethod
	{
		GET,
		POST,
		DELETE
	}

	/// <summary>
	/// The session token of the signed-in user; null while nobody is signed in.
	/// </summary>
	public class AccessToken
	{
		public AccessToken(string tokenString, string userId, DateTime expirationTime, IEnumerable<string> permissions)
		{
			TokenString = tokenString;
			UserId = userId;
			ExpirationTime = expirationTime;
			// Null permissions become an empty list here, and no argument is checked. The SDK's
			// constructor throws on a null or empty token string or user id, and on null
			// permissions.
			Permissions = permissions != null ? permissions.ToList() : new List<string>();
			LastRefresh = DateTime.UtcNow;
		}

		public static AccessToken CurrentAccessToken { get; internal set; }

		public string TokenString { get; private set; }

		public string UserId { get; private set; }

		public DateTime ExpirationTime { get; private set; }

		public IEnumerable<string> Permissions { get; private set; }

		public DateTime? LastRefresh { get; private set; }

		public override string ToString()
		{
			return string.Format("AccessToken(user {0}, permissions {1})", UserId, string.Join(",", Permissions));
		}
	}

	public interface IResult
	{
		string Error { get; }

		IDictionary<string, object> ResultDictionary { get; }

		string RawResult { get; }

		bool Cancelled { get; }
	}

	public interface ILoginResult : IResult
	{
		AccessToken AccessToken { get; }
	}

	public interface IGraphResult : IResult
	{
		IList<object> ResultList { get; }
	}

	public interface IAppRequestResult : IResult
	{
		string RequestID { get; }

		IEnumerable<string> To { get; }
	}

	public interface IAppInviteResult : IResult
	{
	}

	public interface IShareResult : IResult
	{
		string PostId { get; }
	}

	/// <summary>
	/// One answer of the stand-in: a success with its data, an error, or a cancel.
	/// </summary>
	internal class Result : ILoginResult, IGraphResult, IAppRequestResult, IAppInviteResult, IShareResult
	{
		private Result()
		{
			ResultDictionary = new Dictionary<string, object>();
			To = new List<string>();
		}

		public string Error { get; private set; }

		public IDictionary<string, object> ResultDictionary { get; private set; }

		public string RawResult { get; private set; }

		public bool Cancelled { get; private set; }

		public AccessToken AccessToken { get; private set; }

		public IList<object> ResultList { get; private set; }

		public string RequestID { get; private set; }

		public IEnumerable<string> To { get; private set; }

		public string PostId { get; private set; }

		public static Result Success(IDictionary<string, object> data)
		{
			var result = new Result {ResultDictionary = data, RawResult = JsonSerializer.Serialize(data)};
			object value;
			if (data.TryGetValue("request", out value)) result.RequestID = Convert.ToString(value);
			if (data.TryGetValue("to", out value))
				result.To = Convert.ToString(value).Split(new[] {','}, StringSplitOptions.RemoveEmptyEntries).ToList();
			if (data.TryGetValue("id", out value)) result.PostId = Convert.ToString(value);
			if (data.TryGetValue("data", out value)) result.ResultList = value as IList<object>;
			return result;
		}

		public static Result Login(AccessToken token)
		{
			var result = Success(new Dictionary<string, object>
			{
				{"user_id", token.UserId},
				{"access_token", token.TokenString},
				{"permissions", string.Join(",", token.Permissions)},
				{"expiration_timestamp", new DateTimeOffset(token.ExpirationTime).ToUnixTimeSeconds()}
			});
			result.AccessToken = token;
			return result;
		}

		public static Result FromJson(string rawJson)
		{
			var result = Success(Json.ToDictionary(rawJson));
			result.RawResult = rawJson;
			return result;
		}

		public static Result Failure(string error)
		{
			var data = new Dictionary<string, object> {{"error", error}};
			return new Result {Error = error, ResultDictionary = data, RawResult = JsonSerializer.Serialize(data)};
		}

		public static Result Cancel()
		{
			var data = new Dictionary<string, object> {{"cancelled", true}};
			return new Result {Cancelled = true, ResultDictionary = data, RawResult = JsonSerializer.Serialize(data)};
		}

		public override string ToString()
		{
			return RawResult;
		}
	}

	/// <summary>
	/// JSON read into the plain shapes the SDK answers with: dictionaries, lists, strings, longs,
	/// doubles and bools.
	/// </summary>
	internal static class Json
	{
		public static Dictionary<string, object> ToDictionary(string json)
		{
			using (var document = JsonDocument.Parse(json))
			{
				return ToValue(document.RootElement) as Dictionary<string, object> ?? new Dictionary<string, object>();
			}
		}

		public static object ToValue(JsonElement element)
		{
			switch (element.ValueKind)
			{
				case JsonValueKind.Object:
					var dictionary = new Dictionary<string, object>();
					foreach (var property in element.EnumerateObject())
						dictionary[property.Name] = ToValue(property.Value);
					return dictionary;
				case JsonValueKind.Array:
					return element.EnumerateArray().Select(ToValue).ToList();
				case JsonValueKind.String:
					return element.GetString();
				case JsonValueKind.Number:
					long number;
					return element.TryGetInt64(out number) ? (object) number : element.GetDouble();
				case JsonValueKind.True:
					return true;
				case JsonValueKind.False:
					return false;
				default:
					return null;
			}
		}
	}
}

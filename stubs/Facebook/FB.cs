// Stand-in for the Facebook SDK for Unity (Facebook.Unity.FB): sign-in, graph, request, invite and share calls answered at once from FacebookStandIn's data, nothing sent anywhere.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Facebook.Unity
{
	public static class FB
	{
		private static int _lastId;

		public static bool IsInitialized { get; private set; }

		public static bool IsLoggedIn
		{
			get { return AccessToken.CurrentAccessToken != null; }
		}

		/// <summary>
		/// Only onInitComplete is used, and it runs before Init returns; onHideUnity is never
		/// called, whereas the SDK calls it when its own views cover the game.
		/// </summary>
		public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
		{
			Log("Init");
			IsInitialized = true;
			if (onInitComplete != null) onInitComplete();
		}

		/// <summary>
		/// Only logs; no app-activation event is recorded, unlike the SDK.
		/// </summary>
		public static void ActivateApp()
		{
			Log("ActivateApp");
		}

		public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
		{
			LogIn("LogInWithReadPermissions", permissions, callback);
		}

		public static void LogInWithPublishPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
		{
			LogIn("LogInWithPublishPermissions", permissions, callback);
		}

		public static void LogOut()
		{
			Log("LogOut");
			AccessToken.CurrentAccessToken = null;
		}

		/// <summary>
		/// Answers "me", the user's id or a friend's id (profile fields), ".../friends",
		/// ".../picture" and ".../permissions" from the data; a POST answers with a new id.
		/// A path kept in FacebookStandIn.GraphAnswers answers as kept.
		/// </summary>
		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
		{
			Log(string.Format("API {0} {1}{2}", method, query,
				formData != null ? " " + string.Join("&", formData.Select(p => p.Key + "=" + p.Value)) : string.Empty));
			Answer(callback, Graph(query ?? string.Empty, method));
		}

		/// <summary>
		/// The dialog sends to the users given in <paramref name="to"/>; with none given, to the
		/// user's friends not excluded, up to maxRecipients.
		/// </summary>
		public static void AppRequest(string message, IEnumerable<string> to = null, IEnumerable<object> filters = null,
			IEnumerable<string> excludeIds = null, int? maxRecipients = null, string data = "", string title = "",
			FacebookDelegate<IAppRequestResult> callback = null)
		{
			Log(string.Format("AppRequest \"{0}\" \"{1}\" to {2} data \"{3}\"", title, message,
				to != null ? string.Join(",", to) : "(chosen)", data));
			Result result;
			var user = SignedInUser();
			if (user == null)
			{
				result = Result.Failure("AppRequest: no user is signed in");
			}
			else
			{
				var recipients = to != null
					? to.ToList()
					: user.Friends.Select(f => f.Id).Where(id => excludeIds == null || !excludeIds.Contains(id)).ToList();
				if (to == null && maxRecipients.HasValue) recipients = recipients.Take(maxRecipients.Value).ToList();
				result = recipients.Count == 0
					? Result.Cancel()
					: Result.Success(new Dictionary<string, object> {{"request", NewId()}, {"to", string.Join(",", recipients)}});
			}
			Answer(callback, result);
		}

		public static void ShareLink(Uri contentURL = null, string contentTitle = "", string contentDescription = "",
			Uri photoURL = null, FacebookDelegate<IShareResult> callback = null)
		{
			Log(string.Format("ShareLink {0} \"{1}\" \"{2}\" {3}", contentURL, contentTitle, contentDescription, photoURL));
			Answer(callback, Share());
		}

		public static void FeedShare(string toId = "", Uri link = null, string linkName = "", string linkCaption = "",
			string linkDescription = "", Uri picture = null, string mediaSource = "", FacebookDelegate<IShareResult> callback = null)
		{
			Log(string.Format("FeedShare to \"{0}\" {1} \"{2}\" \"{3}\" \"{4}\" {5}", toId, link, linkName, linkCaption, linkDescription, picture));
			Answer(callback, Share());
		}

		public static class Mobile
		{
			public static void AppInvite(Uri appLinkUrl, Uri previewImageUrl = null, FacebookDelegate<IAppInviteResult> callback = null)
			{
				Log(string.Format("Mobile.AppInvite {0} {1}", appLinkUrl, previewImageUrl));
				Answer(callback, appLinkUrl == null
					? Result.Failure("AppInvite: no app link")
					: Result.Success(new Dictionary<string, object> {{"didComplete", true}}));
			}
		}

		internal static void Log(string message)
		{
			Console.WriteLine("[Facebook stand-in] " + message);
		}

		private static void LogIn(string call, IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
		{
			Log(call + " " + (permissions != null ? string.Join(",", permissions) : string.Empty));
			var user = FacebookStandIn.User;
			Result result;
			if (user == null)
			{
				result = Result.Cancel();
			}
			else
			{
				AccessToken.CurrentAccessToken = new AccessToken(user.Token ?? "stand-in-token-" + user.Id, user.Id,
					DateTime.UtcNow.AddDays(60), user.Permissions);
				result = Result.Login(AccessToken.CurrentAccessToken);
			}
			Answer(callback, result);
		}

		/// <summary>
		/// No share dialog is shown, so a share here is never cancelled and never fails, as one can
		/// in the SDK.
		/// </summary>
		private static Result Share()
		{
			var user = SignedInUser();
			return Result.Success(new Dictionary<string, object> {{"id", (user != null ? user.Id + "_" : string.Empty) + NewId()}});
		}

		private static Result Graph(string query, HttpMethod method)
		{
			var parts = query.Split(new[] {'?'}, 2);
			var path = "/" + parts[0].Trim('/');
			string kept;
			if (FacebookStandIn.GraphAnswers.TryGetValue(path, out kept)) return Result.FromJson(kept);

			var user = SignedInUser();
			if (user == null) return Result.Failure("An active access token must be used to query information about the current user.");
			// A POST gets a fresh numeric id but stores nothing, so a later GET of the same path
			// does not see it.
			if (method == HttpMethod.POST) return Result.Success(new Dictionary<string, object> {{"id", NewId()}});

			var fields = Fields(parts.Length > 1 ? parts[1] : string.Empty);
			var segments = path.Split(new[] {'/'}, StringSplitOptions.RemoveEmptyEntries);
			if (segments.Length == 0) return Result.Failure("Unsupported get request.");
			var person = segments[0] == "me" || segments[0] == user.Id
				? user
				: user.Friends.FirstOrDefault(f => f.Id == segments[0]);
			if (person == null) return Result.Failure("Unsupported get request. Object with ID '" + segments[0] + "' does not exist.");
			if (segments.Length == 1) return Result.Success(person.Fields(fields));

			switch (segments[1])
			{
				case "picture":
					return Result.Success(person.PictureData());
				case "friends":
					var friends = person == user ? user.Friends : new List<FacebookStandInFriend>();
					return Result.Success(new Dictionary<string, object>
					{
						{"data", friends.Select(f => (object) f.Fields(fields)).ToList()},
						{"summary", new Dictionary<string, object> {{"total_count", friends.Count}}}
					});
				case "permissions":
					return Result.Success(new Dictionary<string, object>
					{
						{"data", AccessToken.CurrentAccessToken.Permissions
							.Select(p => (object) new Dictionary<string, object> {{"permission", p}, {"status", "granted"}}).ToList()}
					});
				default:
					return Result.Failure("Unknown path components: /" + string.Join("/", segments.Skip(1)));
			}
		}

		/// <summary>
		/// The field names of "fields=a,b.width(9),c{d}", without their modifiers.
		/// </summary>
		private static ICollection<string> Fields(string queryString)
		{
			foreach (var pair in queryString.Split('&'))
			{
				var keyValue = pair.Split(new[] {'='}, 2);
				if (keyValue[0] != "fields" || keyValue.Length < 2) continue;
				return Uri.UnescapeDataString(keyValue[1]).Split(',')
					.Select(f => f.Split('.', '{', '(')[0].Trim())
					.Where(f => f.Length > 0)
					.ToList();
			}
			return new List<string>();
		}

		private static FacebookStandInUser SignedInUser()
		{
			var token = AccessToken.CurrentAccessToken;
			var user = FacebookStandIn.User;
			return token != null && user != null && token.UserId == user.Id ? user : null;
		}

		private static string NewId()
		{
			return (++_lastId).ToString();
		}

		private static void Answer<T>(FacebookDelegate<T> callback, Result result) where T : class, IResult
		{
			Log("answer " + result.RawResult);
			if (callback != null) callback(result as T);
		}
	}
}

// Stand-in for the Facebook SDK for Unity (Facebook.Unity): the data the sign-in stand-in answers from (the user, friends, graph answers), set by the host from a folder or by a test.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace Facebook.Unity
{
	/// <summary>
	/// What the sign-in stand-in knows. With no User every login answers as cancelled.
	/// The file <see cref="FileName"/> in a folder holds the same data as JSON:
	/// {"user": {"id", "name", "first_name", "last_name", "email", "birthday", "gender", "token",
	/// "permissions": [..], "picture": url, "friends": [{"id", "name", "first_name", "last_name", "picture"}]},
	/// "graph": {"/path": {answer}}}. A "graph" entry answers that path (query left out) as given.
	/// </summary>
	public static class FacebookStandIn
	{
		public const string FileName = "facebook.json";

		public static FacebookStandInUser User { get; set; }

		public static Dictionary<string, string> GraphAnswers { get; private set; } = new Dictionary<string, string>();

		/// <summary>
		/// Forgets the user, the graph answers and the session.
		/// </summary>
		public static void Reset()
		{
			User = null;
			GraphAnswers = new Dictionary<string, string>();
			AccessToken.CurrentAccessToken = null;
		}

		/// <summary>
		/// Reads <see cref="FileName"/> from the folder; a missing file leaves nobody to sign in.
		/// </summary>
		public static void Load(string folder)
		{
			Reset();
			var path = Path.Combine(folder, FileName);
			if (!File.Exists(path))
			{
				FB.Log("no " + path + ": every login answers cancelled");
				return;
			}
			using (var document = JsonDocument.Parse(File.ReadAllText(path)))
			{
				JsonElement element;
				if (document.RootElement.TryGetProperty("user", out element) && element.ValueKind == JsonValueKind.Object)
					User = ReadUser(element);
				if (document.RootElement.TryGetProperty("graph", out element) && element.ValueKind == JsonValueKind.Object)
					foreach (var answer in element.EnumerateObject())
						GraphAnswers["/" + answer.Name.TrimStart('/')] = answer.Value.GetRawText();
			}
			FB.Log("loaded " + path + (User != null ? ": user " + User.Id : ": no user"));
		}

		private static FacebookStandInUser ReadUser(JsonElement element)
		{
			var user = new FacebookStandInUser();
			ReadPerson(element, user);
			user.Token = Text(element, "token");
			user.Email = Text(element, "email");
			user.Birthday = Text(element, "birthday");
			user.Gender = Text(element, "gender");
			JsonElement list;
			if (element.TryGetProperty("permissions", out list) && list.ValueKind == JsonValueKind.Array)
				user.Permissions = list.EnumerateArray().Select(p => p.GetString()).ToList();
			if (element.TryGetProperty("friends", out list) && list.ValueKind == JsonValueKind.Array)
				user.Friends = list.EnumerateArray().Select(f =>
				{
					var friend = new FacebookStandInFriend();
					ReadPerson(f, friend);
					return friend;
				}).ToList();
			return user;
		}

		private static void ReadPerson(JsonElement element, FacebookStandInFriend person)
		{
			person.Id = Text(element, "id");
			person.Name = Text(element, "name");
			person.FirstName = Text(element, "first_name");
			person.LastName = Text(element, "last_name");
			person.Picture = Text(element, "picture");
		}

		private static string Text(JsonElement element, string name)
		{
			JsonElement value;
			if (!element.TryGetProperty(name, out value) || value.ValueKind == JsonValueKind.Null) return null;
			return value.ValueKind == JsonValueKind.String ? value.GetString() : value.GetRawText();
		}
	}

	public class FacebookStandInFriend
	{
		public string Id { get; set; }

		public string Name { get; set; }

		public string FirstName { get; set; }

		public string LastName { get; set; }

		/// <summary>
		/// Picture URL; empty answers a silhouette.
		/// </summary>
		public string Picture { get; set; }

		/// <summary>
		/// The person's profile fields as the graph answers them; with no field list, id and name.
		/// </summary>
		internal virtual Dictionary<string, object> Fields(ICollection<string> fields)
		{
			var all = new Dictionary<string, object>
			{
				{"id", Id},
				{"name", Name},
				{"first_name", FirstName},
				{"last_name", LastName},
				{"picture", PictureData()}
			};
			return Select(all, fields);
		}

		internal Dictionary<string, object> PictureData()
		{
			return new Dictionary<string, object>
			{
				{"data", new Dictionary<string, object> {{"url", Picture ?? string.Empty}, {"is_silhouette", string.IsNullOrEmpty(Picture)}}}
			};
		}

		protected static Dictionary<string, object> Select(Dictionary<string, object> all, ICollection<string> fields)
		{
			var wanted = fields.Count > 0 ? fields : new[] {"id", "name"};
			var selected = new Dictionary<string, object>();
			foreach (var field in wanted)
				if (all.ContainsKey(field) && all[field] != null) selected[field] = all[field];
			if (!selected.ContainsKey("id")) selected["id"] = all["id"];
			return selected;
		}
	}

	public class FacebookStandInUser : FacebookStandInFriend
	{
		public FacebookStandInUser()
		{
			Permissions = new List<string> {"public_profile"};
			Friends = new List<FacebookStandInFriend>();
		}

		public string Token { get; set; }

		public string Email { get; set; }

		/// <summary>
		/// As the graph gives it, MM/DD/YYYY.
		/// </summary>
		public string Birthday { get; set; }

		public string Gender { get; set; }

		/// <summary>
		/// The permissions the user grants; a login asking for others gets only these.
		/// </summary>
		public List<string> Permissions { get; set; }

		public List<FacebookStandInFriend> Friends { get; set; }

		internal override Dictionary<string, object> Fields(ICollection<string> fields)
		{
			var all = base.Fields(new List<string> {"id", "name", "first_name", "last_name", "picture"});
			all["email"] = Email;
			all["birthday"] = Birthday;
			all["gender"] = Gender;
			all["friends"] = new Dictionary<string, object>
			{
				{"data", new List<object>()},
				{"summary", new Dictionary<string, object> {{"total_count", Friends.Count}}}
			};
			return Select(all, fields);
		}
	}
}

// Stand-in for the game servers (SmartFox game server and REST services): answers from a data folder; the servers themselves are not rebuilt.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using Sfs2X;

namespace LocalServer
{
	/// <summary>
	/// The data folder (DataFolder):
	/// - network-config.json and every other file are served over HTTP by path (see HttpStandIn);
	///   "{base}" in a served .json file becomes BaseUrl ("http://127.0.0.1:PORT/");
	/// - sfs/&lt;Name&gt;.json keeps the game server's answers for one kind of request: Name is the
	///   short class name of an extension request's body (e.g. ProfileDataRequest), or the request
	///   type for the others (LoginRequest, LogoutRequest, LeaveRoomRequest,
	///   SetUserVariablesRequest, SetRoomVariablesRequest). The file holds one answer (a JSON
	///   object, given every time) or a list of answers given in order, the last one repeating.
	///   What an answer may hold is described on GameServerSession; JSON values on SfsJson.
	/// An extension request with no answer kept is logged and left unanswered; a login with none
	/// succeeds as user 1 with the request's user name.
	/// The SmartFox client reaches this stand-in in-process when it connects to this machine
	/// (any port).
	/// </summary>
	public static class GameServerStandIn
	{
		private static readonly object Sync = new object();
		private static readonly List<GameServerSession> sessions = new List<GameServerSession>();
		private static readonly List<ReceivedRequest> requests = new List<ReceivedRequest>();
		private static string dataFolder;
		private static HttpStandIn http;

		static GameServerStandIn()
		{
			Answers = new AnswerBook();
			Log = message => Console.WriteLine("[server stand-in] " + message);
		}

		/// <summary>
		/// The folder the answers are read from. Setting it forgets which answers were given.
		/// </summary>
		public static string DataFolder
		{
			get { return dataFolder; }
			set
			{
				dataFolder = value == null ? null : Path.GetFullPath(value);
				Answers.Reset();
			}
		}

		/// <summary>
		/// The HTTP port to listen on; 0 (the default) lets Start choose a free one.
		/// </summary>
		public static int FixedPort { get; set; }

		/// <summary>
		/// Where the stand-in's messages go; Console by default.
		/// </summary>
		public static Action<string> Log { get; set; }

		public static AnswerBook Answers { get; private set; }

		/// <summary>
		/// The HTTP port in use; 0 when not started.
		/// </summary>
		public static int Port
		{
			get { return http != null ? http.Port : 0; }
		}

		/// <summary>
		/// "http://127.0.0.1:PORT/", with the trailing slash; null when not started.
		/// </summary>
		public static string BaseUrl
		{
			get { return http != null ? "http://127.0.0.1:" + http.Port + "/" : null; }
		}

		/// <summary>
		/// The URL of the network config the program loads at start.
		/// </summary>
		public static string ConfigUrl
		{
			get { return BaseUrl == null ? null : BaseUrl + "network-config.json"; }
		}

		/// <summary>
		/// Sets the data folder (when given) and starts serving HTTP on 127.0.0.1. Starting again
		/// while running only changes the data folder.
		/// </summary>
		public static void Start(string folder = null)
		{
			lock (Sync)
			{
				if (folder != null)
				{
					DataFolder = folder;
				}
				if (DataFolder == null)
				{
					throw new InvalidOperationException("GameServerStandIn.DataFolder is not set");
				}
				if (http == null)
				{
					http = new HttpStandIn(FixedPort);
					Write("serving " + DataFolder + " at " + BaseUrl);
				}
			}
		}

		/// <summary>
		/// Stops HTTP and drops every SmartFox connection.
		/// </summary>
		public static void Stop()
		{
			lock (Sync)
			{
				if (http != null)
				{
					http.Dispose();
					http = null;
				}
				foreach (var session in sessions.ToList())
				{
					session.Kill();
				}
				sessions.Clear();
			}
		}

		/// <summary>
		/// Forgets the answers given, the requests received and the connections.
		/// </summary>
		public static void Reset()
		{
			lock (Sync)
			{
				Answers.Reset();
				requests.Clear();
				sessions.Clear();
				HttpStandIn.ClearRecords();
			}
		}

		/// <summary>
		/// Every SmartFox request received so far, oldest first.
		/// </summary>
		public static IList<ReceivedRequest> Requests
		{
			get { lock (Sync) return requests.ToList(); }
		}

		/// <summary>
		/// Every HTTP request received so far, oldest first.
		/// </summary>
		public static IList<HttpRecord> HttpRequests
		{
			get { return HttpStandIn.Records; }
		}

		public static IList<GameServerSession> Sessions
		{
			get { lock (Sync) return sessions.ToList(); }
		}

		/// <summary>
		/// The newest open SmartFox connection, or null.
		/// </summary>
		public static GameServerSession Session
		{
			get { lock (Sync) return sessions.LastOrDefault(s => s.IsOpen); }
		}

		/// <summary>
		/// The class name of the command envelope ("data") the client sends; replies use the same.
		/// </summary>
		internal static string CommandClassName
		{
			get
			{
				if (commandClassName == null)
				{
					var type = SfsJson.FindClass("BaseCommand");
					commandClassName = type != null ? type.FullName : "BaseCommand";
				}
				return commandClassName;
			}
			set { commandClassName = value; }
		}
		private static string commandClassName;

		internal static GameServerSession Open(SmartFox client, string host, int port)
		{
			if (DataFolder == null)
			{
				Write("SFS connection to " + host + ":" + port + " refused: no data folder set");
				return null;
			}
			var session = new GameServerSession(client, host, port);
			lock (Sync)
			{
				sessions.Add(session);
			}
			Write("SFS connection from a client to " + host + ":" + port);
			return session;
		}

		internal static void Record(ReceivedRequest request)
		{
			lock (Sync)
			{
				requests.Add(request);
			}
		}

		internal static void Write(string message)
		{
			var log = Log;
			if (log != null)
			{
				log(message);
			}
		}
	}

	/// <summary>
	/// The answers of sfs/&lt;Name&gt;.json, each file read when asked (so a test may rewrite it),
	/// with a count of the answers already given per name.
	/// </summary>
	public class AnswerBook
	{
		private readonly Dictionary<string, int> _given = new Dictionary<string, int>();

		public void Reset()
		{
			lock (_given)
			{
				_given.Clear();
			}
		}

		/// <summary>
		/// The next answer for name, or null when none is kept.
		/// </summary>
		public JsonElement? Next(string name)
		{
			return Take(name, true);
		}

		/// <summary>
		/// The answer Next would give, without using it up.
		/// </summary>
		public JsonElement? Peek(string name)
		{
			return Take(name, false);
		}

		private JsonElement? Take(string name, bool consume)
		{
			var folder = GameServerStandIn.DataFolder;
			if (folder == null || name == null)
			{
				return null;
			}
			string path = Path.Combine(folder, "sfs", name + ".json");
			if (!File.Exists(path))
			{
				return null;
			}
			JsonElement root;
			try
			{
				using (var document = JsonDocument.Parse(File.ReadAllText(path), SfsJson.Options))
				{
					root = document.RootElement.Clone();
				}
			}
			catch (JsonException e)
			{
				GameServerStandIn.Write("data: " + path + " is not valid JSON: " + e.Message);
				return null;
			}
			if (root.ValueKind != JsonValueKind.Array)
			{
				return root;
			}
			int count = root.GetArrayLength();
			if (count == 0)
			{
				return null;
			}
			lock (_given)
			{
				int given;
				_given.TryGetValue(name, out given);
				var answer = root[Math.Min(given, count - 1)];
				if (consume)
				{
					_given[name] = given + 1;
				}
				return answer;
			}
		}
	}
}

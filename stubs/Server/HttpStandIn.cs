// Stand-in for the REST services (client, asset, CApi, coupon, inapp): a small HTTP/1.1 server on 127.0.0.1 answering from the data folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace LocalServer
{
	/// <summary>
	/// Serves files from GameServerStandIn.DataFolder over HTTP on the loopback address and logs
	/// each request as an HttpRecord. Constructing HttpStandIn binds the listener (port 0 lets the
	/// system pick a free port, read back into Port) and starts a background accept thread that
	/// gives every connection its own thread. Serve reads the request line, headers and a
	/// Content-Length body; Answer then picks the file through FindFile and records the outcome,
	/// and the reply is written with Connection: close, so each connection carries one request. The
	/// record list is static and shared by every instance under its own lock, and Dispose stops the
	/// listener, which ends the accept loop through the exception AcceptTcpClient then throws.
	/// </summary>
	public class HttpRecord
	{
		public string Method { get; set; }
		public string Path { get; set; }
		public string Query { get; set; }
		public string Body { get; set; }
		public int Status { get; set; }
		public string File { get; set; }

		public override string ToString()
		{
			return Method + " " + Path + (string.IsNullOrEmpty(Query) ? "" : "?" + Query) + " -> " + Status;
		}
	}

	/// <summary>
	/// A request path names a file under the data folder. For path P and method M the first
	/// file found answers: "P.k=v.json" for each query parameter k=v (userId and sessionId
	/// aside, in the order given), "P.M.json", "P.json", then P itself. "{base}" in a .json file
	/// is replaced by the stand-in's base URL. A missing file answers 404, except asset-bundle
	/// downloads (paths holding "/bundle/download/"), which answer blank bytes.
	/// </summary>
	internal sealed class HttpStandIn : IDisposable
	{
		private static readonly List<HttpRecord> records = new List<HttpRecord>();
		private static readonly string[] SessionParameters = { "userId", "sessionId" };
		private readonly TcpListener _listener;
		private readonly Thread _thread;
		private volatile bool _stopped;

		public HttpStandIn(int port)
		{
			_listener = new TcpListener(IPAddress.Loopback, port);
			_listener.Start();
			Port = ((IPEndPoint)_listener.LocalEndpoint).Port;
			_thread = new Thread(AcceptLoop) { IsBackground = true, Name = "HTTP stand-in" };
			_thread.Start();
		}

		public int Port { get; private set; }

		public static IList<HttpRecord> Records
		{
			get { lock (records) return records.ToList(); }
		}

		public static void ClearRecords()
		{
			lock (records)
			{
				records.Clear();
			}
		}

		public void Dispose()
		{
			_stopped = true;
			_listener.Stop();
		}

		private void AcceptLoop()
		{
			while (!_stopped)
			{
				TcpClient client;
				try
				{
					client = _listener.AcceptTcpClient();
				}
				catch (SocketException)
				{
					return;
				}
				catch (ObjectDisposedException)
				{
					return;
				}
				new Thread(() => Serve(client)) { IsBackground = true, Name = "HTTP stand-in request" }.Start();
			}
		}

		private void Serve(TcpClient client)
		{
			using (client)
			{
				try
				{
					var stream = client.GetStream();
					string method, target;
					Dictionary<string, string> headers;
					byte[] body;
					if (!ReadRequest(stream, out method, out target, out headers, out body))
					{
						return;
					}
					int status;
					string contentType;
					byte[] answer = Answer(method, target, body, out status, out contentType);
					var head = new StringBuilder();
					head.Append("HTTP/1.1 ").Append(status).Append(status == 200 ? " OK" : " Not Found").Append("\r\n");
					head.Append("Content-Type: ").Append(contentType).Append("\r\n");
					head.Append("Content-Length: ").Append(answer.Length).Append("\r\n");
					head.Append("Connection: close\r\n\r\n");
					var headBytes = Encoding.ASCII.GetBytes(head.ToString());
					stream.Write(headBytes, 0, headBytes.Length);
					if (method != "HEAD")
					{
						stream.Write(answer, 0, answer.Length);
					}
					stream.Flush();
				}
				catch (IOException)
				{
				}
				catch (Exception e)
				{
					GameServerStandIn.Write("HTTP error: " + e);
				}
			}
		}

		private static bool ReadRequest(Stream stream, out string method, out string target,
			out Dictionary<string, string> headers, out byte[] body)
		{
			method = target = null;
			headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
			body = new byte[0];

			var buffer = new List<byte>();
			int headerEnd = -1;
			var chunk = new byte[4096];
			while (headerEnd < 0)
			{
				int read = stream.Read(chunk, 0, chunk.Length);
				if (read <= 0)
				{
					return false;
				}
				buffer.AddRange(chunk.Take(read));
				for (int i = 3; i < buffer.Count; i++)
				{
					if (buffer[i - 3] == '\r' && buffer[i - 2] == '\n' && buffer[i - 1] == '\r' && buffer[i] == '\n')
					{
						headerEnd = i + 1;
						break;
					}
				}
			}

			var lines = Encoding.ASCII.GetString(buffer.ToArray(), 0, headerEnd).Split(new[] { "\r\n" }, StringSplitOptions.None);
			var requestLine = lines[0].Split(' ');
			if (requestLine.Length < 2)
			{
				return false;
			}
			method = requestLine[0].ToUpperInvariant();
			target = requestLine[1];
			foreach (var line in lines.Skip(1))
			{
				int colon = line.IndexOf(':');
				if (colon > 0)
				{
					headers[line.Substring(0, colon).Trim()] = line.Substring(colon + 1).Trim();
				}
			}

			string lengthText;
			int length = headers.TryGetValue("Content-Length", out lengthText) ? int.Parse(lengthText) : 0;
			var content = buffer.Skip(headerEnd).ToList();
			while (content.Count < length)
			{
				int read = stream.Read(chunk, 0, Math.Min(chunk.Length, length - content.Count));
				if (read <= 0)
				{
					break;
				}
				content.AddRange(chunk.Take(read));
			}
			body = content.ToArray();
			return true;
		}

		private static byte[] Answer(string method, string target, byte[] body, out int status, out string contentType)
		{
			if (target.StartsWith("http://") || target.StartsWith("https://"))
			{
				target = new Uri(target).PathAndQuery;
			}
			int q = target.IndexOf('?');
			string path = Uri.UnescapeDataString(q >= 0 ? target.Substring(0, q) : target);
			string query = q >= 0 ? target.Substring(q + 1) : string.Empty;
			var record = new HttpRecord { Method = method, Path = path, Query = query, Body = Encoding.UTF8.GetString(body) };

			string file = FindFile(path, method, query);
			byte[] answer;
			if (file != null)
			{
				status = 200;
				answer = File.ReadAllBytes(file);
				contentType = ContentType(file);
				if (file.EndsWith(".json", StringComparison.OrdinalIgnoreCase))
				{
					answer = Encoding.UTF8.GetBytes(Encoding.UTF8.GetString(answer).Replace("{base}", GameServerStandIn.BaseUrl));
				}
				record.File = file;
			}
			else if (path.IndexOf("/bundle/download/", StringComparison.OrdinalIgnoreCase) >= 0)
			{
				status = 200;
				answer = new byte[16];
				contentType = "application/octet-stream";
			}
			else
			{
				status = 404;
				answer = Encoding.UTF8.GetBytes("Not found: " + path);
				contentType = "text/plain";
			}
			record.Status = status;
			lock (records)
			{
				records.Add(record);
			}
			GameServerStandIn.Write("HTTP " + record + (record.File != null ? " (" + record.File + ")" : string.Empty));
			return answer;
		}

		private static string FindFile(string path, string method, string query)
		{
			string folder = GameServerStandIn.DataFolder;
			if (folder == null)
			{
				return null;
			}
			string relative = path.Trim('/');
			if (relative.Length == 0 || relative.Split('/').Any(part => part == ".."))
			{
				return null;
			}
			string basePath = Path.Combine(folder, relative.Replace('/', Path.DirectorySeparatorChar));

			var candidates = new List<string>();
			foreach (var pair in query.Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
			{
				string key = Uri.UnescapeDataString(pair.Split('=')[0]);
				if (SessionParameters.Contains(key))
				{
					continue;
				}
				candidates.Add(basePath + "." + Uri.UnescapeDataString(pair) + ".json");
			}
			candidates.Add(basePath + "." + method + ".json");
			candidates.Add(basePath + ".json");
			candidates.Add(basePath);
			return candidates.FirstOrDefault(File.Exists);
		}

		private static string ContentType(string file)
		{
			switch (Path.GetExtension(file).ToLowerInvariant())
			{
				case ".json": return "application/json";
				case ".txt": return "text/plain";
				case ".png": return "image/png";
				case ".jpg":
				case ".jpeg": return "image/jpeg";
				default: return "application/octet-stream";
			}
		}
	}
}

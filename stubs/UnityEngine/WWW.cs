// Stand-in for the Unity engine: WWW/WWWForm (real HTTP requests to this machine and file:// reads), asset bundles, Caching (on disk), Resources and blank asset placeholders (textures, sprites).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	/// <summary>
	/// A request done for real on a background task: GET, or POST when postData is given, to this machine; file:// URLs are read
	/// from disk. isDone turns true when it has finished; error is null on success, else e.g. "404 Not Found".
	/// </summary>
	public class WWW : CustomYieldInstruction, IDisposable
	{
		private static readonly HttpClient Client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

		private readonly string _url;
		// Set by the request's thread when it has finished; isDone follows it only at the start of the next frame, as the
		// engine publishes a request's result between frames, never in the middle of one.
		private volatile bool _finished;
		private bool _done;
		private static readonly List<WWW> _running = new List<WWW>();
		private byte[] _bytes = new byte[0];
		private string _error;
		private readonly Dictionary<string, string> _responseHeaders = new Dictionary<string, string>();
		private AssetBundle _assetBundle;
		private Texture2D _texture;
		private Action _onDone;

		public WWW(string url) : this(url, (byte[])null, null)
		{
		}

		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			_url = url;
			var hdrs = headers == null ? new Dictionary<string, string>() : new Dictionary<string, string>(headers);
			lock (_running) _running.Add(this);
			// A thread of its own: a request that blocks never holds a pool thread the server's answer needs.
			new Thread(() => Run(postData, hdrs)) { IsBackground = true, Name = "WWW" }.Start();
		}

		private WWW(string url, bool done)
		{
			_url = url;
			_finished = done;
			lock (_running) _running.Add(this);
		}

		/// <summary>Called by the player loop at the start of each frame: finished requests become done.</summary>
		internal static void PublishFinished()
		{
			lock (_running)
			{
				foreach (var www in _running.Where(w => w._finished).ToList())
				{
					www._done = true;
					_running.Remove(www);
				}
			}
		}

		private void Run(byte[] postData, Dictionary<string, string> headers)
		{
			try
			{
				if (_url == null) throw new ArgumentNullException("url");
				if (!_url.StartsWith("file://", StringComparison.OrdinalIgnoreCase) && !IsThisMachine(new Uri(_url).Host))
				{
					// There is no internet here: a request to another machine fails as it does offline.
					_error = "Cannot resolve destination host";
					return;
				}
				if (_url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
				{
					string path = new Uri(_url).LocalPath;
					if (!File.Exists(path))
					{
						_error = "Couldn't open file " + path;
					}
					else
					{
						_bytes = File.ReadAllBytes(path);
					}
					return;
				}
				var request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, _url);
				if (postData != null)
				{
					request.Content = new ByteArrayContent(postData);
					if (!headers.Keys.Any(k => string.Equals(k, "Content-Type", StringComparison.OrdinalIgnoreCase)))
					{
						request.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
					}
				}
				foreach (var h in headers)
				{
					if (h.Key.StartsWith("Content-", StringComparison.OrdinalIgnoreCase))
					{
						if (request.Content != null)
						{
							request.Content.Headers.Remove(h.Key);
							request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
						}
					}
					else
					{
						request.Headers.TryAddWithoutValidation(h.Key, h.Value);
					}
				}
				using (var response = Client.Send(request))
				{
					using (var stream = response.Content.ReadAsStream())
					using (var ms = new MemoryStream())
					{
						stream.CopyTo(ms);
						_bytes = ms.ToArray();
					}
					_responseHeaders["STATUS"] = "HTTP/" + response.Version + " " + (int)response.StatusCode + " " + response.ReasonPhrase;
					foreach (var h in response.Headers) _responseHeaders[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
					foreach (var h in response.Content.Headers) _responseHeaders[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
					if (!response.IsSuccessStatusCode)
					{
						_error = (int)response.StatusCode + " " + response.ReasonPhrase;
					}
				}
			}
			catch (Exception e)
			{
				var inner = e;
				while (inner.InnerException != null) inner = inner.InnerException;
				_error = inner is TaskCanceledException || inner is TimeoutException ? "Request timeout" : inner.Message;
			}
			finally
			{
				_finished = true;
				var a = _onDone;
				if (a != null) a();
			}
		}

		private static bool IsThisMachine(string host)
		{
			System.Net.IPAddress address;
			return host == "localhost" || (System.Net.IPAddress.TryParse(host, out address) && System.Net.IPAddress.IsLoopback(address));
		}

		public string url
		{
			get { return _url; }
		}

		public bool isDone
		{
			get { return _done; }
		}

		public float progress
		{
			get { return _done ? 1f : 0f; }
		}

		public string error
		{
			get { return _done ? _error : null; }
		}

		public string text
		{
			get
			{
				if (!_done) return "";
				var b = _bytes;
				int start = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(b, start, b.Length - start);
			}
		}

		/// <summary>A blank texture; its size is read from a PNG header when the answer is one, else 8x8.</summary>
		public Texture2D texture
		{
			get
			{
				if (_texture == null)
				{
					_texture = new Texture2D(8, 8);
					if (_done) _texture.LoadImage(_bytes);
				}
				return _texture;
			}
		}

		/// <summary>A blank asset bundle (null while not done or on error).</summary>
		public AssetBundle assetBundle
		{
			get
			{
				if (!_done || _error != null) return null;
				if (_assetBundle == null) _assetBundle = new AssetBundle(BundleNameOf(_url));
				return _assetBundle;
			}
		}

		public override bool keepWaiting
		{
			get { return !_done; }
		}

		public void Dispose()
		{
		}

		internal static string BundleNameOf(string url)
		{
			if (string.IsNullOrEmpty(url)) return "";
			var path = url;
			int q = path.IndexOf('?');
			if (q >= 0) path = path.Substring(0, q);
			int slash = path.LastIndexOf('/');
			return slash >= 0 ? path.Substring(slash + 1) : path;
		}

		/// <summary>Escapes a query key or value, so that spaces, '&' and '=' reach the server as data.</summary>
		public static string EscapeURL(string s)
		{
			return Uri.EscapeDataString(s);
		}

		public static WWW LoadFromCacheOrDownload(string url, Hash128 hash)
		{
			return LoadFromCacheOrDownload(url, hash, 0u);
		}

		public static WWW LoadFromCacheOrDownload(string url, Hash128 hash, uint crc)
		{
			var file = Caching.FileOf(url, hash);
			if (File.Exists(file)) return new WWW(url, true) { _bytes = File.ReadAllBytes(file) };
			var www = new WWW(url);
			www._onDone = () =>
			{
				if (www._error == null) Caching.Add(file, www._bytes);
			};
			if (www._finished && www._error == null) Caching.Add(file, www._bytes);
			return www;
		}
	}

	public class WWWForm
	{
		private readonly List<KeyValuePair<string, string>> _fields = new List<KeyValuePair<string, string>>();
		private readonly Dictionary<string, string> _headers = new Dictionary<string, string>();

		public WWWForm()
		{
			_headers["Content-Type"] = "application/x-www-form-urlencoded";
		}

		public void AddField(string fieldName, string value)
		{
			_fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
		}

		public Dictionary<string, string> headers
		{
			get { return _headers; }
		}

		public byte[] data
		{
			get
			{
				var s = string.Join("&", _fields.Select(f => Uri.EscapeDataString(f.Key) + "=" + Uri.EscapeDataString(f.Value)));
				return Encoding.UTF8.GetBytes(s);
			}
		}
	}

	public struct Hash128 : IEquatable<Hash128>
	{
		private readonly uint _u0, _u1, _u2, _u3;

		public Hash128(uint u32_0, uint u32_1, uint u32_2, uint u32_3)
		{
			_u0 = u32_0;
			_u1 = u32_1;
			_u2 = u32_2;
			_u3 = u32_3;
		}

		public static Hash128 Compute(string data)
		{
			using (var md5 = MD5.Create())
			{
				var b = md5.ComputeHash(Encoding.UTF8.GetBytes(data ?? ""));
				return new Hash128(BitConverter.ToUInt32(b, 0), BitConverter.ToUInt32(b, 4), BitConverter.ToUInt32(b, 8), BitConverter.ToUInt32(b, 12));
			}
		}

		public override string ToString()
		{
			return _u0.ToString("x8") + _u1.ToString("x8") + _u2.ToString("x8") + _u3.ToString("x8");
		}

		public bool Equals(Hash128 o) { return _u0 == o._u0 && _u1 == o._u1 && _u2 == o._u2 && _u3 == o._u3; }
		public override bool Equals(object obj) { return obj is Hash128 h && Equals(h); }
		public override int GetHashCode() { return (int)(_u0 ^ _u1 ^ _u2 ^ _u3); }
	}

	/// <summary>The bundles fetched with WWW.LoadFromCacheOrDownload, kept on disk from one start to the next: a file per bundle name and version under Application.persistentDataPath.</summary>
	public static class Caching
	{
		private static readonly object _lock = new object();

		public static long maximumAvailableDiskSpace { get; set; } = long.MaxValue;

		public static long spaceOccupied
		{
			get
			{
				lock (_lock) return Directory.Exists(Folder) ? Directory.GetFiles(Folder, "*", SearchOption.AllDirectories).Sum(f => new FileInfo(f).Length) : 0L;
			}
		}

		private static string Folder
		{
			get { return Path.Combine(Application.persistentDataPath, "UnityCache"); }
		}

		/// <summary>The file that holds a bundle's version: the bundle's name, then its hash.</summary>
		internal static string FileOf(string url, Hash128 hash)
		{
			return Path.Combine(Folder, WWW.BundleNameOf(url), hash.ToString());
		}

		internal static void Add(string file, byte[] bytes)
		{
			lock (_lock)
			{
				Directory.CreateDirectory(Path.GetDirectoryName(file));
				File.WriteAllBytes(file, bytes);
			}
		}

		public static bool IsVersionCached(string url, Hash128 hash)
		{
			lock (_lock) return File.Exists(FileOf(url, hash));
		}

		public static bool CleanCache()
		{
			lock (_lock)
			{
				if (Directory.Exists(Folder)) Directory.Delete(Folder, true);
			}
			return true;
		}
	}

	public class AssetBundle : Object
	{
		public AssetBundle()
		{
		}

		internal AssetBundle(string bundleName)
		{
			name = bundleName;
		}

		public T LoadAsset<T>(string assetName) where T : Object
		{
			return (T)LoadAsset(assetName, typeof(T));
		}

		public Object LoadAsset(string assetName, Type type)
		{
			var made = Placeholder.AssetMaker != null ? Placeholder.AssetMaker(assetName, type) : null;
			return made ?? Placeholder.Create(type, assetName) as Object;
		}

		public AssetBundleRequest LoadAssetAsync(string assetName, Type type)
		{
			var asset = LoadAsset(assetName, type);
			return new AssetBundleRequest(asset, new[] { asset });
		}

		public AssetBundleRequest LoadAssetWithSubAssetsAsync<T>(string assetName) where T : Object
		{
			return LoadAssetAsync(assetName, typeof(T));
		}

		public void Unload(bool unloadAllLoadedObjects)
		{
			_destroyed = true;
		}
	}

	public class AssetBundleRequest : AsyncOperation
	{
		internal AssetBundleRequest(Object asset, Object[] all)
		{
			this.asset = asset;
			allAssets = all;
			Complete();
		}

		public Object asset { get; private set; }
		public Object[] allAssets { get; private set; }
	}

	/// <summary>A manifest with no bundles and no dependencies; a bundle's hash is derived from its name.</summary>
	public class AssetBundleManifest : Object
	{
		public string[] GetAllAssetBundlesWithVariant()
		{
			return new string[0];
		}

		public string[] GetAllDependencies(string assetBundleName)
		{
			return new string[0];
		}

		public Hash128 GetAssetBundleHash(string assetBundleName)
		{
			return Hash128.Compute(assetBundleName);
		}
	}

	public static class Resources
	{
		public static T Load<T>(string path) where T : Object
		{
			return (T)Load(path, typeof(T));
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			return Placeholder.Create(systemTypeInstance, Path.GetFileName(path ?? "")) as Object;
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			return AsyncOperation.Done();
		}
	}

	/// <summary>
	/// Blank placeholders for missing art and prefabs. Public so the host and tests can fill serialized fields.
	/// A GameObject or component placeholder is a prefab: it lives outside every scene, is never awake, and
	/// Instantiate makes live copies of it.
	/// </summary>
	public static class Placeholder
	{
		/// <summary>Makes the asset a bundle holds under a name (a prefab with its components), or null for a blank placeholder; set by the host.</summary>
		public static Func<string, Type, Object> AssetMaker;

		public static T Create<T>(string name)
		{
			return (T)Create(typeof(T), name);
		}

		public static object Create(Type type, string name)
		{
			if (type == null || type == typeof(Object) || type == typeof(GameObject)) return Prefab(name, null);
			if (typeof(Component).IsAssignableFrom(type))
			{
				if (type.IsAbstract || type.IsInterface) return null;
				var go = Prefab(name, type);
				return go.GetComponent(type);
			}
			if (typeof(ScriptableObject).IsAssignableFrom(type))
			{
				if (type.IsAbstract) return null;
				var so = ScriptableObject.CreateInstance(type);
				so.name = name ?? "";
				return so;
			}
			if (type == typeof(Texture2D) || type == typeof(Texture)) return new Texture2D(2, 2) { name = name ?? "" };
			if (type == typeof(Sprite)) return Sprite.Create(new Texture2D(2, 2), new Rect(0, 0, 2, 2), new Vector2(0.5f, 0.5f));
			if (typeof(Object).IsAssignableFrom(type) && !type.IsAbstract)
			{
				var o = (Object)Activator.CreateInstance(type, true);
				o.name = name ?? "";
				return o;
			}
			if (type.IsValueType) return Activator.CreateInstance(type);
			return null;
		}

		/// <summary>A prefab GameObject (outside every scene) with the given components added.</summary>
		public static GameObject Prefab(string name, params Type[] components)
		{
			var go = new GameObject(name ?? "", true);
			go._scene = Engine.AssetScene;
			if (components != null)
			{
				foreach (var t in components)
				{
					if (t != null) go.AddComponent(t);
				}
			}
			return go;
		}
	}

	public class Texture : Object
	{
		internal int _width;
		internal int _height;

		public virtual int width
		{
			get { return _width; }
			set { _width = value; }
		}

		public virtual int height
		{
			get { return _height; }
			set { _height = value; }
		}

	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			_width = width;
			_height = height;
		}

		/// <summary>Reads the size from a PNG header; other data keeps the size. Returns false for empty data.</summary>
		public bool LoadImage(byte[] data)
		{
			if (data == null || data.Length == 0) return false;
			if (data.Length >= 24 && data[0] == 0x89 && data[1] == 0x50 && data[2] == 0x4E && data[3] == 0x47)
			{
				_width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
				_height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
			}
			return true;
		}
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public Vector2 pivot { get; private set; }
		public float pixelsPerUnit { get; private set; }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			return Create(texture, rect, pivot, 100f);
		}

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
		{
			return new Sprite { texture = texture, rect = rect, pivot = pivot, pixelsPerUnit = pixelsPerUnit, name = texture == null ? "" : texture.name };
		}
	}

}

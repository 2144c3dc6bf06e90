// Stand-in for the Unity engine: Application, PlayerPrefs (a JSON file), Debug, Screen, SystemInfo, Input and the platform enums.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public delegate void LogCallback(string condition, string stackTrace, LogType type);

	public enum LogType
	{
		Error = 0,
		Assert = 1,
		Warning = 2,
		Log = 3,
		Exception = 4
	}

	public enum RuntimePlatform
	{
		OSXEditor = 0,
		OSXPlayer = 1,
		WindowsPlayer = 2,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11,
		LinuxPlayer = 13,
		LinuxEditor = 16,
		WebGLPlayer = 17
	}

	public enum NetworkReachability
	{
		NotReachable = 0,
		ReachableViaCarrierDataNetwork = 1,
		ReachableViaLocalAreaNetwork = 2
	}

	public enum ThreadPriority
	{
		Low = 0,
		BelowNormal = 1,
		Normal = 2,
		High = 4
	}

	public enum SystemLanguage
	{
		English = 10,
		German = 15,
		Unknown = 42
	}

	public enum ScreenOrientation
	{
		Unknown = 0,
		Portrait = 1,
		PortraitUpsideDown = 2,
		LandscapeLeft = 3,
		LandscapeRight = 4,
		AutoRotation = 5,
		Landscape = 3
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	/// <summary>
	/// The host sets persistentDataPath (default: a folder under the system temp folder). platform reports Android,
	/// internetReachability reachable; both can be set by the host or tests.
	/// </summary>
	public static class Application
	{
		private static string _persistentDataPath;

		public static event LogCallback logMessageReceived;
		public static event LogCallback logMessageReceivedThreaded;
		public static event Action quitting;

		/// <summary>
		/// Unity's persistentDataPath is read-only. Setting it here also clears the loaded
		/// PlayerPrefs, so the next PlayerPrefs call reads PlayerPrefs.json from the new folder.
		/// </summary>
		public static string persistentDataPath
		{
			get
			{
				if (_persistentDataPath == null)
				{
					_persistentDataPath = Path.Combine(Path.GetTempPath(), "unity-standin", "persistent");
				}
				Directory.CreateDirectory(_persistentDataPath);
				return _persistentDataPath;
			}
			set
			{
				_persistentDataPath = value;
				PlayerPrefs.Reload();
			}
		}

		public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static string bundleIdentifier { get { return identifier; } }
		public static string identifier { get; set; } = "com.example.dice";
		public static int targetFrameRate { get; set; } = -1;
		public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.Normal;
		/// <summary>
		/// Here systemLanguage is English unless the host or a test sets it. Unity's is read-only
		/// and reports the device's language.
		/// </summary>
		public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;

		/// <summary>URLs opened by the code, in order (nothing is opened).</summary>
		public static readonly List<string> OpenedUrls = new List<string>();

		/// <summary>
		/// This stub always answers true. Unity answers false for a scene that is not in the build.
		/// </summary>
		public static bool CanStreamedLevelBeLoaded(string levelName)
		{
			return true;
		}

		public static void OpenURL(string url)
		{
			OpenedUrls.Add(url);
			// This stub also writes a log line, which Unity's OpenURL does not do.
			Debug.Log("Application.OpenURL: " + url);
		}

		/// <summary>Sets PlayerLoop.QuitRequested (the host stops running frames) and sends OnApplicationQuit once.</summary>
		public static void Quit()
		{
			if (PlayerLoop.QuitRequested) return;
			Debug.Log("Application.Quit");
			PlayerLoop.QuitRequested = true;
			PlayerLoop.SendApplicationQuit();
		}

		internal static void RaiseQuitting()
		{
			var q = quitting;
			if (q != null) q();
		}

		/// <summary>
		/// Both events are raised on the thread that logged, including logMessageReceived. Unity
		/// raises logMessageReceived only on the main thread.
		/// </summary>
		internal static void RaiseLog(string condition, string stackTrace, LogType type)
		{
			var h = logMessageReceived;
			if (h != null) h(condition, stackTrace, type);
			var ht = logMessageReceivedThreaded;
			if (ht != null) ht(condition, stackTrace, type);
		}
	}

	/// <summary>Kept in PlayerPrefs.json under Application.persistentDataPath, written on every change.</summary>
	public static class PlayerPrefs
	{
		private static Dictionary<string, string[]> _prefs;
		/// <summary>
		/// This lock lets any thread call PlayerPrefs one call at a time. Unity throws when
		/// PlayerPrefs is called off the main thread.
		/// </summary>
		private static readonly object _lock = new object();

		private static string FilePath
		{
			get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }
		}

		internal static void Reload()
		{
			lock (_lock) _prefs = null;
		}

		private static Dictionary<string, string[]> Prefs
		{
			get
			{
				if (_prefs == null)
				{
					_prefs = new Dictionary<string, string[]>();
					var path = FilePath;
					if (File.Exists(path))
					{
						try
						{
							_prefs = JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(path)) ?? new Dictionary<string, string[]>();
						}
						catch (Exception e)
						{
							Debug.LogWarning("PlayerPrefs: could not read " + path + ": " + e.Message);
						}
					}
				}
				return _prefs;
			}
		}

		private static void Write()
		{
			File.WriteAllText(FilePath, JsonSerializer.Serialize(_prefs));
		}

		private static void Set(string key, string type, string value)
		{
			lock (_lock)
			{
				Prefs[key] = new[] { type, value };
				Write();
			}
		}

		private static string Get(string key, string type)
		{
			lock (_lock)
			{
				string[] v;
				if (key != null && Prefs.TryGetValue(key, out v) && v.Length == 2 && v[0] == type) return v[1];
				return null;
			}
		}

		public static void SetInt(string key, int value)
		{
			Set(key, "int", value.ToString(CultureInfo.InvariantCulture));
		}

		public static void SetFloat(string key, float value)
		{
			Set(key, "float", value.ToString("R", CultureInfo.InvariantCulture));
		}

		public static void SetString(string key, string value)
		{
			Set(key, "string", value ?? "");
		}

		public static int GetInt(string key)
		{
			return GetInt(key, 0);
		}

		public static int GetInt(string key, int defaultValue)
		{
			var s = Get(key, "int");
			return s == null ? defaultValue : int.Parse(s, CultureInfo.InvariantCulture);
		}

		public static float GetFloat(string key)
		{
			return GetFloat(key, 0f);
		}

		public static float GetFloat(string key, float defaultValue)
		{
			var s = Get(key, "float");
			return s == null ? defaultValue : float.Parse(s, CultureInfo.InvariantCulture);
		}

		public static string GetString(string key)
		{
			return GetString(key, "");
		}

		public static string GetString(string key, string defaultValue)
		{
			return Get(key, "string") ?? defaultValue;
		}

		public static bool HasKey(string key)
		{
			lock (_lock) return key != null && Prefs.ContainsKey(key);
		}

		public static void DeleteKey(string key)
		{
			lock (_lock)
			{
				if (key != null && Prefs.Remove(key)) Write();
			}
		}

		public static void DeleteAll()
		{
			lock (_lock)
			{
				Prefs.Clear();
				Write();
			}
		}

		public static void Save()
		{
			lock (_lock)
			{
				if (_prefs != null) Write();
			}
		}
	}

	/// <summary>Writes to the console (errors and warnings to stderr) and raises Application.logMessageReceived.</summary>
	public static class Debug
	{
		private static readonly object _lock = new object();

		/// <summary>When false, nothing is written to the console (logMessageReceived is still raised).</summary>
		public static bool WriteToConsole { get; set; } = true;

		private static void Write(LogType type, string message)
		{
			if (WriteToConsole)
			{
				lock (_lock)
				{
					switch (type)
					{
						case LogType.Log:
							Console.Out.WriteLine(message);
							break;
						case LogType.Warning:
							Console.Error.WriteLine("Warning: " + message);
							break;
						default:
							Console.Error.WriteLine(type + ": " + message);
							break;
					}
				}
			}
			Application.RaiseLog(message, type == LogType.Exception || type == LogType.Error ? Environment.StackTrace : "", type);
		}

		private static string Str(object message)
		{
			return message == null ? "Null" : message.ToString();
		}

		public static void Log(object message) { Write(LogType.Log, Str(message)); }
		public static void LogWarning(object message) { Write(LogType.Warning, Str(message)); }
		public static void LogError(object message) { Write(LogType.Error, Str(message)); }
		public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }
		public static void LogException(Exception exception) { Write(LogType.Exception, exception == null ? "Null" : exception.ToString()); }
	}

	public static class Screen
	{
		/// <summary>
		/// These are fixed at 1080 by 1920 unless set. Unity's values are read-only and report the
		/// real display.
		/// </summary>
		public static int width { get; set; } = 1080;
		public static int height { get; set; } = 1920;
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
	}

	public static class SystemInfo
	{
		/// <summary>
		/// These are settable fixed strings. Unity's values are read-only and describe the running
		/// device.
		/// </summary>
		public static string deviceModel { get; set; } = "StandIn Device";
		public static string operatingSystem { get; set; } = Environment.OSVersion.ToString();
	}

	/// <summary>
	/// No real input. The host and tests set the state: mousePosition, SetKeyDown/SetKey/SetKeyUp,
	/// SetMouseButtonDown/SetMouseButton/SetMouseButtonUp. The one-frame states (Down and Up) are cleared at the
	/// end of each frame; held states (SetKey, SetMouseButton) stay until set back.
	/// </summary>
	public static class Input
	{
		private static readonly HashSet<KeyCode> _keysDown = new HashSet<KeyCode>();
		private static readonly HashSet<KeyCode> _keysHeld = new HashSet<KeyCode>();
		private static readonly HashSet<KeyCode> _keysUp = new HashSet<KeyCode>();
		private static readonly HashSet<int> _buttonsDown = new HashSet<int>();
		private static readonly HashSet<int> _buttonsHeld = new HashSet<int>();
		private static readonly HashSet<int> _buttonsUp = new HashSet<int>();

		public static Vector3 mousePosition { get; set; }

		private static readonly object _typing = new object();
		private static string _typed = "";

		/// <summary>Characters typed this frame: those typed since the last frame; cleared at the end of each frame.</summary>
		public static string inputString { get; set; } = "";

		/// <summary>The keyboard: characters typed now (on any thread) show in inputString at the start of the next frame.</summary>
		public static void Type(string characters)
		{
			lock (_typing) _typed += characters;
		}

		internal static void BeginFrame()
		{
			lock (_typing)
			{
				inputString += _typed;
				_typed = "";
			}
		}

		public static bool GetKeyDown(KeyCode key) { return _keysDown.Contains(key); }
		public static bool GetMouseButtonUp(int button) { return _buttonsUp.Contains(button); }

		private static void Flag<T>(HashSet<T> set, T item, bool on)
		{
			if (on) set.Add(item);
			else set.Remove(item);
		}

		public static void SetKeyDown(KeyCode key, bool down) { Flag(_keysDown, key, down); }

		internal static void EndFrame()
		{
			inputString = "";
			_keysDown.Clear();
			_keysUp.Clear();
			_buttonsDown.Clear();
			_buttonsUp.Clear();
		}

		internal static void Reset()
		{
			EndFrame();
			lock (_typing) _typed = "";
			_keysHeld.Clear();
			_buttonsHeld.Clear();
			mousePosition = Vector3.zero;
		}
	}

	public enum KeyCode
	{
		None = 0,
		Backspace = 8,
		Tab = 9,
		Return = 13,
		Escape = 27,
		Space = 32,
		Alpha0 = 48,
		Alpha1 = 49,
		Alpha2 = 50,
		Alpha3 = 51,
		Alpha4 = 52,
		Alpha5 = 53,
		Alpha6 = 54,
		Alpha7 = 55,
		Alpha8 = 56,
		Alpha9 = 57,
		A = 97,
		B = 98,
		C = 99,
		D = 100,
		E = 101,
		F = 102,
		G = 103,
		H = 104,
		I = 105,
		J = 106,
		K = 107,
		L = 108,
		M = 109,
		N = 110,
		O = 111,
		P = 112,
		Q = 113,
		R = 114,
		S = 115,
		T = 116,
		U = 117,
		V = 118,
		W = 119,
		X = 120,
		Y = 121,
		Z = 122,
		Delete = 127,
		UpArrow = 273,
		DownArrow = 274,
		RightArrow = 275,
		LeftArrow = 276,
		Menu = 319,
		Mouse0 = 323,
		Mouse1 = 324,
		Mouse2 = 325
	}

	public struct LayerMask
	{
		private static readonly string[] Names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };

		/// <summary>
		/// Only Unity's built-in layer names are known here. A user layer defined in a project
		/// gives -1, where Unity gives its index.
		/// </summary>
		public static int NameToLayer(string layerName)
		{
			return Array.IndexOf(Names, layerName);
		}
	}

	/// <summary>No Java VM here: objects are blank; a string asked for a path answers Application.persistentDataPath.</summary>
	public class AndroidJavaObject : IDisposable
	{
		public AndroidJavaObject(string className, params object[] args)
		{
		}

		public T Call<T>(string methodName, params object[] args)
		{
			return Answer<T>(methodName);
		}

		public T GetStatic<T>(string fieldName)
		{
			return Answer<T>(fieldName);
		}

		private static T Answer<T>(string name)
		{
			if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(name);
			if (typeof(T) == typeof(string) && name.IndexOf("Path", StringComparison.OrdinalIgnoreCase) >= 0) return (T)(object)Application.persistentDataPath;
			return default(T);
		}

		public void Dispose()
		{
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className)
		{
		}
	}

}

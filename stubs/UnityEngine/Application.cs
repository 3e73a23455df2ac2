// Stand-in for Unity's Application, Screen, Time, Input, Debug and PlayerPrefs (state set by EngineHost; nothing real is opened).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXPlayer = 1, WindowsPlayer = 2, OSXWebPlayer = 3, OSXDashboardPlayer = 4, WindowsWebPlayer = 5, WindowsEditor = 7, LinuxPlayer = 13 }
	public enum LogType { Error = 0, Warning = 2, Log = 3, Exception = 4 }
	public enum ThreadPriority { BelowNormal = 1, Normal = 2 }

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		internal static LogCallback logCallback;

		/// <summary>
		/// Always false, unlike Unity, which returns true when running inside the Editor.
		/// </summary>
		public static bool isEditor { get { return false; } }
		/// <summary>
		/// Picked from the host operating system alone, so the editor and web player values never
		/// come back, unlike Unity.
		/// </summary>
		public static RuntimePlatform platform {
			get {
				if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows)) return RuntimePlatform.WindowsPlayer;
				return RuntimeInformation.IsOSPlatform(OSPlatform.OSX) ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;
			}
		}
		public static bool runInBackground { get; set; }
		public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.Normal;
		/// <summary>
		/// A new temporary folder (or the one passed to EngineHost.Reset), not Unity's per-company,
		/// per-product data folder.
		/// </summary>
		public static string persistentDataPath { get; internal set; } = EngineHost.NewTempFolder();
		public static string dataPath { get; internal set; } = EngineHost.BaseFolder();
		public static string streamingAssetsPath { get { return dataPath + "/StreamingAssets"; } }
		public static string loadedLevelName { get; internal set; } = "";

		// The load happens at the end of the frame (see Engine.RunLoads); the host learns the name at once.
		public static void LoadLevel(string name) { Request(name, false); }
		public static void LoadLevelAdditive(string name) { Request(name, true); }
		/// <summary>
		/// Progress is set to 1 in one step at the end-of-frame load, whereas Unity loads in the
		/// background over several frames.
		/// </summary>
		public static AsyncOperation LoadLevelAdditiveAsync(string name) { return Request(name, true); }
		static AsyncOperation Request(string level, bool additive)
		{
			EngineHost.levels.Add(level);
			AsyncOperation op = new AsyncOperation { level = level, additive = additive };
			Engine.pendingLoads.Add(op);
			return op;
		}

		// Marks the quit; OnApplicationQuit goes to every behaviour at the end of the frame.
		public static void Quit() { EngineHost.quit = true; Engine.quitPending = true; }
		public static void RegisterLogCallback(LogCallback handler) { logCallback = handler; }
	}

	public struct Resolution
	{
		public int width, height, refreshRate;
		public override string ToString() { return width + " x " + height + " @ " + refreshRate + "Hz"; }
	}

	public static class Screen
	{
		public static int width { get; internal set; } = 1280;
		public static int height { get; internal set; } = 720;
		public static bool fullScreen { get; set; }
		public static bool showCursor { get; set; } = true;
		public static bool lockCursor { get; set; }
		// The desktop this stand-in pretends to run on (EngineHost.Desktop; 1920x1080 after a Reset), with the usual modes up to 1920x1080.
		internal static Resolution desktop = Res(1920, 1080);
		public static Resolution currentResolution { get { return desktop; } }
		public static Resolution[] resolutions {
			get {
				// A fixed list of modes at 60 Hz, not read from the display as in Unity.
				int[] m = { 800, 600, 1024, 768, 1280, 720, 1280, 800, 1280, 1024, 1366, 768, 1440, 900, 1600, 900, 1680, 1050, 1920, 1080 };
				Resolution[] r = new Resolution[m.Length / 2];
				for (int i = 0; i < r.Length; i++) r[i] = Res(m[2 * i], m[2 * i + 1]);
				return r;
			}
		}
		static Resolution Res(int w, int h) { return new Resolution { width = w, height = h, refreshRate = 60 }; }
		/// <summary>
		/// The change takes effect at once here, while Unity applies a resolution change when the
		/// current frame ends.
		/// </summary>
		public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; fullScreen = fullscreen; }
	}

	// Advances only by the frames EngineHost runs.
	public static class Time
	{
		public static float time { get { return (float)Engine.time; } }
		public static float deltaTime { get; internal set; }
		public static float timeScale { get; set; } = 1f;
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float realtimeSinceStartup { get { return (float)Engine.realtime; } }
		public static int frameCount { get { return Engine.frame; } }
	}

	// Reports what EngineHost set: a key or button pressed before a frame is "down" during that frame only.
	public static class Input
	{
		internal static HashSet<KeyCode> pending = new HashSet<KeyCode>(), held = new HashSet<KeyCode>(), last = new HashSet<KeyCode>();
		internal static Vector3 m_MousePosition;

		internal static void BeginFrame() { last = held; held = new HashSet<KeyCode>(pending); }
		internal static void Clear() { pending.Clear(); held.Clear(); last.Clear(); m_MousePosition = Vector3.zero; }

		public static Vector3 mousePosition { get { return m_MousePosition; } }
		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return held.Contains(key) && !last.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return !held.Contains(key) && last.Contains(key); }
		public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }
	}

	// Writes go to EngineHost.LogText and the handler given to Application.RegisterLogCallback.
	public static class Debug
	{
		internal static StringBuilder text = new StringBuilder();
		public static void Log(object message) { Write(message, LogType.Log, ""); }
		public static void LogWarning(object message) { Write(message, LogType.Warning, ""); }
		public static void LogError(object message) { Write(message, LogType.Error, ""); }
		public static void LogException(Exception exception)
		{
			Console.Error.WriteLine(exception);
			Write(exception.GetType().Name + ": " + exception.Message, LogType.Exception, exception.StackTrace ?? "");
		}
		/// <summary>
		/// Log, LogWarning and LogError give the callback an empty stack trace, where Unity passes
		/// the caller's stack.
		/// </summary>
		static void Write(object message, LogType type, string stack)
		{
			string s = message == null ? "Null" : message.ToString();
			text.Append(s).Append('\n');
			Application.LogCallback cb = Application.logCallback;
			if (cb != null) cb(s, stack, type);
		}
	}

	// Kept in memory; read from persistentDataPath/PlayerPrefs.txt on first use after a Reset.
	public static class PlayerPrefs
	{
		static Dictionary<string, object> prefs;
		static string File { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }
		internal static void Unload() { prefs = null; }
		static Dictionary<string, object> Prefs {
			get {
				if (prefs != null) return prefs;
				prefs = new Dictionary<string, object>();
				if (System.IO.File.Exists(File))
					foreach (string line in System.IO.File.ReadAllLines(File)) {
						string[] p = line.Split('\t');
						if (p.Length != 3) continue;
						string key = Uri.UnescapeDataString(p[1]), v = Uri.UnescapeDataString(p[2]);
						if (p[0] == "i") prefs[key] = int.Parse(v, CultureInfo.InvariantCulture);
						else if (p[0] == "f") prefs[key] = float.Parse(v, CultureInfo.InvariantCulture);
						else prefs[key] = v;
					}
				return prefs;
			}
		}
		static T Get<T>(string key, T defaultValue) { object v; return Prefs.TryGetValue(key, out v) && v is T ? (T)v : defaultValue; }
		public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
	}

	public enum KeyCode
	{
		Return = 13, A = 97, I = 105, M = 109, X = 120, KeypadEnter = 271, Insert = 277, F1 = 282, F2 = 283,
		LeftShift = 304, LeftControl = 306, Mouse0 = 323
	}
}

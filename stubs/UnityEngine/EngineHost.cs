// Stand-in for the Unity player's own part (not a Unity API): tests and the example drive the engine through it.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class EngineHost
	{
		internal static List<string> levels = new List<string>();
		internal static bool quit;

		// Destroys every object at once and puts the engine back to its start: time 0, timeScale 1, no input, no
		// PlayerPrefs, no registered resources or level requests, Screen 1280x720 windowed on a 1920x1080 desktop, Random reseeded, no
		// LevelLoading handlers and no log callback. persistentDataPath = dataFolder (a new temp folder when null),
		// dataPath = the folder holding the build's Resources/ and StreamingAssets/.
		public static void Reset(string dataFolder = null)
		{
			Engine.Clear();
			Resources.registered.Clear(); Resources.placeholders.Clear();
			levels.Clear(); quit = false; LevelLoading = null;
			Input.Clear();
			Time.timeScale = 1f; Time.fixedDeltaTime = 0.02f; Time.deltaTime = 0f;
			Screen.SetResolution(1280, 720, false); Screen.showCursor = true; Screen.lockCursor = false; Desktop(1920, 1080);
			Application.persistentDataPath = dataFolder ?? NewTempFolder();
			Directory.CreateDirectory(Application.persistentDataPath);
			Application.dataPath = BaseFolder();
			Application.loadedLevelName = "";
			Application.runInBackground = false; Application.backgroundLoadingPriority = ThreadPriority.Normal;
			Application.logCallback = null;
			Debug.text.Length = 0;
			PlayerPrefs.Unload();
			Random.seed = 0;
			AudioListener.pause = false;
			GUI.color = Color.white; GUI.enabled = true; GUI.depth = 0;
			RenderTexture.active = null;
		}
		internal static string NewTempFolder()
		{
			string dir = Path.Combine(Path.GetTempPath(), "unity-standin-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			return dir;
		}
		internal static string BaseFolder() { return AppContext.BaseDirectory.TrimEnd('/', '\\'); }

		// One frame: pending Start, FixedUpdate (per fixed step), Update, Invokes, coroutines, LateUpdate, OnGUI,
		// WaitForEndOfFrame, destroys, then requested level loads (and OnApplicationQuit after Application.Quit).
		public static void Frame(float deltaTime = 0.02f) { Engine.Frame(deltaTime); }
		// Frames until that much unscaled time has passed.
		public static void Run(float seconds, float deltaTime = 0.02f)
		{
			for (double t = 0; t + Engine.Eps < seconds; t += deltaTime) Frame(deltaTime);
		}
		// Frames until the condition holds (checked before each frame and at the end); whether it came true.
		public static bool RunUntil(Func<bool> condition, float maxSeconds = 30f, float deltaTime = 0.02f)
		{
			for (double t = 0; t + Engine.Eps < maxSeconds; t += deltaTime) {
				if (condition()) return true;
				Frame(deltaTime);
			}
			return condition();
		}

		public static string LastLevelRequested { get { return levels.Count > 0 ? levels[levels.Count - 1] : null; } }
		public static List<string> LevelsRequested { get { return levels; } }
		// (level, additive): raised at the end of the frame when the load happens, after the old level's objects are gone.
		public static event Action<string, bool> LevelLoading;
		internal static void RaiseLevelLoading(string level, bool additive) { Action<string, bool> h = LevelLoading; if (h != null) h(level, additive); }

		// Resources.Load(path) returns the asset. A GameObject (or a component's object) is taken out of the scene and
		// made active as a prefab: it gets no messages, Find doesn't see it, and its Instantiate clones come out active.
		public static void RegisterResource(string path, Object asset)
		{
			GameObject go = asset is Component ? ((Component)asset).gameObject : asset as GameObject;
			if (go != null) {
				go = go.transform.root.gameObject;
				go.isAsset = true; go.activeField = true;
				Engine.Refresh(go);
			}
			Resources.registered[path] = asset;
		}

		// The physics engine's part: a and b start (enter) or stop touching; each gets OnCollisionEnter/Exit with a Collision on the other.
		public static void Collide(GameObject a, GameObject b, bool enter)
		{
			string msg = enter ? "OnCollisionEnter" : "OnCollisionExit";
			Collision ab = new Collision(), ba = new Collision();
			ab.m_Collider = b.GetComponent<Collider>(); ab.m_Rigidbody = b.GetComponent<Rigidbody>();
			ba.m_Collider = a.GetComponent<Collider>(); ba.m_Rigidbody = a.GetComponent<Rigidbody>();
			a.SendMessage(msg, ab, SendMessageOptions.DontRequireReceiver);
			b.SendMessage(msg, ba, SendMessageOptions.DontRequireReceiver);
		}

		public static Vector3 mousePosition { get { return Input.m_MousePosition; } set { Input.m_MousePosition = value; } }
		// Takes effect at the next frame: Down/Up report during that frame only, the held state while it stays down.
		public static void SetMouseButton(int button, bool down) { SetKey(KeyCode.Mouse0 + button, down); }
		public static void SetKey(KeyCode key, bool down) { if (down) Input.pending.Add(key); else Input.pending.Remove(key); }
		// The desktop's size (Screen.currentResolution), e.g. a portrait monitor; set it before GlobalDefines is made.
		public static void Desktop(int width, int height) { Screen.desktop = new Resolution { width = width, height = height, refreshRate = 60 }; }
		public static void Focus(bool focus) { Engine.Broadcast("OnApplicationFocus", false, focus); }
		public static bool QuitRequested { get { return quit; } }
		public static string LogText { get { return Debug.text.ToString(); } }
		// What the last frame's OnGUI showed through GUI.TextArea and GUI.Button, one text a line.
		public static string GuiText { get { return GUI.shown.ToString(); } }
	}
}

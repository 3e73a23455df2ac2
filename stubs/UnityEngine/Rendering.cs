// Stand-in for Unity's rendering types (Renderer, Material, Shader, textures, MovieTexture, Camera, GUI): they keep their state and draw nothing.
using System;

namespace UnityEngine
{
	public enum ScaleMode { StretchToFill = 0 }

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial;
		[NonSerialized] Material m_Instance;
		// This renderer's own copy of the shared material, made on first use (as in Unity).
		public Material material {
			get {
				if (m_Instance == null) sharedMaterial = m_Instance = sharedMaterial != null ? new Material(sharedMaterial) : new Material(Shader.Find("Diffuse"));
				return m_Instance;
			}
			set { sharedMaterial = m_Instance = value; }
		}
	}
	public class MeshRenderer : Renderer {}

	public class Shader : Object
	{
		internal Shader() {}
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		public Shader shader;
		public Color color = Color.white;
		public Texture mainTexture;
		public Vector2 mainTextureOffset = Vector2.zero;
		public Vector2 mainTextureScale = Vector2.one;
		public Material(Shader shader) { this.shader = shader; name = shader == null ? "" : shader.name; }
		public Material(Material source) { shader = source.shader; color = source.color; mainTexture = source.mainTexture; mainTextureOffset = source.mainTextureOffset; mainTextureScale = source.mainTextureScale; name = source.name; }
	}

	public class Texture : Object
	{
		internal int m_Width = 8, m_Height = 8;
		public virtual int width { get { return m_Width; } set { m_Width = value; } }
		public virtual int height { get { return m_Height; } set { m_Height = value; } }
	}

	public class Texture2D : Texture
	{
		internal Texture2D() {}
		public Texture2D(int width, int height) { m_Width = width; m_Height = height; }
		public void ReadPixels(Rect source, int destX, int destY) {}
		public void Apply(bool updateMipmaps) {}
	}

	public class RenderTexture : Texture
	{
		public static RenderTexture active;
		public RenderTexture(int width, int height, int depth) { m_Width = width; m_Height = height; }
	}

	// A movie that plays (in real time) for its duration, then stops unless it loops. A blank Resources placeholder lasts 1 second.
	public class MovieTexture : Texture
	{
		[NonSerialized] double started = -1, pausedAt = -1;
		public float duration = 1f;
		public bool loop;
		public bool isReadyToPlay { get { return true; } }
		public bool isPlaying { get { return started >= 0 && pausedAt < 0 && (loop || Engine.realtime - started < duration); } }
		public void Play()
		{
			if (pausedAt >= 0) { started += Engine.realtime - pausedAt; pausedAt = -1; }
			else if (!isPlaying) started = Engine.realtime;
		}
		public void Stop() { started = -1; pausedAt = -1; }
	}

	// Screen and world map orthographically, axis-aligned, looking along +z: the screen centre is the camera's
	// position and one pixel is 2*orthographicSize/Screen.height world units (orthographicSize = Screen.height/2
	// gives one unit per pixel). Screen z is the distance in front of the camera.
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public bool orthographic;
		public float orthographicSize = 5f;
		public Color backgroundColor = new Color(0.192f, 0.302f, 0.475f, 0.02f);
		public RenderTexture targetTexture;

		// The enabled, active camera tagged "MainCamera", else the first enabled camera.
		public static Camera main {
			get {
				Camera first = null;
				foreach (Camera c in allCameras) { if (!c.enabled) continue; if (c.gameObject.tag == "MainCamera") return c; if (first == null) first = c; }
				return first;
			}
		}
		public static Camera[] allCameras { get { return Array.ConvertAll(FindObjectsOfType(typeof(Camera)), o => (Camera)o); } }

		float UnitsPerPixel { get { return 2f * orthographicSize / Screen.height; } }
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position; float k = UnitsPerPixel;
			return new Vector3(c.x + (p.x - Screen.width / 2f) * k, c.y + (p.y - Screen.height / 2f) * k, c.z + p.z);
		}
		public Ray ScreenPointToRay(Vector3 position) { return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, 0f)), Vector3.forward); }
	}

	// Immediate-mode GUI: keeps colour/enabled/depth; a button is pressed when the left mouse button is released
	// over it; text areas and buttons note what they show (EngineHost.GuiText).
	public static class GUI
	{
		internal static System.Text.StringBuilder shown = new System.Text.StringBuilder();
		public static Color color = Color.white;
		public static bool enabled = true;
		public static int depth;
		public static void DrawTexture(Rect position, Texture image) {}
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) {}
		// GUI coordinates run down from the screen's top.
		public static bool Button(Rect position, string text)
		{
			shown.Append(text).Append('\n');
			return enabled && Input.GetMouseButtonUp(0) && position.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y));
		}
		public static string TextArea(Rect position, string text) { shown.Append(text).Append('\n'); return text; }
	}
}

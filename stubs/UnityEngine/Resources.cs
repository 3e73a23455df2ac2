// Stand-in for Unity's Resources, TextAsset, WWW and the yield instructions (WaitForSeconds, WaitForEndOfFrame, Coroutine, AsyncOperation).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class YieldInstruction {}
	public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
	public sealed class WaitForEndOfFrame : YieldInstruction {}
	public sealed class Coroutine : YieldInstruction { internal Routine routine; internal Coroutine(Routine r) { routine = r; } }

	// A level load (or UnloadUnusedAssets): done once the engine has carried it out at the end of the frame.
	public class AsyncOperation : YieldInstruction
	{
		internal string level; internal bool additive; internal float m_Progress;
		public bool isDone { get { return m_Progress >= 1f; } }
		public float progress { get { return m_Progress; } }
		internal AsyncOperation() {}
	}

	public class TextAsset : Object
	{
		internal byte[] m_Bytes = new byte[0];
		public string text { get { return WWW.Decode(m_Bytes); } }
		public override string ToString() { return text; }
	}

	public static class Resources
	{
		internal static Dictionary<string, Object> registered = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
		internal static Dictionary<string, Object> placeholders = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
		static readonly string[] textExtensions = { ".txt", ".csv", ".xml", ".bytes", ".json", ".html", ".htm", ".yaml" };

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		// A registered asset; else a text file under dataPath/Resources as a TextAsset; else a blank placeholder
		// of the asked type named after the path's last part (a prefab GameObject for Object/GameObject/component types).
		public static Object Load(string path, Type type)
		{
			Object asset;
			if (registered.TryGetValue(path, out asset) && asset) return Pick(asset, type);
			string key = path + "|" + type.FullName;
			if (placeholders.TryGetValue(key, out asset) && asset) return asset;
			if (type == typeof(Object) || type == typeof(TextAsset)) {
				foreach (string ext in textExtensions) {
					string file = Path.Combine(Application.dataPath, "Resources", path + ext);
					if (File.Exists(file)) return placeholders[key] = new TextAsset { name = Path.GetFileName(path), m_Bytes = File.ReadAllBytes(file) };
				}
				if (type == typeof(TextAsset)) return null;
			}
			string name = Path.GetFileName(path);
			if (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type)) {
				GameObject go = new GameObject(name, true);
				if (typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && type != typeof(Transform)) go.AddComponent(type);
				placeholders[key] = Pick(go, type);
			} else {
				if (type == typeof(Texture)) type = typeof(Texture2D);
				if (type.IsAbstract) return null;
				asset = (Object)Activator.CreateInstance(type, true);
				asset.name = name;
				placeholders[key] = asset;
			}
			return placeholders[key];
		}
		static Object Pick(Object asset, Type type)
		{
			if (type.IsInstanceOfType(asset) && !(asset is Component && type == typeof(Object))) return asset;
			GameObject go = asset is Component ? ((Component)asset).gameObject : asset as GameObject;
			if (go == null) return null;
			if (type == typeof(Object) || type == typeof(GameObject)) return go;
			return typeof(Component).IsAssignableFrom(type) ? go.GetComponent(type) : null;
		}
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { m_Progress = 1f }; }
	}

	// Reads file:// URLs and plain paths for real; done one frame after it was made. Other URLs give no data.
	public sealed class WWW : IDisposable
	{
		readonly int frameMade;
		byte[] m_Bytes = new byte[0];
		Texture2D m_Texture;
		public string url { get; private set; }

		public WWW(string url)
		{
			this.url = url;
			frameMade = Engine.frame;
			string path = url;
			if (path.StartsWith("file://")) path = Uri.UnescapeDataString(path.Substring(7));
			if (path.Length > 3 && path[0] == '/' && path[2] == ':') path = path.Substring(1);   // file:///C:/...
			if (path.Contains("://")) return;
			try { m_Bytes = File.ReadAllBytes(path); }
			catch (Exception) {}
		}
		public bool isDone { get { return Engine.frame > frameMade; } }
		public string text { get { return Decode(m_Bytes); } }
		// A blank texture, sized from the PNG header when the data is a PNG.
		public Texture2D texture {
			get {
				if (m_Texture != null) return m_Texture;
				byte[] b = m_Bytes;
				bool png = b.Length >= 24 && b[0] == 0x89 && b[1] == (byte)'P' && b[2] == (byte)'N' && b[3] == (byte)'G';
				m_Texture = png ? new Texture2D(BigEndian(b, 16), BigEndian(b, 20)) : new Texture2D(8, 8);
				m_Texture.name = Path.GetFileNameWithoutExtension(url);
				return m_Texture;
			}
		}
		public void Dispose() {}
		static int BigEndian(byte[] b, int i) { return (b[i] << 24) | (b[i + 1] << 16) | (b[i + 2] << 8) | b[i + 3]; }
		internal static string Decode(byte[] b)
		{
			int skip = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
			return Encoding.UTF8.GetString(b, skip, b.Length - skip);
		}
	}
}

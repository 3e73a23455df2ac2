// Stand-in for UnityEngine.GameObject: components, active state (Unity 3/4 API), Find by name or path among active objects.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	public sealed class GameObject : Object
	{
		[NonSerialized] internal List<Component> components = new List<Component>();
		[NonSerialized] internal bool activeField = true;
		[NonSerialized] internal bool isAsset;      // a prefab/resource kept out of the scene: never active in hierarchy
		[NonSerialized] internal bool keepOnLoad;   // DontDestroyOnLoad
		[NonSerialized] Transform m_Transform;

		/// <summary>
		/// Any string is accepted here; Unity throws when the tag assigned is not defined in the
		/// project's tag list.
		/// </summary>
		public string tag = "Untagged";
		public int layer;

		public GameObject(string name) : this(name, new Type[0]) {}
		public GameObject(string name, params Type[] components) : this(name, false)
		{
			foreach (Type t in components) AddComponent(t);
		}
		internal GameObject(string name, bool asset)
		{
			this.name = name;
			isAsset = asset;
			m_Transform = new Transform();
			m_Transform.go = this;
			this.components.Add(m_Transform);
			Engine.objects.Add(this);
		}

		public Transform transform { get { return m_Transform; } }
		public GameObject gameObject { get { return this; } }

		public bool activeSelf { get { return activeField; } }
		public bool activeInHierarchy {
			get {
				if (destroyed || !activeField) return false;
				Transform p = m_Transform.parent;
				return ReferenceEquals(p, null) ? !isAsset : p.gameObject.activeInHierarchy;
			}
		}
		// Unity 3/4's obsolete `active`: setting it is SetActive, reading it tells whether the object is active in the scene.
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
		public void SetActive(bool value)
		{
			if (activeField == value) return;
			activeField = value;
			Engine.Refresh(this);
		}
		public void SetActiveRecursively(bool state)
		{
			SetFlags(this, state);
			Engine.Refresh(this);
		}
		static void SetFlags(GameObject go, bool state)
		{
			go.activeField = state;
			foreach (Transform c in go.transform.children) SetFlags(c.gameObject, state);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type componentType)
		{
			Component c = (Component)Activator.CreateInstance(componentType, true);
			c.go = this;
			components.Add(c);
			if (c is Behaviour) Engine.Sync((Behaviour)c);
			return c;
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public Component GetComponent(Type type)
		{
			foreach (Component c in components) if (type.IsInstanceOfType(c) && !c.destroyed) return c;
			return null;
		}
		public T[] GetComponents<T>() where T : Component { return Array.ConvertAll(GetComponents(typeof(T)), c => (T)c); }
		public Component[] GetComponents(Type type) { return components.FindAll(c => type.IsInstanceOfType(c) && !c.destroyed).ToArray(); }

		public T GetComponentInChildren<T>() where T : Component { return (T)GetComponentInChildren(typeof(T)); }
		public Component GetComponentInChildren(Type type)
		{
			Component[] all = GetComponentsInChildren(type, false);
			return all.Length > 0 ? all[0] : null;
		}
		public T[] GetComponentsInChildren<T>() where T : Component { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component { return Array.ConvertAll(GetComponentsInChildren(typeof(T), includeInactive), c => (T)c); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			List<Component> list = new List<Component>();
			Collect(this, type, includeInactive, list);
			return list.ToArray();
		}
		static void Collect(GameObject go, Type type, bool includeInactive, List<Component> list)
		{
			if (!includeInactive && !go.activeInHierarchy) return;
			list.AddRange(go.GetComponents(type));
			foreach (Transform c in go.transform.children) Collect(c.gameObject, type, includeInactive, list);
		}

		// Calls the named method on every MonoBehaviour of this (active) object, with the value when the method takes one.
		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!activeInHierarchy) return;
			bool found = false;
			foreach (Component c in components.ToArray()) {
				if (!(c is MonoBehaviour) || c.destroyed) continue;
				MethodInfo m = Engine.FindMethod(c.GetType(), methodName);
				if (m == null) continue;
				found = true;
				Engine.Call(c, m, m.GetParameters().Length == 1 ? new object[] { value } : null);
			}
			if (!found && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }

		// Finds an active object by name, or by path "a/b/c" (each part the parent of the next; a leading '/' means a root).
		public static GameObject Find(string name)
		{
			string[] parts = name.Split('/');
			bool rooted = name.StartsWith("/");
			foreach (GameObject go in Engine.objects.ToArray()) {
				if (!go.activeInHierarchy || go.name != parts[parts.Length - 1]) continue;
				Transform t = go.transform;
				int i = parts.Length - 2;
				for (; i >= 0 && parts[i] != ""; i--) {
					t = t.parent;
					if (ReferenceEquals(t, null) || t.name != parts[i]) break;
				}
				if (i >= 0 && parts[i] != "") continue;
				if (rooted && !ReferenceEquals(t.parent, null)) continue;
				return go;
			}
			return null;
		}
	}
}

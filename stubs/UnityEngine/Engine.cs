// Stand-in for the Unity player loop (internal): lifecycle messages, coroutines, Invoke, Destroy, Instantiate and level loads.
#pragma warning disable SYSLIB0050
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal class Routine
	{
		internal MonoBehaviour owner; internal string name; internal IEnumerator e; internal Coroutine handle;
		internal object wait; internal double until; internal int frame; internal bool done;
		internal Routine child;                                   // a nested IEnumerator run for this one
		internal List<Routine> waiters = new List<Routine>();     // routines waiting for this one to end
	}

	internal class InvokeCall { internal MonoBehaviour owner; internal string name; internal double due; internal float rate; }

	internal static class Engine
	{
		internal const double Eps = 1e-5;
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Routine> routines = new List<Routine>();
		internal static List<InvokeCall> invokes = new List<InvokeCall>();
		internal static List<Object> toDestroy = new List<Object>();
		internal static List<KeyValuePair<double, Object>> timedDestroy = new List<KeyValuePair<double, Object>>();
		internal static List<AsyncOperation> pendingLoads = new List<AsyncOperation>();
		internal static double time, realtime, fixedAcc;
		internal static int frame;
		internal static bool quitPending;
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		// ---- messages ----
		internal static MethodInfo FindMethod(Type type, string name)
		{
			string key = type.FullName + ":" + name;
			MethodInfo m;
			if (methods.TryGetValue(key, out m)) return m;
			for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (mi.Name == name && mi.GetParameters().Length <= 1 && (m == null || mi.GetParameters().Length == 0)) m = mi;
			return methods[key] = m;
		}

		// Calls a method as Unity does: an exception is logged and the frame goes on; an IEnumerator result from a message runs as a coroutine.
		internal static object Call(object target, MethodInfo m, object[] args)
		{
			try { return m.Invoke(target, m.GetParameters().Length == 0 ? null : args == null || args.Length == 0 ? new object[1] : args); }
			catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException ?? ex); }
			catch (Exception ex) { Debug.LogException(ex); }
			return null;
		}
		internal static void Message(Behaviour b, string name, params object[] args)
		{
			MethodInfo m = FindMethod(b.GetType(), name);
			if (m == null) return;
			object r = Call(b, m, args);
			if (r is IEnumerator && b is MonoBehaviour && !b.destroyed) StartRoutine((MonoBehaviour)b, (IEnumerator)r, null);
		}

		// Brings a behaviour's Awake/OnEnable/OnDisable state in line with its object's active state and its enabled flag.
		internal static void Sync(Behaviour b)
		{
			if (b.destroyed || b.go == null) return;
			if (b.go.activeInHierarchy && !b.awoken) { b.awoken = true; Message(b, "Awake"); }
			bool active = b.go.activeInHierarchy;
			bool want = active && b.enabled && !b.destroyed;
			if (want && !b.onEnabled) { b.onEnabled = true; Message(b, "OnEnable"); }
			else if (!want && b.onEnabled) { b.onEnabled = false; Message(b, "OnDisable"); }
			if (!active && b is MonoBehaviour) StopRoutines((MonoBehaviour)b, null);
		}
		internal static void Refresh(GameObject go)
		{
			if (go == null) return;
			foreach (Component c in go.components.ToArray()) if (c is Behaviour) Sync((Behaviour)c);
			foreach (Transform t in go.transform.children.ToArray()) Refresh(t.gameObject);
		}
		static List<Behaviour> Live()
		{
			List<Behaviour> list = new List<Behaviour>();
			foreach (GameObject go in objects.ToArray())
				if (go.activeInHierarchy) foreach (Component c in go.components) if (c is Behaviour) list.Add((Behaviour)c);
			return list;
		}
		internal static void Broadcast(string name, bool startedOnly, params object[] args)
		{
			foreach (Behaviour b in Live())
				if (!b.destroyed && b.onEnabled && (b.started || !startedOnly)) Message(b, name, args);
		}

		// ---- the frame ----
		internal static void Frame(float dt)
		{
			frame++;
			realtime += dt;
			Time.deltaTime = dt * Time.timeScale;
			time += Time.deltaTime;
			Input.BeginFrame();
			RunStarts();
			fixedAcc += Time.deltaTime;
			float d = Time.deltaTime;
			// At most 10 fixed steps run per frame, and the rest of fixedAcc is carried into later
			// frames. Unity instead limits this catch-up with Time.maximumDeltaTime.
			for (int n = 0; fixedAcc + Eps >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0f && n < 10; n++) {
				fixedAcc -= Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				Broadcast("FixedUpdate", true);
				Time.deltaTime = d;
			}
			Broadcast("Update", true);
			RunInvokes();
			RunRoutines(false);
			Broadcast("LateUpdate", true);
			GUI.color = Color.white; GUI.enabled = true; GUI.shown.Length = 0;
			// OnGUI is sent once per frame, whereas Unity calls it several times a frame, once for
			// each layout, repaint and input event.
			Broadcast("OnGUI", true);
			RunRoutines(true);
			// Destroys finish after OnGUI and the WaitForEndOfFrame routines. That is later than
			// in Unity, which completes them after the Update loop and before rendering.
			RunDestroys();
			RunLoads();
			// Only the message is sent and later frames still run, whereas a Unity player shuts
			// down after Quit.
			if (quitPending) { quitPending = false; foreach (Behaviour b in Live()) if (b.awoken) Message(b, "OnApplicationQuit"); }
		}
		static void RunStarts()
		{
			for (int pass = 0; pass < 10; pass++) {
				bool any = false;
				foreach (Behaviour b in Live())
					if (!b.destroyed && b.onEnabled && !b.started) { b.started = true; any = true; Message(b, "Start"); }
				if (!any) break;
			}
		}

		// ---- coroutines ----
		internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator e, string name)
		{
			if (e == null) return null;
			if (!owner.go.activeInHierarchy) {
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Routine r = new Routine { owner = owner, e = e, name = name };
			r.handle = new Coroutine(r);
			routines.Add(r);
			Step(r);
			return r.handle;
		}
		static void Step(Routine r)
		{
			r.frame = frame;
			object cur;
			try {
				if (!r.e.MoveNext()) { Finish(r); return; }
				cur = r.e.Current;
			} catch (Exception ex) { Debug.LogException(ex); Finish(r); return; }
			if (r.done) return;
			r.wait = cur;
			if (cur is WaitForSeconds) r.until = time + ((WaitForSeconds)cur).seconds;
			else if (cur is IEnumerator) {
				Coroutine c = StartRoutine(r.owner, (IEnumerator)cur, null);
				r.child = c == null ? null : c.routine;
				r.wait = c;
			}
			Coroutine h = r.wait as Coroutine;
			if (h != null) { if (h.routine.done) r.wait = null; else h.routine.waiters.Add(r); }
		}
		static void Finish(Routine r) { if (!r.done) { r.done = true; End(r); } }
		// Ends a routine (and the IEnumerator it runs nested); a routine waiting for it resumes at once.
		static void End(Routine r)
		{
			routines.Remove(r);
			if (r.child != null) Finish(r.child);
			foreach (Routine w in r.waiters.ToArray())
				if (!w.done && w.wait == r.handle && w.owner && w.owner.go.activeInHierarchy) Step(w);
		}
		static bool Ready(Routine r, bool endOfFrame)
		{
			object w = r.wait;
			if (w is WaitForEndOfFrame) return endOfFrame;
			if (endOfFrame || r.frame == frame) return false;
			if (w is WaitForSeconds) return time + Eps >= r.until;
			if (w is WWW) return ((WWW)w).isDone;
			if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
			if (w is Coroutine) return ((Coroutine)w).routine.done;
			return true;
		}
		static void RunRoutines(bool endOfFrame)
		{
			foreach (Routine r in routines.ToArray()) {
				if (r.done) continue;
				if (!r.owner || !r.owner.go.activeInHierarchy) { Finish(r); continue; }
				if (Ready(r, endOfFrame)) Step(r);
			}
		}
		internal static void StopRoutines(MonoBehaviour owner, string name)
		{
			List<Routine> hit = routines.FindAll(r => r.owner == (object)owner && (name == null || r.name == name));
			foreach (Routine r in hit) r.done = true;
			foreach (Routine r in hit) End(r);
		}

		// ---- Invoke ----
		internal static void AddInvoke(MonoBehaviour owner, string name, float delay, float rate)
		{
			invokes.Add(new InvokeCall { owner = owner, name = name, due = time + delay, rate = rate });
		}
		static void RunInvokes()
		{
			foreach (InvokeCall i in invokes.ToArray()) {
				if (!invokes.Contains(i)) continue;
				if (!i.owner) { invokes.Remove(i); continue; }
				if (time + Eps < i.due) continue;
				if (i.rate > 0f) i.due += i.rate; else invokes.Remove(i);
				MethodInfo m = FindMethod(i.owner.GetType(), i.name);
				if (m == null) Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.name + " couldn't be called.");
				else Call(i.owner, m, null);
			}
		}

		// ---- Destroy ----
		internal static void QueueDestroy(Object o, float t)
		{
			if (t > 0f) timedDestroy.Add(new KeyValuePair<double, Object>(time + t, o));
			else if (!toDestroy.Contains(o)) toDestroy.Add(o);
		}
		static void RunDestroys()
		{
			foreach (KeyValuePair<double, Object> p in timedDestroy.ToArray())
				if (time + Eps >= p.Key) { timedDestroy.Remove(p); toDestroy.Add(p.Value); }
			while (toDestroy.Count > 0) {
				Object[] list = toDestroy.ToArray();
				toDestroy.Clear();
				foreach (Object o in list) DestroyNow(o);
			}
		}
		internal static void DestroyNow(Object o)
		{
			if (ReferenceEquals(o, null) || o.destroyed) return;
			if (o is GameObject) {
				GameObject go = (GameObject)o;
				if (go.transform.parent) go.transform.SetParentRaw(null);
				DestroyTree(go);
			} else if (o is Transform) DestroyNow(((Transform)o).gameObject);
			else if (o is Component) KillComponent((Component)o);
			else o.destroyed = true;
		}
		static void DestroyTree(GameObject go)
		{
			foreach (Component c in go.components.ToArray()) if (!(c is Transform)) KillComponent(c);
			foreach (Transform t in go.transform.children.ToArray()) DestroyTree(t.gameObject);
			go.transform.destroyed = true;
			go.destroyed = true;
			objects.Remove(go);
		}
		static void KillComponent(Component c)
		{
			if (c.destroyed) return;
			Behaviour b = c as Behaviour;
			if (b != null) {
				if (b.onEnabled) { b.onEnabled = false; Message(b, "OnDisable"); }
				if (b.awoken) Message(b, "OnDestroy");
			}
			c.destroyed = true;
			c.go.components.Remove(c);
			if (c is MonoBehaviour) { StopRoutines((MonoBehaviour)c, null); invokes.RemoveAll(i => i.owner == (object)c); }
		}

		// ---- levels ----
		static void RunLoads()
		{
			AsyncOperation[] loads = pendingLoads.ToArray();
			pendingLoads.Clear();
			foreach (AsyncOperation op in loads) {
				if (!op.additive)
					foreach (GameObject go in objects.ToArray())
						if (!go.destroyed && !go.isAsset && !go.transform.parent && !go.keepOnLoad) DestroyNow(go);
				// Only the EngineHost.LevelLoading event marks the load; unlike Unity, no
				// OnLevelWasLoaded message goes to behaviours.
				Application.loadedLevelName = op.level;
				EngineHost.RaiseLevelLoading(op.level, op.additive);
				op.m_Progress = 1f;
			}
		}

		// ---- Instantiate ----
		internal static Object Instantiate(Object original, Vector3? position, Quaternion rotation)
		{
			if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
			if (!(original is GameObject) && !(original is Component)) return original.CloneAsset();
			GameObject src = original is Component ? ((Component)original).gameObject : (GameObject)original;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject root = CloneTree(src, null, map);
			foreach (KeyValuePair<Object, Object> p in map)
				if (p.Key is Component && !(p.Key is Transform)) CopyFields(p.Key, p.Value, map, 0);
			root.name = src.name + "(Clone)";
			if (position.HasValue) { root.transform.position = position.Value; root.transform.rotation = rotation; }
			root.isAsset = false;
			Refresh(root);
			return map[original];
		}
		static GameObject CloneTree(GameObject src, GameObject parent, Dictionary<Object, Object> map)
		{
			GameObject g = new GameObject(src.name, true);
			map[src] = g; map[src.transform] = g.transform;
			g.tag = src.tag; g.layer = src.layer; g.activeField = src.activeField;
			g.transform.localPosition = src.transform.localPosition;
			g.transform.localRotation = src.transform.localRotation;
			g.transform.localScale = src.transform.localScale;
			if (parent != null) { g.isAsset = false; g.transform.SetParentRaw(parent.transform); }
			foreach (Component c in src.components) {
				if (c is Transform || c.destroyed) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.go = g;
				if (c is Behaviour) ((Behaviour)n).enabled = ((Behaviour)c).enabled;
				g.components.Add(n);
				map[c] = n;
			}
			foreach (Transform t in src.transform.children) CloneTree(t.gameObject, g, map);
			return g;
		}
		// Copies what Unity would serialize: public or [SerializeField] fields (every field of the engine's own stand-ins),
		// with references into the cloned hierarchy pointing at the clones.
		static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth)
		{
			for (Type t = from.GetType(); t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType) {
				bool native = t.Namespace == "UnityEngine" && t.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (f.IsInitOnly || (f.Attributes & FieldAttributes.NotSerialized) != 0) continue;
					if (!native && !f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
					object v;
					if (CloneValue(f.GetValue(from), f.FieldType, map, depth, out v)) f.SetValue(to, v);
				}
			}
		}
		static bool CloneValue(object v, Type ft, Dictionary<Object, Object> map, int depth, out object result)
		{
			result = v;
			if (typeof(Delegate).IsAssignableFrom(ft) || depth > 7) return false;
			// A null field stays null in the clone. Unity's serializer would instead give a null
			// custom serializable class field a new instance, and a null array or list field an
			// empty one.
			if (v == null || ft.IsPrimitive || ft.IsEnum || ft == typeof(string)) return true;
			if (v is Object) { Object o; if (map.TryGetValue((Object)v, out o)) result = o; return true; }
			if (ft.IsValueType) return true;
			if (ft.IsArray) {
				Array a = (Array)v, n = Array.CreateInstance(ft.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) { object e; if (CloneValue(a.GetValue(i), ft.GetElementType(), map, depth + 1, out e)) n.SetValue(e, i); }
				result = n; return true;
			}
			if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) {
				IList l = (IList)v, n = (IList)Activator.CreateInstance(ft);
				Type et = ft.GetGenericArguments()[0];
				foreach (object x in l) { object e; n.Add(CloneValue(x, et, map, depth + 1, out e) ? e : null); }
				result = n; return true;
			}
			if (ft.IsClass && (ft.Attributes & TypeAttributes.Serializable) != 0 && !ft.IsAbstract && !ft.FullName.StartsWith("System.")) {
				// The copy keeps the value's runtime type. Unity's serializer rebuilds it as the
				// field's declared type, which drops any derived-class data.
				object n = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(v.GetType());
				CopyFields(v, n, map, depth + 1);
				result = n; return true;
			}
			return false;
		}

		// ---- reset ----
		internal static void Clear()
		{
			for (int pass = 0; pass < 5 && objects.Count > 0; pass++)
				foreach (GameObject go in objects.ToArray()) if (!go.destroyed && !go.transform.parent) DestroyNow(go);
			objects.Clear(); routines.Clear(); invokes.Clear(); toDestroy.Clear(); timedDestroy.Clear(); pendingLoads.Clear();
			time = realtime = fixedAcc = 0; frame = 0; quitPending = false;
		}
	}
}

// Not Unity's: the host's part of the engine stand-in. It steps frames and drives the scripts'
// life cycle, coroutines, Invoke, SendMessage, Instantiate, Destroy and level loads as Unity
// does; the host (a test, the example) uses Step/Run, Reset, Prefab and SetDataPath.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public static class Host
	{
		internal static readonly List<GameObject> sceneObjects = new List<GameObject>();
		internal static readonly Dictionary<string, Object> prefabs = new Dictionary<string, Object>();
		static readonly List<Routine> routines = new List<Routine>();
		static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
		static readonly HashSet<Component> awoken = new HashSet<Component>(), started = new HashSet<Component>(), enabledNow = new HashSet<Component>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		internal static string pendingLevel;
		internal static int frame;

		/// Exceptions that scripts threw; Unity logs them and goes on, and so does this.
		public static readonly List<Exception> Errors = new List<Exception>();

		/// Starts clean, as a new start of the app: the objects there are destroyed, no routines,
		/// time zero, and the given data folder (else a new one).
		public static void Reset(string dataPath = null)
		{
			foreach (GameObject go in sceneObjects.Where(g => g.transform.parent == null).ToList()) DestroyNow(go);
			sceneObjects.Clear(); prefabs.Clear(); routines.Clear(); invokes.Clear(); doomed.Clear();
			awoken.Clear(); started.Clear(); enabledNow.Clear(); Errors.Clear();
			pendingLevel = null; frame = 0;
			Time.time = Time.deltaTime = Time.realtimeSinceStartup = 0f; Time.timeScale = 1f;
			Application.loadedLevelName = ""; Application.loadedLevel = 0;
			Input.keysUp.Clear();
			SetDataPath(dataPath ?? Path.Combine(Path.GetTempPath(), "unity-host-" + Guid.NewGuid().ToString("N")));
		}

		public static void SetDataPath(string path)
		{
			Directory.CreateDirectory(path);
			Application.persistentDataPath = path;
			PlayerPrefs.Load();
		}

		/// A prefab the game loads with Resources.Load(path): an asset, outside the scene.
		public static GameObject Prefab(string path)
		{
			GameObject go = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
			MakeAsset(go);
			prefabs[path] = go;
			return go;
		}

		/// Runs the given number of seconds in frames of a thirtieth of a second.
		public static void Run(float seconds, float frameTime = 1f / 30f)
		{
			for (float t = 0f; t < seconds - 1e-5f; t += frameTime) Step(frameTime);
		}

		/// One frame: Start, Update, Invoke, coroutines, LateUpdate, end of frame, destroys, level load.
		public static void Step(float seconds)
		{
			frame++;
			// This advances by the simulated frame length, not by wall-clock time as in Unity.
			// With timeScale at 1 it keeps pace with Time.time.
			Time.realtimeSinceStartup += seconds;
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;
			List<Component> live = Live();
			foreach (Component c in live) if (Running(c) && started.Add(c)) Call(c, "Start");
			foreach (Component c in live) if (Running(c)) Call(c, "Update");
			foreach (Invocation inv in invokes.ToList())
			{
				if (!invokes.Contains(inv) || inv.at > Time.time) continue;
				if (inv.repeat >= 0f) inv.at += Math.Max(inv.repeat, 1e-4f); else invokes.Remove(inv);
				if (inv.owner) Call(inv.owner, inv.method);
			}
			Resume(false);
			foreach (Component c in live) if (Running(c)) Call(c, "LateUpdate");
			Resume(true);
			foreach (var d in doomed.ToList())
				if (d.Value <= Time.time) { doomed.Remove(d); DestroyNow(d.Key); }
			if (pendingLevel != null) LoadPending();
		}

		public static void Step() { Step(1f / 30f); }

		/// Sends a message to every active script, as Unity does with OnApplicationPause and the like.
		public static void SendAll(string methodName, object value = null)
		{
			Send(sceneObjects.Where(g => g.activeInHierarchy).ToArray(), methodName, value, SendMessageOptions.DontRequireReceiver);
		}

		static List<Component> Live() { return sceneObjects.ToList().SelectMany(g => g.components.ToList()).Where(c => c is MonoBehaviour).ToList(); }
		static bool Running(Component c) { return enabledNow.Contains(c) && c; }

		static void LoadPending()
		{
			string level = pendingLevel;
			pendingLevel = null;
			foreach (GameObject go in sceneObjects.Where(g => g.transform.parent == null && !g.keep).ToList()) DestroyNow(go);
			Application.loadedLevelName = level;
			// Unity sets loadedLevel to the level's build index. Here it only counts loads, so the
			// first load after Reset gives 1 whatever the level's name.
			Application.loadedLevel++;
			SendAll("OnLevelWasLoaded", Application.loadedLevel);
		}

		// ---- life cycle ----

		internal static void Added(Component c) { Sync(c); }
		internal static void EnabledChanged(Behaviour b) { Sync(b); }
		internal static void ActiveChanged(GameObject go, bool was)
		{
			foreach (Transform t in go.transform.Self())
				foreach (Component c in t.gameObject.components.ToList()) Sync(c);
		}

		static void Sync(Component c)
		{
			if (c.destroyed) return;
			GameObject go = c.gameObject;
			if (go.activeInHierarchy && awoken.Add(c)) Call(c, "Awake");
			bool on = go.activeInHierarchy && !(c is Behaviour b && !b.isEnabled);
			if (on && enabledNow.Add(c)) Call(c, "OnEnable");
			else if (!on && enabledNow.Remove(c))
			{
				Call(c, "OnDisable");
				if (!go.activeInHierarchy) routines.RemoveAll(r => r.owner == c);
			}
		}

		internal static void MakeAsset(GameObject go)
		{
			foreach (Transform t in go.transform.Self()) { t.gameObject.isAsset = true; sceneObjects.Remove(t.gameObject); }
		}

		internal static void DestroyLater(Object obj, float delay)
		{
			doomed.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			if (obj is GameObject go)
			{
				List<GameObject> all = go.transform.Self().Select(t => t.gameObject).ToList();
				foreach (GameObject g in all) foreach (Component c in g.components.ToList()) if (enabledNow.Remove(c)) Call(c, "OnDisable");
				foreach (GameObject g in all) foreach (Component c in g.components.ToList()) { if (awoken.Contains(c)) Call(c, "OnDestroy"); Forget(c); }
				foreach (GameObject g in all) { g.destroyed = true; sceneObjects.Remove(g); }
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
			}
			else if (obj is Component c && !(c is Transform))
			{
				if (enabledNow.Remove(c)) Call(c, "OnDisable");
				if (awoken.Contains(c)) Call(c, "OnDestroy");
				Forget(c);
				c.gameObject.components.Remove(c);
			}
			else obj.destroyed = true;
		}

		static void Forget(Component c)
		{
			c.destroyed = true;
			routines.RemoveAll(r => r.owner == c);
			invokes.RemoveAll(i => i.owner == c);
			awoken.Remove(c); started.Remove(c); enabledNow.Remove(c);
		}

		// ---- reflection calls ----

		internal static Type FindType(string name)
		{
			return AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => { try { return a.GetTypes(); } catch { return new Type[0]; } })
				.First(t => t.Name == name && typeof(Component).IsAssignableFrom(t));
		}

		internal static MethodInfo FindMethod(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(m => m.Name == name && m.GetParameters().Length <= 1).OrderBy(m => m.GetParameters().Length).FirstOrDefault();
			return methods[(type, name)] = found;
		}

		static bool Call(Component c, string name, object arg = null, bool hasArg = false)
		{
			MethodInfo m = FindMethod(c.GetType(), name);
			if (m == null) return false;
			ParameterInfo[] ps = m.GetParameters();
			object[] args = ps.Length == 0 ? new object[0] : new[] { hasArg || arg != null ? arg : (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
			try
			{
				object result = m.Invoke(c, args);
				if (result is IEnumerator e && c is MonoBehaviour mb) StartRoutine(mb, e, name);
			}
			catch (TargetInvocationException ex) { Report(ex.InnerException); }
			return true;
		}

		internal static void Report(Exception ex)
		{
			Errors.Add(ex);
			Console.Error.WriteLine(ex);
		}

		internal static void Send(GameObject[] targets, string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (GameObject go in targets)
				if (go && go.activeInHierarchy)
					foreach (Component c in go.components.ToList())
						if (c is MonoBehaviour && c) received |= Call(c, methodName, value, value != null);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		// ---- coroutines ----

		class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator body;
			public string method;
			public object wait;
			public float until;
			public int since;
			public Coroutine handle = new Coroutine();
		}

		internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator body, string method)
		{
			Routine r = new Routine { owner = owner, body = body, method = method };
			if (body == null) { r.handle.done = true; return r.handle; }
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				r.handle.done = true;
				return r.handle;
			}
			routines.Add(r);
			Advance(r);
			return r.handle;
		}

		static void Advance(Routine r)
		{
			bool more;
			try { more = r.body.MoveNext(); }
			catch (Exception ex) { Report(ex); more = false; }
			if (!more) { routines.Remove(r); r.handle.done = true; return; }
			object w = r.body.Current;
			if (w is IEnumerator nested) w = StartRoutine(r.owner, nested, null);
			r.wait = w;
			r.since = frame;
			if (w is WaitForSeconds s) r.until = Time.time + s.seconds;
		}

		static void Resume(bool endOfFrame)
		{
			foreach (Routine r in routines.ToList())
			{
				if (!routines.Contains(r) || (r.wait is WaitForEndOfFrame) != endOfFrame) continue;
				bool ready = r.wait is WaitForEndOfFrame ? true
					: r.wait is Coroutine c ? c.done
					: r.wait is WWW www ? www.isDone
					: r.since < frame && (!(r.wait is WaitForSeconds) || Time.time >= r.until);
				if (ready) Advance(r);
			}
		}

		internal static void StopRoutines(MonoBehaviour owner, object which)
		{
			routines.RemoveAll(r => r.owner == owner && (which == null || Equals(r.method, which) || r.body == which));
		}

		// ---- Invoke ----

		class Invocation { public MonoBehaviour owner; public string method; public float at, repeat; }

		internal static void AddInvoke(MonoBehaviour owner, string method, float delay, float repeat)
		{
			invokes.Add(new Invocation { owner = owner, method = method, at = Time.time + delay, repeat = repeat });
		}
		internal static void CancelInvoke(MonoBehaviour owner, string method) { invokes.RemoveAll(i => i.owner == owner && (method == null || i.method == method)); }
		internal static bool IsInvoking(MonoBehaviour owner, string method) { return invokes.Any(i => i.owner == owner && (method == null || i.method == method)); }

		// ---- Instantiate ----

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			// Any other Object, such as a Material or TextAsset, comes back as the same instance,
			// whereas Unity's Instantiate returns a copy.
			if (!(original is GameObject) && !(original is Component)) return original;
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<object, object>();
			GameObject copy = CopyTree(source.transform, map);
			copy.name = source.name + "(Clone)";
			foreach (var pair in map.ToList())
				if (pair.Key is Component from && !(from is Transform))
				{
					Component to = (Component)pair.Value;
					for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
						foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
							if (Serialized(f)) f.SetValue(to, Remap(f.GetValue(from), map));
					if (from is Behaviour b) ((Behaviour)to).isEnabled = b.isEnabled;
				}
			copy.transform.localPosition = position ?? source.transform.position;
			copy.transform.localRotation = rotation ?? source.transform.rotation;
			foreach (Transform t in copy.transform.Self()) { t.gameObject.isAsset = false; sceneObjects.Add(t.gameObject); }
			ActiveChanged(copy, false);
			return (Object)map[original];
		}

		static GameObject CopyTree(Transform from, Dictionary<object, object> map)
		{
			GameObject go = new GameObject(from.name);
			MakeAsset(go);
			go.tag = from.gameObject.tag; go.layer = from.gameObject.layer; go.selfActive = from.gameObject.selfActive;
			go.transform.localPosition = from.localPosition; go.transform.localRotation = from.localRotation; go.transform.localScale = from.localScale;
			map[from.gameObject] = go;
			map[from] = go.transform;
			foreach (Component c in from.gameObject.components.Skip(1))
			{
				Component n = (Component)Activator.CreateInstance(c.GetType());
				n.gameObject = go;
				go.components.Add(n);
				map[c] = n;
			}
			foreach (Transform child in from.children) CopyTree(child, map).transform.SetParentKeepLocal(go.transform);
			return go;
		}

		static bool Serialized(FieldInfo f)
		{
			if (f.IsStatic || f.IsInitOnly || f.IsNotSerialized) return false;
			if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) return false;
			return SerializableType(f.FieldType);
		}

		static bool SerializableType(Type t)
		{
			if (t.IsArray) return SerializableType(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return SerializableType(t.GetGenericArguments()[0]);
			return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
				|| (t.Namespace == "UnityEngine" && t.IsValueType) || (t.IsSerializable && !t.IsGenericType && !typeof(Delegate).IsAssignableFrom(t));
		}

		static object Remap(object value, Dictionary<object, object> map)
		{
			if (value == null) return null;
			if (value is Object o) return map.TryGetValue(o, out object m) ? m : o;
			Type t = value.GetType();
			if (value is Array a)
			{
				Array n = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue(Remap(a.GetValue(i), map), i);
				return n;
			}
			if (value is IList list && t.IsGenericType)
			{
				IList n = (IList)Activator.CreateInstance(t);
				foreach (object item in list) n.Add(Remap(item, map));
				return n;
			}
			if (t.IsPrimitive || t.IsEnum || value is string || t.Namespace == "UnityEngine") return value;
			object copy = RuntimeHelpers.GetUninitializedObject(t);
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				f.SetValue(copy, Serialized(f) ? Remap(f.GetValue(value), map) : f.GetValue(value));
			return copy;
		}
	}
}

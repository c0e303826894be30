// Stand-in for the Unity player loop: keeps the scene and its templates (prefabs), sends Unity's
// messages by name each frame, copies templates for Instantiate and removes destroyed objects at
// the end of the frame. The start (example/) and the tests drive it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		private static readonly List<GameObject> all = new List<GameObject>();
		private static readonly List<Object> pendingDestroy = new List<Object>();
		private static readonly List<Action> later = new List<Action>();
		private static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		private static bool loading = true;
		private static float fixedAccum;
		private static string dataPath = System.IO.Path.GetFullPath("data");

		/// <summary>Runs after each fixed step's FixedUpdate (the physics stand-in hooks in here).</summary>
		public static event Action FixedStep;

		/// <summary>The data folder: PlayerPrefs' file and Application.persistentDataPath.</summary>
		public static string DataPath
		{
			get { return dataPath; }
			set { dataPath = System.IO.Path.GetFullPath(value); System.IO.Directory.CreateDirectory(dataPath); PlayerPrefs.Reload(); }
		}

		/// <summary>Marks a built object as a template (prefab): out of the scene, found by nothing, run by nothing.</summary>
		public static GameObject MakeTemplate(GameObject go) { go.isTemplate = true; return go; }

		/// <summary>Ends scene building: Awake and OnEnable go to everything active, as when Unity loads a scene.</summary>
		public static void Begin()
		{
			if (!loading) return;
			loading = false;
			foreach (GameObject go in Roots().ToList()) if (go.activeInHierarchy) Activated(go);
		}

		/// <summary>Empties the scene and starts building anew: for tests that build a scene of their own in the test process.</summary>
		public static void Reset()
		{
			all.Clear();
			pendingDestroy.Clear();
			lock (later) later.Clear();
			loading = true;
			fixedAccum = 0f;
		}

		/// <summary>Queues an action for the start of the next frame (answers from devices and servers).</summary>
		public static void Later(Action action) { lock (later) later.Add(action); }

		internal static void Register(GameObject go) { all.Add(go); }

		internal static bool InScene(GameObject go)
		{
			for (Transform t = go.transform; t != null; t = t.parentField) if (t.gameObject.isTemplate) return false;
			return !go.destroyed;
		}
		private static IEnumerable<GameObject> Roots() { return all.Where(g => g.transform.parentField == null && InScene(g)); }
		internal static IEnumerable<GameObject> SceneObjects() { return all.Where(InScene); }

		private static MethodInfo Method(Type type, string name)
		{
			string key = type.FullName + ":" + name;
			MethodInfo m;
			if (!methods.TryGetValue(key, out m))
			{
				for (Type t = type; t != null && m == null; t = t.BaseType)
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
				methods[key] = m;
			}
			return m;
		}

		/// <summary>Calls a message method by name, as Unity does; a component without one is skipped.</summary>
		internal static void Send(Component c, string name, object arg)
		{
			if (!(c is MonoBehaviour)) return;
			MethodInfo m = Method(c.GetType(), name);
			if (m == null) return;
			try
			{
				m.Invoke(c, m.GetParameters().Length == 0 ? null : new object[] { arg });
			}
			catch (TargetInvocationException e)
			{
				Debug.Log("Exception in " + c.GetType().Name + "." + name + ": " + e.InnerException);
			}
		}


		private static void Wake(Component c)
		{
			if (!c.awoken)
			{
				c.awoken = true;
				Send(c, "Awake", null);
			}
			Behaviour b = c as Behaviour;
			if ((b == null || b.enabledField) && c.go.activeInHierarchy) Send(c, "OnEnable", null);
		}

		internal static void Added(Component c)
		{
			if (!loading && InScene(c.go) && c.go.activeInHierarchy) Wake(c);
		}

		internal static void Activated(GameObject go)
		{
			if (loading || !InScene(go) || !go.activeSelfField) return;
			foreach (Component c in go.components.ToList()) if (go.activeInHierarchy) Wake(c);
			foreach (Transform child in go.transform.children.ToList()) Activated(child.gameObject);
		}

		internal static void SendDown(GameObject go, string message)
		{
			if (loading || !InScene(go) || !go.activeInHierarchy) return;
			foreach (Component c in go.components.ToList())
			{
				Behaviour b = c as Behaviour;
				if (c.awoken && (b == null || b.enabledField)) Send(c, message, null);
			}
			foreach (Transform child in go.transform.children.ToList()) SendDown(child.gameObject, message);
		}

		/// <summary>The behaviours that Unity would run now: enabled, awake, in an active object of the scene.</summary>
		public static List<MonoBehaviour> Running()
		{
			return SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => b.enabledField && b.awoken).ToList();
		}

		private static void Run(string message, List<MonoBehaviour> list)
		{
			foreach (MonoBehaviour b in list)
				if (!b.destroyed && b.enabledField && b.go.activeInHierarchy && InScene(b.go)) Send(b, message, null);
		}

		/// <summary>Runs one frame of 1/60 s.</summary>
		public static void Frame()
		{
			Time.frameCount++;
			Time.time += Time.deltaTimeField;
			Action[] now;
			lock (later) { now = later.ToArray(); later.Clear(); }
			foreach (Action a in now) a();
			foreach (MonoBehaviour b in Running().Where(x => !x.started))
			{
				b.started = true;
				if (!b.destroyed && b.enabledField && b.go.activeInHierarchy) Send(b, "Start", null);
			}
			fixedAccum += Time.deltaTimeField;
			while (fixedAccum >= Time.fixedDeltaTime - 1E-06f)
			{
				fixedAccum -= Time.fixedDeltaTime;
				Time.inFixed = true;
				Run("FixedUpdate", Running().Where(x => x.started).ToList());
				if (FixedStep != null) FixedStep();
				Time.inFixed = false;
			}
			Run("Update", Running().Where(x => x.started).ToList());
			Run("LateUpdate", Running().Where(x => x.started).ToList());
			GUI.BeginFrame();
			Run("OnGUI", Running().Where(x => x.started).ToList());
			GUI.EndFrame();
			EndOfFrame();
			Input.NextFrame();
		}

		/// <summary>
		/// Sends OnDisable but never OnDestroy, unlike Unity, which calls OnDestroy on each
		/// destroyed MonoBehaviour whose object had been active.
		/// </summary>
		private static void EndOfFrame()
		{
			while (pendingDestroy.Count > 0)
			{
				Object o = pendingDestroy[0];
				pendingDestroy.RemoveAt(0);
				if (o.destroyed) continue;
				GameObject go = o as GameObject;
				if (go != null)
				{
					SendDown(go, "OnDisable");
					if (go.transform.parentField != null) go.transform.parentField.children.Remove(go.transform);
					Kill(go);
				}
				else
				{
					Component c = (Component)o;
					Behaviour b = c as Behaviour;
					if (c.awoken && c.go.activeInHierarchy && (b == null || b.enabledField)) Send(c, "OnDisable", null);
					c.go.components.Remove(c);
					c.destroyed = true;
				}
			}
		}

		private static void Kill(GameObject go)
		{
			go.destroyed = true;
			all.Remove(go);
			foreach (Component c in go.components) c.destroyed = true;
			foreach (Transform child in go.transform.children.ToList()) Kill(child.gameObject);
		}

		internal static void Destroy(Object obj)
		{
			if (obj && !pendingDestroy.Contains(obj)) pendingDestroy.Add(obj);
		}

		// Fields of the engine's own classes that a copy does not take over.
		private static readonly HashSet<string> engineOnly = new HashSet<string> { "go", "awoken", "started", "destroyed", "children", "parentField", "components", "transform", "isTemplate" };

		internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject source = original is Component ? ((Component)original).go : (GameObject)original;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			bool wasLoading = loading;
			loading = true;
			GameObject copy = CopyTree(source, null, map);
			copy.name = source.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map.ToList()) if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map);
			if (position.HasValue) copy.transform.position = position.Value;
			if (rotation.HasValue) copy.transform.rotation = rotation.Value;
			loading = wasLoading;
			if (copy.activeSelfField) Activated(copy);
			return map[original];
		}

		private static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name);
			copy.tag = source.tag;
			copy.layer = source.layer;
			copy.activeSelfField = source.activeSelfField;
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.parentField = parent;
			if (parent != null) parent.children.Add(copy.transform);
			foreach (Component c in source.components)
			{
				if (c is Transform) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType());
				n.gameObject = copy;
				copy.components.Add(n);
				map[c] = n;
			}
			foreach (Transform child in source.transform.children) CopyTree(child.gameObject, copy.transform, map);
			return copy;
		}

		private static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
		{
			Assembly engine = typeof(Host).Assembly;
			for (Type t = from.GetType(); t != typeof(Object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					bool engineField = t.Assembly == engine;
					// Game types' private fields are never copied, even with SerializeField, which
					// Unity's Instantiate copies; public fields are copied whatever their type,
					// including types Unity does not serialize.
					if (engineField ? engineOnly.Contains(f.Name) : !f.IsPublic) continue;
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
					f.SetValue(to, Remap(f.GetValue(from), map));
				}
			}
		}

		private static object Remap(object value, Dictionary<Object, Object> map)
		{
			Object o = value as Object;
			if (!ReferenceEquals(o, null)) return map.TryGetValue(o, out Object m) ? m : o;
			Array a = value as Array;
			if (a != null && typeof(Object).IsAssignableFrom(a.GetType().GetElementType()))
			{
				Array n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue(Remap(a.GetValue(i), map), i);
				return n;
			}
			if (a != null) return a.Clone();
			IList list = value as IList;
			if (list != null && value.GetType().IsGenericType)
			{
				IList n = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) n.Add(Remap(item, map));
				return n;
			}
			// Any other reference, such as an instance of a serializable class or a Dictionary,
			// ends up shared between the copy and the original, while Unity's Instantiate gives a
			// serializable class field its own copy and leaves unserialized types at the copy's
			// own initial value.
			return value;
		}
	}
}

// Stand-in for the Unity engine: the Engine class drives the plain scene (scene loading, inspector fill,
// Instantiate, frame loop, input feed). It exists only in this stand-in; the host and tests use it.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public static string ResourcesFolder, PlayerPrefsFile = "PlayerPrefs.txt", LoadedScene;
		public static RuntimePlatform Platform = RuntimePlatform.LinuxPlayer;
		public static int ScreenWidth = 1280, ScreenHeight = 720, ErrorCount;
		public static Action<string> BuildScene;
		public static bool QuitRequested;
		public static event Action<string> LogMessage;
		public static List<GameObject> Roots = new List<GameObject>();
		public static Vector3 MousePosition;
		public static Touch[] Touches = new Touch[0];

		internal static List<Component> building;
		internal static string pendingScene;
		static float fixedTimeLeft;
		internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode>(), keysHeld = new HashSet<KeyCode>();
		internal static bool[] mouse = new bool[3];
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static readonly Assembly engineAssembly = typeof(Object).Assembly;

		public static void PressKey(KeyCode key) { keysDown.Add(key); }
		public static void SetKey(KeyCode key, bool held) { if (!held) keysHeld.Remove(key); else if (keysHeld.Add(key)) keysDown.Add(key); }  // down on the first frame held
		public static void SetMouseButton(int button, bool down) { mouse[button] = down; }

		internal static void Log(string s) { Console.WriteLine(s); LogMessage?.Invoke(s); }

		public static GameObject CreatePrefab(string name) { return GameObject.Make(name, null); }

		public static void Reset()
		{
			foreach (GameObject g in Roots) g.MarkDestroyed();
			Roots.Clear();
			building = null; pendingScene = null; LoadedScene = null; QuitRequested = false;
			keysDown.Clear(); keysHeld.Clear(); mouse = new bool[3]; MousePosition = Vector3.zero; Touches = new Touch[0];
			Time.time = Time.deltaTime = fixedTimeLeft = 0; ErrorCount = 0;
			PlayerPrefs.values = null; Resources.cache.Clear();
		}

		// Every scene object, roots and descendants in order, inactive included.
		internal static List<GameObject> SceneObjects()
		{
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject g in Roots.ToArray()) Collect(g, list);
			return list;
		}
		static void Collect(GameObject g, List<GameObject> list) { list.Add(g); foreach (Transform t in g.tr.children) Collect(t.go, list); }

		public static void LoadScene(string name)
		{
			foreach (GameObject g in Roots.ToArray()) if (!g.keep) { g.Detach(); g.MarkDestroyed(); }
			pendingScene = null;
			LoadedScene = name;
			List<Component> added = building = new List<Component>();
			try { BuildScene?.Invoke(name); for (int i = 0; i < added.Count; i++) Fill(added[i]); }
			finally { building = null; }
			foreach (Component c in added) if (!c.destroyed && c.go.activeInHierarchy) Awake(c);
		}

		public static void Frame(float deltaTime)
		{
			// Unity caps deltaTime and the fixed steps of one frame by Time.maximumDeltaTime, but
			// this takes deltaTime as given, so a long frame runs FixedUpdate once for each whole
			// fixed step it holds.
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			List<MonoBehaviour> live = new List<MonoBehaviour>();
			foreach (GameObject g in SceneObjects()) foreach (Component c in g.components) if (c is MonoBehaviour m) live.Add(m);
			foreach (MonoBehaviour m in live) if (!m.started && Runs(m)) { Awake(m); m.started = true; Call(m, "Start"); Call(m, "OnApplicationPause", false); }
			// As in Unity: FixedUpdate once for every whole fixed step the frame has passed, then Update and LateUpdate once.
			for (fixedTimeLeft += deltaTime; fixedTimeLeft >= Time.fixedDeltaTime; fixedTimeLeft -= Time.fixedDeltaTime)
				foreach (MonoBehaviour m in live) if (m.started && Runs(m)) Call(m, "FixedUpdate");
			foreach (string method in new[] { "Update", "LateUpdate" })
				foreach (MonoBehaviour m in live) if (m.started && Runs(m)) Call(m, method);
			keysDown.Clear();
			if (pendingScene != null) LoadScene(pendingScene);
		}

		// The app going to the background (true) or coming back (false), as a phone reports it.
		public static void Pause(bool paused)
		{
			foreach (GameObject g in SceneObjects()) foreach (Component c in g.components.ToArray()) if (c is MonoBehaviour m && m.started && Runs(m)) Call(m, "OnApplicationPause", paused);
		}

		static bool Runs(MonoBehaviour m) { return !m.destroyed && m.enabled && m.go.activeInHierarchy; }

		internal static void Awake(Component c)
		{
			if (c.awoken || building != null) return;
			c.awoken = true;
			// Only Awake runs here, and this stub never calls OnEnable or OnDisable, whereas Unity
			// calls OnEnable right after Awake for an enabled behaviour and on each later
			// activation.
			Call(c, "Awake");
		}

		// Awake for components of g's active subtree that have not had it yet.
		internal static void AwakeTree(GameObject g)
		{
			if (building != null || !g.activeInHierarchy) return;
			foreach (Component c in g.components.ToArray()) Awake(c);
			foreach (Transform t in g.tr.children.ToArray()) AwakeTree(t.go);
		}

		static void Call(Component c, string name, params object[] args)
		{
			if (!(c is MonoBehaviour)) return;
			Type type = c.GetType();
			if (!methods.TryGetValue((type, name), out MethodInfo mi))
			{
				for (Type t = type; mi == null && t != typeof(MonoBehaviour); t = t.BaseType)
					mi = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Array.ConvertAll(args, a => a.GetType()), null);
				methods[(type, name)] = mi;
			}
			if (mi == null) return;
			// A Start or other message declared as IEnumerator only builds its enumerator here and
			// runs none of its body, whereas Unity would run it as a coroutine.
			try { mi.Invoke(c, args); }
			catch (TargetInvocationException e)
			{
				Exception x = e.InnerException ?? e;
				ErrorCount++;
				Debug.LogError(type.Name + "." + name + ": " + x.GetType().Name + ": " + x.Message + " " + x.StackTrace?.Split('\n')[0].Trim());
			}
		}

		// Inspector fill: null public fields of the game's classes get blank objects, as the scene file would set them.
		internal static void Fill(Component c)
		{
			if (c.filled) return;
			c.filled = true;
			foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
			{
				if (f.DeclaringType.Assembly == engineAssembly) continue;
				Type ft = f.FieldType;
				object v = f.GetValue(c);
				if (v == null) { object o = Blank(ft, f.Name, c); if (o != null) f.SetValue(c, o); }
				else if (v is Array a && ft.IsSZArray)
					for (int i = 0; i < a.Length; i++)
						if (a.GetValue(i) == null) a.SetValue(Blank(ft.GetElementType(), f.Name + i, c), i);
			}
		}

		static object Blank(Type t, string name, Component owner)
		{
			if (t == typeof(GameObject)) return GameObject.Make(name, owner.transform);
			if (t == typeof(Transform) || t == typeof(RectTransform)) return GameObject.Make(name, owner.transform).transform;
			if (t == typeof(Sprite)) return Resources.BlankSprite(name);
			if (t == typeof(Texture2D)) return new Texture2D(8, 8) { name = name };
			if (!typeof(Component).IsAssignableFrom(t) || t.IsAbstract) return null;
			if (t.Assembly != engineAssembly)
				foreach (GameObject g in SceneObjects()) foreach (Component e in g.components) if (e.GetType() == t && !e.destroyed) return e;
			return GameObject.Make(name, owner.transform).Add(t);
		}

		// Instantiate: copies g with children, tags, active flags and components, remaps inner references, adds it as a root.
		internal static GameObject Copy(GameObject g, Dictionary<Object, Object> map)
		{
			map = map ?? new Dictionary<Object, Object>();
			GameObject copy = CopyTree(g, null, map);
			copy.name = g.name + "(Clone)";
			foreach (Object o in map.Values) if (o is Component c && !(c is Transform)) Remap(c, map);
			Roots.Add(copy);
			if (building != null) { foreach (Object o in map.Values) if (o is Component c) building.Add(c); }
			else AwakeTree(copy);
			return copy;
		}

		static GameObject CopyTree(GameObject g, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject copy = GameObject.Make(g.name, null);
			copy.tag = g.tag; copy.active = g.active;
			map[g] = copy;
			copy.components.Clear();
			foreach (Component c in g.components)
			{
				Component k = (Component)c.CloneRaw();
				k.go = copy; k.awoken = k.started = false;
				if (k is RectTransform t)
				{
					t._parent = parent; t.children = new List<Transform>();
					copy.tr = t;
					parent?.children.Add(t);
				}
				copy.components.Add(k);
				map[c] = k;
			}
			foreach (Transform t in g.tr.children) CopyTree(t.go, copy.tr, map);
			return copy;
		}

		static void Remap(Component c, Dictionary<Object, Object> map)
		{
			for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object v = f.GetValue(c);
					// Each copy gets its own arrays and lists, as Unity's serialized copy does.
					if (v is Object o && map.TryGetValue(o, out Object m)) f.SetValue(c, m);
					else if (v is Array a)
					{
						Array b = (Array)a.Clone();
						if (f.FieldType.IsSZArray) for (int i = 0; i < b.Length; i++) if (b.GetValue(i) is Object e && map.TryGetValue(e, out m)) b.SetValue(m, i);
						f.SetValue(c, b);
					}
					else if (v != null && f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>))
						f.SetValue(c, Activator.CreateInstance(f.FieldType, v));
				}
		}
	}
}

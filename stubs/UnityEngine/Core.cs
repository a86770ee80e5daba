// Stand-in for the Unity engine: objects, components, game objects and transforms of a plain scene model.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		static int nextId;
		int id = ++nextId;
		internal bool destroyed;
		string _name = "";
		public virtual string name { get { return _name; } set { _name = value; } }
		public int GetInstanceID() { return id; }

		internal Object CloneRaw() { Object o = (Object)MemberwiseClone(); o.id = ++nextId; return o; }

		// Destroyed objects compare equal to null, as in Unity.
		public static bool operator ==(Object a, Object b)
		{
			bool an = (object)a == null || a.destroyed, bn = (object)b == null || b.destroyed;
			return an || bn ? an && bn : (object)a == (object)b;
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }
		public override bool Equals(object o) { return (object)this == o; }
		public override int GetHashCode() { return id; }

		public static Object Instantiate(Object original)
		{
			if (original is GameObject g) return Engine.Copy(g, null);
			if (original is Component c) { Dictionary<Object, Object> map = new Dictionary<Object, Object>(); Engine.Copy(c.gameObject, map); return map[c]; }
			throw new ArgumentException("Instantiate: unsupported object " + original);
		}
		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }

		public static void Destroy(Object o)
		{
			// Destruction here takes effect at once and calls no OnDestroy, whereas Unity defers
			// it to the end of the frame and calls OnDestroy on the object's behaviours.
			if (o == null) return;
			if (o is GameObject g) { g.Detach(); g.MarkDestroyed(); }
			else if (o is Component c && !(c is Transform)) { c.gameObject.components.Remove(c); c.destroyed = true; }
			else o.destroyed = true;
		}

		public static void DontDestroyOnLoad(Object o)
		{
			GameObject g = o as GameObject ?? (o as Component)?.gameObject;
			if (g != null) g.transform.root.gameObject.keep = true;
		}
	}

	public class Component : Object
	{
		internal GameObject go;
		internal bool filled, awoken, started;
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public override string name { get { return go.name; } set { go.name = value; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }
		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public T[] GetComponents<T>() { return go.GetComponents<T>(); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	// Lifecycle methods (Awake, Start, Update, FixedUpdate, LateUpdate) are found by reflection on subclasses.
	public class MonoBehaviour : Behaviour { }

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal RectTransform tr;
		internal bool active = true, keep;
		public string tag = "Untagged";

		GameObject(string name, Transform parent)
		{
			this.name = name;
			// Every object here carries a RectTransform, whereas Unity gives a new GameObject a
			// plain Transform.
			tr = new RectTransform();
			tr.go = this; tr.filled = tr.awoken = tr.started = true;
			components.Add(tr);
			if (parent != null) { tr._parent = parent; parent.children.Add(tr); }
		}

		// Like Unity: a new object is a root of the scene.
		public GameObject(string name) : this(name, null) { Engine.Roots.Add(this); }

		// An object outside the scene (prefab), or a child of parent.
		internal static GameObject Make(string name, Transform parent) { return new GameObject(name, parent); }

		public Transform transform { get { return tr; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (tr._parent == null ? Engine.Roots.Contains(this) : tr._parent.go.activeInHierarchy); } }
		internal bool InScene { get { return Engine.Roots.Contains(tr.root.go); } }

		public void SetActive(bool value)
		{
			active = value;
			if (value) Engine.AwakeTree(this);
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components) if (c is T t) return t;
			// When T is a concrete component type, a missing component is added and returned here,
			// whereas Unity's GetComponent returns null.
			if (typeof(T).IsAbstract || !typeof(Component).IsAssignableFrom(typeof(T))) return default(T);
			return (T)(object)Add(typeof(T));
		}

		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			foreach (Component c in components) if (c is T t) list.Add(t);
			return list.ToArray();
		}

		public T AddComponent<T>() where T : Component { return (T)Add(typeof(T)); }

		internal Component Add(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			components.Add(c);
			if (Engine.building != null) Engine.building.Add(c);
			else { Engine.Fill(c); if (activeInHierarchy) Engine.Awake(c); }
			return c;
		}

		internal void Detach()
		{
			if (tr._parent != null) tr._parent.children.Remove(tr); else Engine.Roots.Remove(this);
			tr._parent = null;
		}

		internal void MarkDestroyed()
		{
			destroyed = true;
			foreach (Component c in components) c.destroyed = true;
			foreach (Transform t in tr.children) t.go.MarkDestroyed();
		}

		// Looks everywhere in the scene (inactive too); creates a blank root object when none has the name.
		public static GameObject Find(string name)
		{
			foreach (GameObject g in Engine.SceneObjects()) if (g.name == name) return g;
			// Unity returns null here instead and searches active objects only.
			return new GameObject(name);
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return Engine.SceneObjects().FindAll(g => g.tag == tag).ToArray();
		}
	}

	public class Transform : Component
	{
		internal Transform _parent;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition, localEulerAngles, localScale = Vector3.one;

		public Transform parent { get { return _parent; } set { SetParent(value, true); } }
		public Transform root { get { return _parent == null ? this : _parent.root; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }

		public Vector3 position
		{
			// Rotation and scale of the parents are ignored here, whereas Unity's position applies
			// them.
			get { return _parent == null ? localPosition : _parent.position + localPosition; }
			set { localPosition = _parent == null ? value : value - _parent.position; }
		}

		public void SetParent(Transform p) { SetParent(p, true); }
		public void SetParent(Transform p, bool worldPositionStays)
		{
			Vector3 world = position;
			go.Detach();
			_parent = p;
			if (p != null) p.children.Add(this); else Engine.Roots.Add(go);
			if (worldPositionStays) position = world;
			Engine.AwakeTree(go);
		}

		// Direct children only; a blank child is created when none has the name.
		public Transform Find(string name)
		{
			foreach (Transform t in children) if (t.go.name == name) return t;
			// Unity's Transform.Find returns null here instead and also accepts paths split by
			// slashes.
			return GameObject.Make(name, this).transform;
		}
		public Transform FindChild(string name) { return Find(name); }
	}

	public class RectTransform : Transform
	{
		public Vector2 anchoredPosition, sizeDelta, anchorMin, anchorMax, pivot = new Vector2(0.5f, 0.5f);
		public Rect rect { get { return new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y); } }
	}
}

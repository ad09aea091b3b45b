// Stand-in for Unity's object model: Object, GameObject, Component, Behaviour, MonoBehaviour,
// ScriptableObject, Transform and RectTransform. Objects live in one list; the frame loop that
// calls their messages is in EngineHost.cs. Unity itself cannot run here; see README.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		string _name = "";
		internal bool destroyed;

		public virtual string name { get { return _name; } set { _name = value; } }

		/// <summary>A destroyed object compares equal to null and reads as false, as in Unity.</summary>
		public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
		public static bool operator ==(Object a, Object b) => !a ? !b : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => o is Object b ? this == b : o is null && !this;
		public override int GetHashCode() => base.GetHashCode();
		public override string ToString() => name;

		public static void Destroy(Object o)
		{
			if (o is GameObject g) g.DestroyTree();
			else if (o is Component c && !(c is Transform)) { c.gameObject.components.Remove(c); c.destroyed = true; }
			else if (o != null) o.destroyed = true;
		}

		/// <summary>Keeps the root of the object's hierarchy when another scene loads.</summary>
		public static void DontDestroyOnLoad(Object o)
		{
			var t = o is GameObject g ? g.transform : ((Component)o).transform;
			while (t.parent != null) t = t.parent;
			t.gameObject.keep = true;
		}

		/// <summary>Components of type T on active objects, in the order the objects were made.</summary>
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
		}
	}

	public sealed class GameObject : Object
	{
		internal static readonly List<GameObject> all = new List<GameObject>();
		internal readonly List<Component> components = new List<Component>();
		internal bool keep;
		bool _active = true;
		public int layer;
		public Transform transform { get; }

		public GameObject(string name = "New Game Object")
		{
			this.name = name;
			transform = new RectTransform { gameObject = this };
			components.Add(transform);
			all.Add(this);
		}

		public bool activeSelf => _active;
		public bool activeInHierarchy => _active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		/// <summary>Activating an object wakes the components below it that have not woken yet.</summary>
		public void SetActive(bool value)
		{
			_active = value;
			if (activeInHierarchy) EngineHost.AwakeTree(this);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		/// <summary>
		/// Every object already has a RectTransform. Null list, array and string fields that Unity
		/// would serialize (not lists of an interface) start empty, and Awake runs at once on an active
		/// object.
		/// </summary>
		public Component AddComponent(Type type)
		{
			if (typeof(Transform).IsAssignableFrom(type)) return transform;
			var c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			EngineHost.FillSerializedFields(c);
			components.Add(c);
			if (activeInHierarchy && c is MonoBehaviour mb) EngineHost.Awake(mb);
			return c;
		}

		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
		public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
		public T[] GetComponents<T>() => components.OfType<T>().ToArray();

		/// <summary>An active object by name, or by a path from a root object such as "a/b".</summary>
		public static GameObject Find(string name)
		{
			var parts = name.Trim('/').Split('/');
			foreach (var g in all.Where(g => g.activeInHierarchy))
			{
				if (parts.Length == 1 && g.name == name) return g;
				if (parts.Length > 1 && g.transform.parent == null && g.name == parts[0])
				{
					var t = g.transform.Find(string.Join("/", parts.Skip(1)));
					if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
				}
			}
			return null;
		}

		internal void DestroyTree()
		{
			foreach (Transform child in transform) child.gameObject.DestroyTree();
			transform.SetParent(null);
			foreach (var c in components) c.destroyed = true;
			destroyed = true;
			all.Remove(this);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}

	public class Behaviour : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public Coroutine StartCoroutine(IEnumerator routine) => EngineHost.StartCoroutine(this, routine);
		public void StopCoroutine(Coroutine routine) => EngineHost.coroutines.Remove(routine);
		public void StopAllCoroutines() => EngineHost.coroutines.RemoveAll(c => c.owner == this);
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
	}

	public class Transform : Component, IEnumerable
	{
		readonly List<Transform> _children = new List<Transform>();
		Transform _parent;
		public Vector3 position;
		public Vector3 localScale = Vector3.one;
		public Quaternion localRotation = Quaternion.identity;

		public Transform parent { get { return _parent; } set { SetParent(value); } }

		public void SetParent(Transform p)
		{
			_parent?._children.Remove(this);
			_parent = p;
			p?._children.Add(this);
		}

		/// <summary>A child by name or by a path such as "a/b", active or not.</summary>
		public Transform Find(string path)
		{
			Transform t = this;
			foreach (var part in path.Split('/'))
			{
				t = t._children.FirstOrDefault(c => c.name == part);
				if (t == null) return null;
			}
			return t;
		}

		public IEnumerator GetEnumerator() => _children.ToList().GetEnumerator();
	}

	public class RectTransform : Transform
	{
		public Vector2 anchoredPosition;
		public Vector2 sizeDelta;
	}
}

// Stand-in for the Unity engine: Object, GameObject, Component, Behaviour, MonoBehaviour.
// Objects live in the scene the host builds; lifecycle messages are run by EngineHost.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		public virtual string name { get; set; }

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object other ? this == other : o == null && destroyed; }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
		public override string ToString() { return name; }

		public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Clone(original, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Cloner.Clone(original, position, rotation); }
		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { if (obj != null) EngineHost.QueueDestroy(obj, t); }
	}

	public class Component : Object
	{
		internal GameObject _gameObject;
		public GameObject gameObject { get { return _gameObject; } }
		public Transform transform { get { return _gameObject.transform; } }
		public override string name { get { return _gameObject.name; } set { _gameObject.name = value; } }
		public T GetComponent<T>() { return _gameObject.GetComponent<T>(); }
		public bool CompareTag(string t) { return _gameObject.CompareTag(t); }
	}

	public class Behaviour : Component
	{
		internal bool _enabled = true;
		public bool enabled
		{
			get { return _enabled; }
			set
			{
				if (_enabled == value) return;
				_enabled = value;
				var mb = this as MonoBehaviour;
				if (mb == null || !mb.awoken) return;
				if (value && _gameObject.activeInHierarchy && _gameObject.InScene) EngineHost.Activate(mb);
				if (!value) EngineHost.Deactivate(mb);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started, seen, live;

		public void Invoke(string method, float time) { EngineHost.AddInvoke(this, method, time, -1f); }
		public void InvokeRepeating(string method, float time, float repeatRate) { EngineHost.AddInvoke(this, method, time, repeatRate); }
		public void CancelInvoke(string method) { EngineHost.invokes.RemoveAll(i => i.target == this && i.method == method); }
		public bool IsInvoking(string method) { return EngineHost.invokes.Exists(i => i.target == this && i.method == method); }
		public Coroutine StartCoroutine(string method)
		{
			return StartCoroutine((IEnumerator)EngineHost.FindMethod(GetType(), method, 0).Invoke(this, null));
		}
		public Coroutine StartCoroutine(IEnumerator routine) { return EngineHost.StartCoroutine(this, routine); }
	}

	public class Coroutine { internal MonoBehaviour owner; internal IEnumerator routine; internal float waitUntil; }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool _activeSelf = true, isAsset;
		string _name;
		public string tag = "Untagged";
		public Transform transform { get; private set; }
		public GameObject gameObject { get { return this; } }
		public override string name { get { return _name; } set { _name = value; } }

		public GameObject(string name)
		{
			_name = name;
			transform = new Transform();
			transform._gameObject = this;
			components.Add(transform);
			EngineHost.Created(this);
		}

		public bool activeSelf { get { return _activeSelf; } }
		public bool activeInHierarchy
		{
			get { return _activeSelf && (transform._parent == null || transform._parent._gameObject.activeInHierarchy); }
		}
		internal GameObject Root { get { var t = transform; while (t._parent != null) t = t._parent; return t._gameObject; } }
		internal bool InScene { get { return !destroyed && !Root.isAsset && !EngineHost.building; } }

		public void SetActive(bool value)
		{
			if (_activeSelf == value) return;
			if (!InScene) { _activeSelf = value; return; }
			_activeSelf = value;
			foreach (var go in EngineHost.Tree(this))
				foreach (var mb in go.Behaviours())
					if (go.activeInHierarchy) EngineHost.Activate(mb); else EngineHost.Deactivate(mb);
		}

		internal List<MonoBehaviour> Behaviours()
		{
			var list = new List<MonoBehaviour>();
			foreach (var c in components) if (c is MonoBehaviour mb) list.Add(mb);
			return list;
		}

		public T GetComponent<T>()
		{
			foreach (var c in components) if (c is T t && !c.destroyed) return t;
			return default(T);
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			c._gameObject = this;
			components.Add(c);
			if (c is MonoBehaviour mb && InScene && activeInHierarchy) EngineHost.Activate(mb);
			return c;
		}
		public bool CompareTag(string t) { return tag == t; }

		/// <summary>
		/// A message that no behaviour has a method for is skipped quietly here. By default, Unity
		/// logs an error when the message has no receiver.
		/// </summary>
		public void SendMessage(string method, object arg = null)
		{
			foreach (var mb in Behaviours())
			{
				var m = EngineHost.FindMethod(mb.GetType(), method, 1) ?? EngineHost.FindMethod(mb.GetType(), method, 0);
				if (m == null) continue;
				object[] args = m.GetParameters().Length == 1 ? new[] { arg } : null;
				EngineHost.SafeCall(() => m.Invoke(mb, args));
			}
		}

		/// <summary>
		/// A tag that is not defined just gives null in this stub, unlike Unity, which throws for
		/// an undefined tag.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (var go in EngineHost.SceneObjects()) if (go.tag == tag && go.activeInHierarchy) return go;
			return null;
		}
		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			var list = new List<GameObject>();
			foreach (var go in EngineHost.SceneObjects()) if (go.tag == tag && go.activeInHierarchy) list.Add(go);
			return list.ToArray();
		}
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform _parent;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion rotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Vector3 position
		{
			// World position is the sum of local positions up the parents, and the parents'
			// rotation and scale are ignored. Unity applies both.
			get { return _parent == null ? localPosition : _parent.position + localPosition; }
			set { localPosition = _parent == null ? value : value - _parent.position; }
		}
		/// <summary>
		/// The local and world rotation are the same value here. Unity composes a child's world
		/// rotation with its parents' rotations.
		/// </summary>
		public Quaternion localRotation { get { return rotation; } set { rotation = value; } }
		public Transform parent { get { return _parent; } set { SetParent(value); } }
		public Transform GetChild(int index) { return children[index]; }
		public IEnumerator GetEnumerator() { return new List<Transform>(children).GetEnumerator(); }
		/// <summary>
		/// The offset is added as it is. Unity's Translate moves along the transform's own rotated
		/// axes by default.
		/// </summary>
		public void Translate(Vector3 translation) { localPosition += translation; }

		public void SetParent(Transform p, bool worldPositionStays = true)
		{
			Vector3 world = position;
			if (_parent != null) _parent.children.Remove(this); else EngineHost.Roots.Remove(_gameObject);
			_parent = p;
			if (p != null) p.children.Add(this); else if (!_gameObject.isAsset) EngineHost.Roots.Add(_gameObject);
			if (worldPositionStays) position = world;
		}
	}
}

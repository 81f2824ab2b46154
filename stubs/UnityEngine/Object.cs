// Stand-in for the game engine's object model (Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform): just what the game's scripts call, doing the real work on this machine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Object
	{
		internal bool destroyed;
		private string _name;

		public virtual string name {
			get { return _name; }
			set { _name = value; }
		}

		// A destroyed object compares equal to null, as the engine's objects do.
		public static bool operator ==(Object a, Object b)
		{
			bool an = ReferenceEquals(a, null) || a.destroyed;
			bool bn = ReferenceEquals(b, null) || b.destroyed;
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public override bool Equals(object o) { return o is Object other ? this == other : (o == null && destroyed); }

		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }

		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static void Destroy(Object obj) { if (!ReferenceEquals(obj, null)) Engine.destroyQueue.Add(obj); }

		public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }

		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.keepOnLoad = true;
		}

		public static Object Instantiate(Object original) { return Engine.Instantiate(original); }

		public static T Instantiate<T>(T original) where T : Object { return (T)Engine.Instantiate(original); }

		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in Engine.Live()) {
				if (!go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) found.Add(go);
				foreach (Component c in go.components) if (type.IsInstanceOfType(c) && !c.destroyed) found.Add(c);
			}
			Array array = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++) array.SetValue(found[i], i);
			return (Object[])array;
		}

		public static Object FindObjectOfType(Type type)
		{
			Object[] all = FindObjectsOfType(type);
			return all.Length > 0 ? all[0] : null;
		}

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool keepOnLoad;
		internal bool prefab;
		private bool _active = true;
		public readonly Transform transform;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			transform.attach(this);
			components.Add(transform);
			Engine.Register(this);
		}

		public GameObject gameObject { get { return this; } }

		public bool activeSelf { get { return _active; } }

		public bool activeInHierarchy {
			get { return _active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		internal bool isPrefab { get { return transform.root.gameObject.prefab; } }

		public void SetActive(bool value)
		{
			if (_active == value) return;
			bool was = activeInHierarchy;
			_active = value;
			Engine.ActiveChanged(this, was);
		}

		public void SetActiveRecursively(bool value)
		{
			foreach (Transform child in transform.children.ToArray()) child.gameObject.SetActiveRecursively(value);
			SetActive(value);
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T[] GetComponents<T>() { return components.Where(c => !c.destroyed).OfType<T>().ToArray(); }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			foreach (RequireComponent need in type.GetCustomAttributes<RequireComponent>(true)) {
				if (GetComponent(need.type) == null) AddComponent(need.type);
			}
			Component c = (Component)Activator.CreateInstance(type, true);
			Engine.SerializedDefaults(c);
			c.attach(this);
			components.Add(c);
			Engine.ComponentAdded(c);
			return c;
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }

		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (Component c in components.ToArray()) {
				if (c.destroyed || !(c is MonoBehaviour)) continue;
				received |= Engine.Invoke(c, methodName, value, true);
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver on " + name);
		}

		public static GameObject Find(string name)
		{
			foreach (GameObject go in Engine.Live()) if (go.name == name && go.activeInHierarchy) return go;
			return null;
		}
	}

	public class Component : Object
	{
		private GameObject _gameObject;

		internal void attach(GameObject go) { _gameObject = go; }

		public GameObject gameObject { get { return _gameObject; } }

		public Transform transform { get { return _gameObject.transform; } }

		public override string name {
			get { return _gameObject.name; }
			set { _gameObject.name = value; }
		}

		public T GetComponent<T>() { return _gameObject.GetComponent<T>(); }

		public Component GetComponent(Type type) { return _gameObject.GetComponent(type); }

		public void SendMessage(string methodName, SendMessageOptions options) { _gameObject.SendMessage(methodName, null, options); }

		public void SendMessage(string methodName, object value, SendMessageOptions options) { _gameObject.SendMessage(methodName, value, options); }
	}

	public class Behaviour : Component
	{
		private bool _enabled = true;
		internal bool awoken, enabledCalled, started;

		public bool enabled {
			get { return _enabled; }
			set {
				if (_enabled == value) return;
				_enabled = value;
				Engine.EnabledChanged(this);
			}
		}

		public bool isActiveAndEnabled { get { return _enabled && gameObject.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }

		public void StopAllCoroutines() { Engine.StopCoroutines(this); }

		public void StopCoroutine(Coroutine routine) { routine.finished = true; }
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal Func<bool> waitDone;
		internal bool finished;
	}

	public sealed class Transform : Component, IEnumerable
	{
		private Transform _parent;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Vector3 localEulerAngles;

		/// <summary>
		/// Reparenting leaves localPosition, localScale and localEulerAngles as they were, unlike
		/// Unity, whose parent setter changes them to keep the object's world placement.
		/// </summary>
		public Transform parent {
			get { return _parent; }
			set {
				if (ReferenceEquals(_parent, value)) return;
				bool was = gameObject.activeInHierarchy;
				_parent?.children.Remove(this);
				_parent = value;
				_parent?.children.Add(this);
				Engine.ActiveChanged(gameObject, was);
			}
		}

		public Transform root { get { return _parent == null ? this : _parent.root; } }

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index) { return children[index]; }

		/// <summary>
		/// Iterates a copy of the child list, so children moved or detached inside the loop are
		/// still all visited, while Unity walks the live children by index.
		/// </summary>
		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

		/// <summary>
		/// The angles are only summed and never wrapped, so turning 400 degrees about z reads 400
		/// here, while Unity rotates by quaternion and keeps Euler angles within 0 to 360.
		/// </summary>
		public void Rotate(Vector3 axis, float angle) { localEulerAngles += axis * angle; }
	}

	public sealed class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
}

// Stand-in for the game engine's player loop: object lifecycle, coroutines, frames and scenes,
// plus the small host API (namespace UnityHost) that the example and the tests drive it with.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace UnityEngine
{
	internal static class Engine
	{
		internal static readonly List<GameObject> all = new List<GameObject>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		internal static readonly List<GameObject> built = new List<GameObject>();
		internal static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static int building;
		internal static int pendingLevel = -1;
		internal static AsyncOperation pendingAsync;
		internal static int frameCount;
		private static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

		internal static readonly List<Action> later = new List<Action>();

		/// <summary>Runs the action at the start of the next frame, as a native plug-in's answer arrives.</summary>
		internal static void Later(Action action) { later.Add(action); }

		internal static GameObject[] Live() { return all.Where(g => !g.destroyed && !g.isPrefab).ToArray(); }

		internal static void Register(GameObject go)
		{
			all.Add(go);
			if (building > 0) built.Add(go);
		}

		internal static void ComponentAdded(Component c)
		{
			if (c is Behaviour b && building == 0 && !c.gameObject.isPrefab && c.gameObject.activeInHierarchy) Wake(b);
		}

		private static void Wake(Behaviour b)
		{
			if (!b.awoken) {
				b.awoken = true;
				Invoke(b, "Awake", null, false);
			}
			if (b.enabled && !b.enabledCalled && !b.destroyed && b.gameObject.activeInHierarchy) {
				b.enabledCalled = true;
				Invoke(b, "OnEnable", null, false);
			}
		}

		private static void Sleep(Behaviour b, bool stopCoroutines)
		{
			if (b.enabledCalled) {
				b.enabledCalled = false;
				Invoke(b, "OnDisable", null, false);
			}
			if (stopCoroutines && b is MonoBehaviour m) StopCoroutines(m);
		}

		internal static void ActiveChanged(GameObject go, bool was)
		{
			if (building > 0 || go.isPrefab || go.destroyed) return;
			bool now = go.activeInHierarchy;
			if (was == now) return;
			Propagate(go, now);
		}

		private static void Propagate(GameObject go, bool now)
		{
			foreach (Component c in go.components.ToArray()) {
				if (!(c is Behaviour b) || c.destroyed) continue;
				if (now) Wake(b); else Sleep(b, true);
			}
			foreach (Transform child in go.transform.children.ToArray()) {
				if (child.gameObject.activeSelf) Propagate(child.gameObject, now);
			}
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (building > 0 || b.gameObject.isPrefab || !b.gameObject.activeInHierarchy) return;
			if (b.enabled) Wake(b); else Sleep(b, false);
		}

		private static MethodInfo Find(Type type, string name, int argc)
		{
			if (methods.TryGetValue((type, name, argc), out MethodInfo found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType) {
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length == argc);
			}
			methods[(type, name, argc)] = found;
			return found;
		}

		/// <summary>Calls a method by name, as the engine does for its messages; an exception is logged.</summary>
		internal static bool Invoke(Object target, string name, object arg, bool message)
		{
			MethodInfo m = null;
			if (message && arg != null) m = Find(target.GetType(), name, 1);
			bool withArg = m != null;
			if (m == null) m = Find(target.GetType(), name, 0);
			if (m == null) return false;
			try {
				object result = m.Invoke(target, withArg ? new[] { arg } : null);
				// Here any method called this way that returns an IEnumerator starts as a
				// coroutine, Awake and Update included, whereas Unity runs Start as a coroutine
				// but not Awake or Update.
				if (result is IEnumerator routine && target is MonoBehaviour mb) StartCoroutine(mb, routine);
			}
			catch (TargetInvocationException e) {
				UnityHost.Host.Errors.Add(e.InnerException);
				Debug.LogException(e.InnerException);
			}
			return true;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine co = new Coroutine { owner = owner };
			co.stack.Push(routine);
			Advance(co);
			if (!co.finished) coroutines.Add(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine co in coroutines.Where(c => ReferenceEquals(c.owner, owner))) co.finished = true;
		}

		private static void Advance(Coroutine co)
		{
			while (!co.finished) {
				IEnumerator top = co.stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e) {
					UnityHost.Host.Errors.Add(e);
					Debug.LogException(e);
					co.finished = true;
					return;
				}
				if (!moved) {
					co.stack.Pop();
					if (co.stack.Count == 0) co.finished = true;
					continue;
				}
				object current = top.Current;
				int frame = frameCount;
				switch (current) {
					case WaitForSeconds w:
						float until = Time.time + w.seconds;
						co.waitDone = () => Time.time >= until - 0.0001f;
						return;
					case WWW www:
						// The answer is awaited on the next frame, so a request takes one frame of game time.
						co.waitDone = () => www.finish();
						return;
					case AsyncOperation op:
						co.waitDone = () => op.isDone;
						return;
					case Coroutine other:
						co.waitDone = () => other.finished;
						return;
					case IEnumerator nested:
						co.stack.Push(nested);
						continue;
					default:
						co.waitDone = () => frameCount > frame;
						return;
				}
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (ReferenceEquals(obj, null) || obj.destroyed) return;
			if (obj is GameObject go) {
				foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
				foreach (Component c in go.components.ToArray()) DestroyNow(c);
				go.destroyed = true;
				go.transform.parent?.children.Remove(go.transform);
				all.Remove(go);
			}
			else if (obj is Component c) {
				if (c is Behaviour b) {
					Sleep(b, true);
					if (b.awoken) Invoke(b, "OnDestroy", null, false);
				}
				c.destroyed = true;
				if (!(c is Transform)) c.gameObject.components.Remove(c);
			}
			else obj.destroyed = true;
		}

		internal static Object Instantiate(Object original)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject clone = CloneTree(source, null, map);
			foreach (KeyValuePair<Object, Object> pair in map.ToArray()) {
				if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
			}
			if (!clone.isPrefab && building == 0) ActivateNew(clone);
			return map[original];
		}

		private static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject clone = new GameObject(parent == null ? source.name + "(Clone)" : source.name);
			map[source] = clone;
			map[source.transform] = clone.transform;
			clone.SetActive(source.activeSelf);
			clone.transform.localPosition = source.transform.localPosition;
			clone.transform.localScale = source.transform.localScale;
			clone.transform.localEulerAngles = source.transform.localEulerAngles;
			if (parent != null) clone.transform.parent = parent;
			foreach (Component c in source.components) {
				if (c is Transform || c.destroyed) continue;
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.attach(clone);
				clone.components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in source.transform.children) CloneTree(child.gameObject, clone.transform, map);
			return clone;
		}

		/// <summary>
		/// Serialized fields are never null in the engine: strings start empty, arrays and lists empty.
		/// </summary>
		internal static void SerializedDefaults(Component c)
		{
			for (Type t = c.GetType(); t != typeof(MonoBehaviour) && t != null; t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if ((!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) || f.IsInitOnly || f.GetValue(c) != null) continue;
					// This stub leaves fields of a [Serializable] class type null, whereas Unity
					// gives each such serialized field a new instance.
					if (f.FieldType == typeof(string)) f.SetValue(c, string.Empty);
					else if (f.FieldType.IsArray) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
					else if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(f.FieldType));
				}
			}
		}

		private static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
					if (f.IsInitOnly) continue;
					f.SetValue(to, Remap(f.GetValue(from), map));
				}
			}
			if (from is Behaviour b) ((Behaviour)to).enabled = b.enabled;
		}

		private static object Remap(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
			if (value is Array array) {
				Array copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
				return copy;
			}
			if (value is IList list && value.GetType().IsGenericType) {
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) copy.Add(Remap(item, map));
				return copy;
			}
			// Any other value, such as an instance of a serializable class or a Dictionary, is
			// passed on by reference, so the original and the clone share it. Unity's Instantiate
			// gives the clone its own copy of a serializable class instance and leaves a field of
			// a non-serializable type at its initial value.
			return value;
		}

		private static void ActivateNew(GameObject root)
		{
			if (!root.activeInHierarchy) return;
			Propagate(root, true);
		}

		internal static void LoadScene(int index)
		{
			foreach (GameObject go in all.ToArray()) {
				if (go.transform.parent == null && !go.keepOnLoad) DestroyNow(go);
			}
			coroutines.RemoveAll(c => c.finished || c.owner.destroyed);
			UnityHost.Host.currentScene = index;
			UnityHost.Host.Record("Scene " + scenes[index].name);
			built.Clear();
			building++;
			try { scenes[index].build(); }
			finally { building--; }
			foreach (GameObject go in built.ToArray()) {
				if (go.destroyed || go.isPrefab || !go.activeInHierarchy) continue;
				foreach (Component c in go.components.ToArray()) if (c is Behaviour b && !c.destroyed) Wake(b);
			}
			built.Clear();
		}

		internal static void Frame()
		{
			frameCount++;
			// Time gets the host's fixed frameTime every frame, whereas Unity's frame time follows
			// how long each real frame took.
			Time.advance(UnityHost.Host.frameTime);
			Input.beginFrame();
			Action[] answers = later.ToArray();
			later.Clear();
			foreach (Action a in answers) {
				try { a(); }
				catch (Exception e) {
					UnityHost.Host.Errors.Add(e);
					Debug.LogException(e);
				}
			}
			Behaviour[] behaviours = Live().Where(g => g.activeInHierarchy)
				.SelectMany(g => g.components.OfType<Behaviour>()).ToArray();
			foreach (Behaviour b in behaviours) {
				if (!b.started && b.awoken && !b.destroyed && b.isActiveAndEnabled) {
					b.started = true;
					Invoke(b, "Start", null, false);
				}
			}
			foreach (Behaviour b in behaviours) {
				if (b.started && !b.destroyed && b.isActiveAndEnabled) Invoke(b, "Update", null, false);
			}
			foreach (Coroutine co in coroutines.ToArray()) {
				if (co.finished || co.owner.destroyed) continue;
				if (co.waitDone == null || co.waitDone()) Advance(co);
			}
			coroutines.RemoveAll(c => c.finished || c.owner.destroyed);
			foreach (Behaviour b in behaviours) {
				if (b.started && !b.destroyed && b.isActiveAndEnabled) Invoke(b, "LateUpdate", null, false);
			}
			Input.endFrame();
			foreach (Object o in destroyQueue.ToArray()) DestroyNow(o);
			destroyQueue.Clear();
			if (pendingAsync != null) pendingAsync.tick(UnityHost.Host.frameTime);
			if (pendingLevel >= 0) {
				int level = pendingLevel;
				pendingLevel = -1;
				LoadScene(level);
			}
		}
	}
}

namespace UnityHost
{
	/// <summary>
	/// The host's side of the engine stand-in: scenes, frames, keys, clicks and the app's pause, and
	/// a record of what the stand-ins were asked to do.
	/// </summary>
	public static class Host
	{
		public static float frameTime = 0.02f;
		public static readonly List<string> Events = new List<string>();
		public static readonly List<Exception> Errors = new List<Exception>();
		internal static int currentScene = -1;

		public static string CurrentScene { get { return currentScene >= 0 ? Engine.scenes[currentScene].name : null; } }

		public static void RegisterScene(string name, Action build) { Engine.scenes.Add((name, build)); }

		public static int SceneIndex(string name) { return Engine.scenes.FindIndex(s => s.name == name); }

		/// <summary>Notes what a stand-in was asked to do, and prints it.</summary>
		public static void Record(string what)
		{
			Events.Add(what);
			Console.WriteLine("[stand-in] " + what);
		}

		/// <summary>Forgets every object, scene and record: a fresh start for a test.</summary>
		public static void Reset()
		{
			foreach (GameObject go in Engine.all.ToArray()) Engine.DestroyNow(go);
			Engine.all.Clear();
			Engine.coroutines.Clear();
			Engine.destroyQueue.Clear();
			Engine.scenes.Clear();
			Engine.pendingLevel = -1;
			Engine.pendingAsync = null;
			Engine.later.Clear();
			Events.Clear();
			Errors.Clear();
			currentScene = -1;
			PlayerPrefs.reload();
			Application.openedUrls.Clear();
			Application.quitRequested = false;
			UnityEngine.Advertisements.Advertisement.reset();
			AndroidPlugin.Core.reset();
		}

		public static void Load(string scene) { Engine.LoadScene(SceneIndex(scene)); }

		public static void Step() { Engine.Frame(); }

		public static void Run(float seconds)
		{
			int frames = (int)Math.Round(seconds / frameTime);
			for (int i = 0; i < frames; i++) Engine.Frame();
		}

		/// <summary>Runs frames until the condition holds; false if it still does not after the given time.</summary>
		public static bool RunUntil(Func<bool> condition, float maxSeconds)
		{
			for (float t = 0; t < maxSeconds; t += frameTime) {
				if (condition()) return true;
				Engine.Frame();
			}
			return condition();
		}

		public static void Press(KeyCode key) { Input.press(key); }

		/// <summary>Sends OnClick to the active object of that name, as a touch on its collider does.</summary>
		public static bool Click(string name)
		{
			GameObject go = GameObject.Find(name);
			if (go == null) return false;
			BoxCollider box = go.GetComponent<BoxCollider>();
			if (box != null && !box.enabled) return false;
			go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
			return true;
		}

		public static void Pause(bool paused)
		{
			foreach (GameObject go in Engine.Live()) {
				if (go.activeInHierarchy) go.SendMessage("OnApplicationPause", paused, SendMessageOptions.DontRequireReceiver);
			}
		}

		/// <summary>An object of that name, active or not, outside prefabs.</summary>
		public static GameObject Find(string name) { return Engine.Live().FirstOrDefault(g => g.name == name); }

		public static GameObject[] Objects() { return Engine.Live(); }

		/// <summary>A prefab: an object outside the scene that only serves to be cloned.</summary>
		public static GameObject Prefab(string name)
		{
			GameObject go = new GameObject(name);
			go.prefab = true;
			go.keepOnLoad = true;
			Engine.built.Remove(go);
			return go;
		}
	}
}

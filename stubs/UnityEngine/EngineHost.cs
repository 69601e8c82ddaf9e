// Stand-in for the Unity engine's player loop: scenes, frames, lifecycle messages, Invoke,
// coroutines, destruction, 2D physics and visibility. The host example drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineHost
	{
		internal class PendingInvoke { public MonoBehaviour target; public string method; public float time, repeat; }
		internal class PendingDestroy { public Object obj; public float time; }

		public static float FrameTime = 1f / 30f;
		public static string SceneName;
		public static readonly List<GameObject> Roots = new List<GameObject>();
		public static readonly List<string> Errors = new List<string>();
		public static event Action OnFrame;
		internal static bool building;
		internal static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<PendingDestroy> destroys = new List<PendingDestroy>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
		internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
		static string pendingScene;

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }
		public static void RegisterResource(string path, Object obj) { resources[path] = obj; }
		public static void PressKey(KeyCode key) { Input.pending.Add(key); }

		public static GameObject CreateAsset(string name)
		{
			var go = new GameObject(name);
			go.isAsset = true;
			Roots.Remove(go);
			return go;
		}

		internal static void Created(GameObject go) { Roots.Add(go); }

		internal static void QueueLoad(string name) { pendingScene = name; }

		public static void LoadScene(string name)
		{
			pendingScene = null;
			foreach (var go in Roots.ToList()) DestroyNow(go);
			Roots.Clear();
			invokes.Clear(); coroutines.Clear(); destroys.Clear(); touching.Clear();
			Action build;
			if (!scenes.TryGetValue(name, out build))
			{
				Console.WriteLine("Scene '" + name + "' couldn't be loaded: it is not in this build.");
				return;
			}
			SceneName = name;
			Console.WriteLine("[scene] " + name);
			building = true;
			try { build(); } finally { building = false; }
			foreach (var go in SceneObjects())
				if (go.activeInHierarchy) foreach (var mb in go.Behaviours()) Activate(mb);
		}

		public static void Run(float realSeconds)
		{
			int frames = (int)Math.Round(realSeconds / FrameTime);
			for (int i = 0; i < frames; i++) Step();
		}

		// One frame; the player's input of that frame is delivered after Start, before Update.
		public static void Step(Action input = null)
		{
			Time.unscaledDeltaTime = FrameTime;
			Time.deltaTime = FrameTime * Time.timeScale;
			Time.time += Time.deltaTime;
			Input.down.Clear(); Input.down.UnionWith(Input.pending); Input.pending.Clear();

			Physics();
			var live = Live();
			if (input != null) { SafeCall(input); live = Live(); }
			foreach (var mb in live) if (mb._enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) Message(mb, "Update");
			RunInvokes();
			RunCoroutines();
			if (OnFrame != null) SafeCall(OnFrame);
			Visibility(live);
			foreach (var d in destroys.Where(d => d.time <= Time.time).ToList()) { destroys.Remove(d); DestroyNow(d.obj); }
			if (pendingScene != null) LoadScene(pendingScene);
		}

		// The behaviours of active objects, each started before its first Update.
		static List<MonoBehaviour> Live()
		{
			var live = new List<MonoBehaviour>();
			foreach (var go in SceneObjects()) if (go.activeInHierarchy) live.AddRange(go.Behaviours());
			foreach (var mb in live) if (!mb.started && mb._enabled && !mb.destroyed) { mb.started = true; Message(mb, "Start"); }
			return live;
		}

		// Scene objects in tree order: roots in creation order, each followed by its children.
		public static IEnumerable<GameObject> SceneObjects()
		{
			foreach (var root in Roots.ToList()) foreach (var go in Tree(root)) yield return go;
		}
		internal static IEnumerable<GameObject> Tree(GameObject go)
		{
			yield return go;
			foreach (var child in go.transform.children.ToList()) foreach (var g in Tree(child._gameObject)) yield return g;
		}

		// Awake once, then OnEnable each time the behaviour becomes enabled and active.
		internal static void Activate(MonoBehaviour mb)
		{
			if (mb.destroyed) return;
			if (!mb.awoken) { mb.awoken = true; Message(mb, "Awake"); }
			if (mb._enabled && !mb.live && !mb.destroyed && mb.gameObject.activeInHierarchy) { mb.live = true; Message(mb, "OnEnable"); }
		}
		internal static void Deactivate(MonoBehaviour mb)
		{
			if (mb.live) { mb.live = false; Message(mb, "OnDisable"); }
		}

		internal static MethodInfo FindMethod(Type type, string name, int args)
		{
			var key = (type, name, args);
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			for (var t = type; t != null && found == null; t = t.BaseType)
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args);
			methods[key] = found;
			return found;
		}

		internal static void Message(MonoBehaviour mb, string name, object arg = null)
		{
			var m = FindMethod(mb.GetType(), name, arg == null ? 0 : 1);
			if (m == null) return;
			SafeCall(() =>
			{
				var result = m.Invoke(mb, arg == null ? null : new[] { arg });
				if (result is IEnumerator routine) StartCoroutine(mb, routine);
			});
		}

		public static void SafeCall(Action a)
		{
			try { a(); }
			catch (Exception e)
			{
				while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
				Errors.Add(e.ToString());
				Console.WriteLine(e);
			}
		}

		internal static void AddInvoke(MonoBehaviour mb, string method, float time, float repeat)
		{
			invokes.Add(new PendingInvoke { target = mb, method = method, time = Time.time + time, repeat = repeat });
		}

		static void RunInvokes()
		{
			foreach (var inv in invokes.OrderBy(i => i.time).ToList())
			{
				if (!invokes.Contains(inv) || inv.time > Time.time) continue;
				if (inv.target.destroyed) { invokes.Remove(inv); continue; }
				if (inv.repeat > 0) inv.time += inv.repeat; else invokes.Remove(inv);
				Message(inv.target, inv.method);
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
		{
			var co = new Coroutine { owner = mb, routine = routine };
			if (Resume(co)) coroutines.Add(co);
			return co;
		}

		static bool Resume(Coroutine co)
		{
			bool more = false;
			SafeCall(() => more = co.routine.MoveNext());
			if (!more) return false;
			// Only WaitForSeconds delays a coroutine here. Any other yielded value, including a
			// Coroutine or WaitForEndOfFrame, resumes it on the next frame, whereas Unity waits
			// for that coroutine to finish or for the frame's end.
			var wait = co.routine.Current as WaitForSeconds;
			co.waitUntil = wait != null ? Time.time + wait.seconds : Time.time;
			return true;
		}

		static void RunCoroutines()
		{
			foreach (var co in coroutines.ToList())
			{
				if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { coroutines.Remove(co); continue; }
				if (co.waitUntil > Time.time) continue;
				if (!Resume(co)) coroutines.Remove(co);
			}
		}

		internal static void QueueDestroy(Object obj, float t) { destroys.Add(new PendingDestroy { obj = obj, time = Time.time + t }); }

		static void DestroyNow(Object obj)
		{
			if (obj == null) return;
			var go = obj as GameObject;
			if (go == null)
			{
				var c = (Component)obj;
				if (c is MonoBehaviour mb) Deactivate(mb);
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				return;
			}
			var tree = Tree(go).ToList();
			foreach (var g in tree) foreach (var mb in g.Behaviours()) Deactivate(mb);
			if (go.transform._parent != null) go.transform._parent.children.Remove(go.transform); else Roots.Remove(go);
			foreach (var g in tree) { g.destroyed = true; foreach (var c in g.components) c.destroyed = true; }
		}

		/// <summary>
		/// Any two enabled box colliders that start to overlap each get OnTriggerEnter2D once,
		/// checked once a frame rather than on a fixed step. Unity needs a Rigidbody2D and a
		/// trigger collider, and it also sends OnTriggerStay2D and OnTriggerExit2D, which this stub
		/// never sends.
		/// </summary>
		static void Physics()
		{
			var colliders = new List<BoxCollider2D>();
			foreach (var go in SceneObjects())
			{
				if (!go.activeInHierarchy) continue;
				foreach (var c in go.components)
				{
					if (c is Rigidbody2D rb) rb.Step(Time.deltaTime);
					if (c is BoxCollider2D box && box._enabled) colliders.Add(box);
				}
			}
			touching.RemoveWhere(p => p.Item1.destroyed || p.Item2.destroyed || !colliders.Contains(p.Item1) || !colliders.Contains(p.Item2));
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++)
				{
					BoxCollider2D a = colliders[i], b = colliders[j];
					bool overlap = a.bounds.Intersects(b.bounds);
					if (!overlap) { touching.Remove((a, b)); continue; }
					if (!touching.Add((a, b))) continue;
					foreach (var mb in a.gameObject.Behaviours()) if (mb._enabled && !a.destroyed) Message(mb, "OnTriggerEnter2D", b);
					foreach (var mb in b.gameObject.Behaviours()) if (mb._enabled && !b.destroyed) Message(mb, "OnTriggerEnter2D", a);
				}
		}

		/// <summary>
		/// A behaviour gets OnBecameVisible at most once, when its transform's position first lies
		/// in the main camera's view, and no renderer is needed. Unity calls it on an object with a
		/// renderer each time it comes into view of any camera, and it pairs it with
		/// OnBecameInvisible.
		/// </summary>
		static void Visibility(List<MonoBehaviour> live)
		{
			var cam = Camera.main;
			if (cam == null) return;
			foreach (var mb in live)
			{
				if (mb.seen || mb.destroyed || FindMethod(mb.GetType(), "OnBecameVisible", 0) == null) continue;
				if (!cam.InView(mb.transform.position)) continue;
				mb.seen = true;
				Message(mb, "OnBecameVisible");
			}
		}
	}

	// Instantiate: copies a whole hierarchy; public fields are copied, references into the copied
	// hierarchy are pointed at the copy, any other reference is shared.
	static class Cloner
	{
		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			var srcGo = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			var copy = CopyTree(srcGo, null, map);
			copy.name = srcGo.name + "(Clone)";
			foreach (var pair in map) if (pair.Key is Component c) CopyFields(c, (Component)pair.Value, map);
			copy.transform.localPosition = position ?? srcGo.transform.position;
			if (rotation.HasValue) copy.transform.rotation = rotation.Value;
			if (copy.InScene)
				foreach (var go in EngineHost.Tree(copy))
					if (go.activeInHierarchy) foreach (var mb in go.Behaviours()) EngineHost.Activate(mb);
			return map[original];
		}

		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			var go = new GameObject(src.name);
			go.tag = src.tag;
			go._activeSelf = src._activeSelf;
			map[src] = go;
			map[src.transform] = go.transform;
			if (parent != null) go.transform.SetParent(parent, false);
			go.transform.localPosition = src.transform.localPosition;
			go.transform.rotation = src.transform.rotation;
			go.transform.localScale = src.transform.localScale;
			foreach (var c in src.components)
			{
				if (c is Transform) continue;
				var nc = (Component)Activator.CreateInstance(c.GetType(), true);
				nc._gameObject = go;
				if (c is Behaviour b) ((Behaviour)nc)._enabled = b._enabled;
				go.components.Add(nc);
				map[c] = nc;
			}
			foreach (var child in src.transform.children) CopyTree(child._gameObject, go.transform, map);
			return go;
		}

		static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
		{
			foreach (var f in src.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
			{
				// Only public fields are copied here. Unity also copies private fields marked
				// SerializeField, and it deep-copies plain serializable class values, which this
				// stub leaves shared.
				if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly) continue;
				f.SetValue(dst, Remap(f.GetValue(src), map));
			}
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o) { Object mapped; return map.TryGetValue(o, out mapped) ? mapped : o; }
			if (value is Array arr)
			{
				var copy = Array.CreateInstance(arr.GetType().GetElementType(), arr.Length);
				for (int i = 0; i < arr.Length; i++) copy.SetValue(Remap(arr.GetValue(i), map), i);
				return copy;
			}
			if (value is IList list && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
			{
				var copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (var item in list) copy.Add(Remap(item, map));
				return copy;
			}
			return value;
		}
	}
}

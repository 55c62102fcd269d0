// Stand-in for the Unity engine (UnityEngine): the player loop. The host (example/ or a test) builds
// levels and prefabs, sets input and runs frames; everything here plays the engine's part only.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	/// <summary>
	/// Plays the engine's player loop for the stubbed classes. It keeps the scene's objects, the
	/// prefabs and the trigger pairs overlapping in the last frame. Each Frame loads a pending
	/// level, sends trigger and mouse messages, then runs Start, Update, due coroutines and
	/// invokes, and finally the destroys marked during the frame. Awake is held back while Build
	/// runs, and messages are found and called by reflection.
	/// </summary>
	public static class Host {
		public class Invocation { public string method; public float at, repeat; }

		internal static readonly List<GameObject> Objects = new List<GameObject>();
		static readonly List<Object> toDestroy = new List<Object>();
		static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>(StringComparer.OrdinalIgnoreCase);
		static readonly HashSet<(Collider, Collider)> overlaps = new HashSet<(Collider, Collider)>();
		static int building;
		static string pendingLevel;
		static GameObject pressed;

		/// <summary>Builds the named level (objects and components); false when unknown.</summary>
		public static Func<string, bool> LevelBuilder;
		/// <summary>Every log line and level load, in order.</summary>
		public static readonly List<string> Log = new List<string>();
		public static bool Echo = true;
		public static string LoadedLevel;

		internal static bool Building { get { return building > 0; } }
		/// <summary>Every object of the scene, inactive ones included.</summary>
		public static IEnumerable<GameObject> All () { return Objects.Where(g => !g.destroyed); }

		/// <summary>Forgets every object, preference, input, prefab and timer (a fresh start).</summary>
		public static void Reset (int seed = 1) {
			// forgotten objects count as destroyed, so references kept in statics compare equal to null
			foreach (GameObject go in Objects) {
				go.destroyed = true;
				foreach (Component c in go.components) c.destroyed = true;
			}
			Objects.Clear(); toDestroy.Clear(); prefabs.Clear(); overlaps.Clear(); Log.Clear();
			building = 0; pendingLevel = null; pressed = null; LoadedLevel = null;
			PlayerPrefs.DeleteAll();
			Time.Reset();
			Input.Clear();
			Random.InitState(seed);
			Application.platform = RuntimePlatform.Android;
			AndroidJavaObject.Reset();
			Application.openedURLs.Clear();
		}

		internal static void Trace (string line) {
			Log.Add(line);
			if (Echo) Console.WriteLine(line);
		}

		/// <summary>Runs build with Awake held back until it is done, as for a level or a prefab copy.</summary>
		public static void Build (Action build) {
			building++;
			try { build(); } finally { building--; }
			if (building == 0) {
				foreach (GameObject go in Objects.ToArray()) {
					if (go.activeInHierarchy) Wake(go);
				}
			}
		}

		/// <summary>Registers a prefab: Resources.Load(name) gives it, Instantiate runs build on a new object.</summary>
		public static void Prefab (string name, Action<GameObject> build) {
			prefabs[name] = new GameObject(name, false) { build = build };
		}
		internal static GameObject Resource (string name) {
			GameObject p;
			return prefabs.TryGetValue(name, out p) ? p : null;
		}

		internal static Object Instantiate (Object original, Vector3? position, Quaternion? rotation) {
			GameObject src = original as GameObject;
			// Unity's Instantiate can clone any object or component, but this stub only copies
			// prefabs registered through Prefab and throws for anything else.
			if (src == null || src.build == null) throw new ArgumentException("only prefabs from Resources.Load can be instantiated here");
			GameObject copy = null;
			Build(() => {
				copy = new GameObject(src.name + "(Clone)");
				src.build(copy);
				if (position.HasValue) copy.transform.position = position.Value;
				if (rotation.HasValue) copy.transform.rotation = rotation.Value;
			});
			return copy;
		}

		public static void LoadLevel (string name) { pendingLevel = name; }

		/// <summary>Runs the game for the given seconds of game time.</summary>
		public static void Run (float seconds) {
			int frames = Math.Max(1, (int)Math.Round(seconds / Time.deltaTime));
			for (int i = 0; i < frames; i++) Frame();
		}

		/// <summary>One frame: level load, physics, mouse, Start, Update, coroutines, invokes, destroys.</summary>
		public static void Frame () {
			if (pendingLevel != null) {
				string level = pendingLevel;
				pendingLevel = null;
				foreach (GameObject go in Objects.ToArray()) {
					if (!go.keep) DestroyNow(go);
				}
				Objects.RemoveAll(g => g.destroyed);
				overlaps.Clear();
				LoadedLevel = level;
				Time.timeSinceLevelLoad = 0f;
				Trace("[level] " + level);
				Build(() => {
					if (LevelBuilder == null || !LevelBuilder(level)) Debug.LogError("Level '" + level + "' is not known");
				});
			}

			Triggers();
			Mouse();
			foreach (MonoBehaviour mb in Behaviours()) {
				if (!mb.started && mb.awoken && mb.enabled && !Doomed(mb)) {
					mb.started = true;
					object r = Message(mb, "Start", null);
					if (r is IEnumerator) mb.StartCoroutine((IEnumerator)r);
				}
			}
			foreach (MonoBehaviour mb in Behaviours()) {
				if (mb.started && mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) Message(mb, "Update", null);
			}
			foreach (MonoBehaviour mb in Behaviours()) {
				foreach (Coroutine co in mb.coroutines.ToArray()) {
					if (mb.destroyed || !mb.gameObject.activeInHierarchy) break;
					if (!co.done && Ready(co)) Step(mb, co);
				}
				mb.coroutines.RemoveAll(c => c.done);
			}
			foreach (MonoBehaviour mb in Behaviours()) {
				foreach (Invocation inv in mb.invokes.ToArray()) {
					if (mb.destroyed || !mb.invokes.Contains(inv) || Time.time + 1e-4f < inv.at) continue;
					if (inv.repeat >= 0f) inv.at += Math.Max(inv.repeat, Time.deltaTime); else mb.invokes.Remove(inv);
					Message(mb, inv.method, null);
				}
			}
			foreach (Object o in toDestroy.ToArray()) DestroyNow(o);
			toDestroy.Clear();
			Objects.RemoveAll(g => g.destroyed);
			Input.Clear();
			Time.Advance();
		}

		// marked for destruction before it started (e.g. in Awake): it gets no Start and so no Update
		static bool Doomed (MonoBehaviour mb) {
			for (Transform t = mb.transform; t != null; t = t.parent) {
				if (toDestroy.Contains(t.gameObject)) return true;
			}
			return toDestroy.Contains(mb);
		}

		static List<MonoBehaviour> Behaviours () {
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in Objects.ToArray()) {
				if (go.destroyed || !go.activeInHierarchy) continue;
				foreach (Component c in go.components.ToArray()) {
					if (c is MonoBehaviour && !c.destroyed) list.Add((MonoBehaviour)c);
				}
			}
			return list;
		}

		// ---- lifetime ----
		internal static void Wake (GameObject go) {
			foreach (Component c in go.components.ToArray()) {
				if (!c.awoken && !c.destroyed) Awake(c);
			}
			foreach (Transform t in go.transform.children.ToArray()) {
				if (t.gameObject.activeSelf) Wake(t.gameObject);
			}
		}
		internal static void Awake (Component c) {
			c.awoken = true;
			if (c is MonoBehaviour) Message((MonoBehaviour)c, "Awake", null);
		}
		internal static void Deactivated (GameObject go) {
			foreach (Component c in go.components) {
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null) { mb.StopAllCoroutines(); mb.CancelInvoke(); }
			}
			foreach (Transform t in go.transform.children) Deactivated(t.gameObject);
		}
		internal static void MarkDestroy (Object o) {
			if (o != null && !toDestroy.Contains(o)) toDestroy.Add(o);
		}
		static void DestroyNow (Object o) {
			if (ReferenceEquals(o, null) || o.destroyed) return;
			Component comp = o as Component;
			if (comp != null) {
				Finish(comp);
				comp.gameObject.components.Remove(comp);
				return;
			}
			GameObject go = (GameObject)o;
			foreach (Transform t in go.transform.children.ToArray()) DestroyNow(t.gameObject);
			foreach (Component c in go.components.ToArray()) Finish(c);
			go.destroyed = true;
			if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
		}
		static void Finish (Component c) {
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null) {
				mb.StopAllCoroutines();
				mb.CancelInvoke();
				if (mb.awoken) Message(mb, "OnDestroy", null);
			}
			c.destroyed = true;
		}

		// ---- coroutines ----
		static bool Ready (Coroutine co) {
			object w = co.waiting;
			if (w is WaitForSeconds) return Time.time + 1e-4f >= co.resumeAt;
			if (w is Coroutine) return ((Coroutine)w).done;
			if (w is WWW) { ((WWW)w).Wait(); return true; }
			return true;
		}
		internal static void Step (MonoBehaviour mb, Coroutine co) {
			while (!co.done) {
				IEnumerator top = co.stack.Peek();
				if (!top.MoveNext()) {
					co.stack.Pop();
					if (co.stack.Count == 0) { co.done = true; return; }
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator) { co.stack.Push((IEnumerator)y); continue; }
				co.waiting = y;
				if (y is WaitForSeconds) co.resumeAt = Time.time + ((WaitForSeconds)y).seconds;
				return;
			}
		}

		// ---- messages ----
		public static MethodInfo FindMethod (Type type, string name, bool withArg) {
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType) {
				MethodInfo[] found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(m => m.Name == name && m.GetParameters().Length <= 1).ToArray();
				if (found.Length > 0) return found.OrderBy(m => m.GetParameters().Length == (withArg ? 1 : 0) ? 0 : 1).First();
			}
			return null;
		}
		internal static object Call (MonoBehaviour mb, MethodInfo m, object value) {
			ParameterInfo[] ps = m.GetParameters();
			object[] args = ps.Length == 0 ? null : new object[] { Arg(value, ps[0].ParameterType) };
			try {
				return m.Invoke(mb, args);
			} catch (TargetInvocationException e) {
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				return null;
			}
		}
		static object Arg (object value, Type type) {
			if (value == null) return type.IsValueType ? Activator.CreateInstance(type) : null;
			if (type.IsInstanceOfType(value)) return value;
			return Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
		}
		static object Message (MonoBehaviour mb, string name, object value) {
			MethodInfo m = FindMethod(mb.GetType(), name, value != null);
			return m == null ? null : Call(mb, m, value);
		}
		/// <summary>Calls the method on every behaviour of the object; an IEnumerator result runs as a coroutine.</summary>
		internal static bool Send (GameObject go, string name, object value, bool any) {
			bool found = false;
			foreach (Component c in go.components.ToArray()) {
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.destroyed) continue;
				MethodInfo m = FindMethod(mb.GetType(), name, value != null);
				if (m == null) continue;
				found = true;
				object r = Call(mb, m, value);
				if (r is IEnumerator) mb.StartCoroutine((IEnumerator)r);
			}
			return found;
		}
		/// <summary>The app comes back from the background (or goes there).</summary>
		public static void ApplicationPause (bool paused) {
			foreach (GameObject go in Objects.ToArray()) {
				if (go.activeInHierarchy) Send(go, "OnApplicationPause", paused, false);
			}
		}

		// ---- physics ----
		internal static Bounds BoundsOf (Transform t, Vector3 size) {
			Vector3 s = t.localScale;
			return new Bounds(t.position, new Vector3(size.x * Math.Abs(s.x), size.y * Math.Abs(s.y), size.z * Math.Abs(s.z)));
		}
		static List<Collider> Colliders () {
			return Objects.Where(g => !g.destroyed && g.activeInHierarchy).Select(g => g.GetComponent<Collider>())
				.Where(c => c != null && c.enabled).ToList();
		}
		internal static Collider Raycast (Vector3 point) {
			return Colliders().Where(c => c.bounds.ContainsXY(point)).OrderBy(c => c.transform.position.z).FirstOrDefault();
		}
		static void Triggers () {
			List<Collider> cs = Colliders();
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < cs.Count; i++) {
				for (int j = i + 1; j < cs.Count; j++) {
					// Unity raises trigger events only when a Rigidbody and a trigger collider are
					// involved. Here any two enabled colliders that overlap in x and y get
					// OnTriggerEnter, sent to both of them. No OnTriggerStay or OnTriggerExit is
					// ever sent.
					if (cs[i].bounds.size == Vector3.zero || cs[j].bounds.size == Vector3.zero) continue;
					if (!cs[i].bounds.Intersects(cs[j].bounds)) continue;
					var pair = (cs[i], cs[j]);
					now.Add(pair);
					if (overlaps.Contains(pair)) continue;
					Send(cs[i].gameObject, "OnTriggerEnter", cs[j], false);
					Send(cs[j].gameObject, "OnTriggerEnter", cs[i], false);
				}
			}
			overlaps.Clear();
			overlaps.UnionWith(now);
		}
		static void Mouse () {
			if (Input.GetMouseButtonDown(0)) {
				Camera cam = Camera.main;
				Collider hit = cam == null ? null : Raycast(cam.ScreenToWorldPoint(Input.mousePosition));
				pressed = hit != null ? hit.gameObject : null;
				if (pressed != null) Send(pressed, "OnMouseDown", null, false);
			} else if (Input.GetMouseButton(0) && pressed != null && !pressed.destroyed) {
				Send(pressed, "OnMouseDrag", null, false);
			} else if (!Input.GetMouseButton(0)) {
				// When the button is released, the pressed object is dropped without an OnMouseUp,
				// which Unity would send.
				pressed = null;
			}
		}
	}
}

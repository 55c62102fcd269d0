// Stand-in for the Unity engine (UnityEngine): objects, components, transforms and the built-in
// components the game's scripts use. Their lifetime is run by Host (Host.cs).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	/// <summary>
	/// Imitates the engine's objects, components and built-in components. A destroyed object
	/// compares equal to null, and Host creates, wakes and destroys them.
	/// </summary>
	public class Object {
		string objName;
		internal bool destroyed;
		public virtual string name { get { return objName; } set { objName = value; } }

		static bool Alive (Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
		public static bool operator == (Object a, Object b) {
			if (!Alive(a) || !Alive(b)) return !Alive(a) && !Alive(b);
			return ReferenceEquals(a, b);
		}
		public static bool operator != (Object a, Object b) { return !(a == b); }
		public static implicit operator bool (Object o) { return Alive(o); }
		public override bool Equals (object o) { return o is Object && this == (Object)o; }
		public override int GetHashCode () { return base.GetHashCode(); }
		public override string ToString () { return name + " (" + GetType().Name + ")"; }

		public static void Destroy (Object obj) { Host.MarkDestroy(obj); }
		/// <summary>
		/// The delay t is ignored, so the object is destroyed at the end of the current frame
		/// instead of after t seconds as in Unity.
		/// </summary>
		public static void Destroy (Object obj, float t) { Host.MarkDestroy(obj); }
		public static void DontDestroyOnLoad (Object obj) {
			GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
			if (go != null) go.keep = true;
		}
		public static Object FindObjectOfType (Type type) {
			foreach (GameObject go in Host.Objects.ToArray()) {
				if (!go.activeInHierarchy) continue;
				Component c = go.GetComponent(type);
				if (c != null) return c;
			}
			return null;
		}
		public static Object Instantiate (Object original) { return Host.Instantiate(original, null, null); }
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) { return Host.Instantiate(original, position, rotation); }
	}

	public class Component : Object {
		internal GameObject go;
		internal bool awoken, started;
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public override string name { get { return go.name; } set { go.name = value; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }
		public Renderer renderer { get { return go.renderer; } }
		public Collider collider { get { return go.collider; } }
		public AudioSource audio { get { return go.audio; } }
		public T GetComponent<T> () where T : Component { return go.GetComponent<T>(); }
		public Component GetComponent (Type type) { return go.GetComponent(type); }
		public void SendMessage (string methodName, object value = null) { go.SendMessage(methodName, value); }
	}

	public class Behaviour : Component {
		/// <summary>
		/// Setting enabled, here or through SetActive, never sends OnEnable or OnDisable, which
		/// Unity would call.
		/// </summary>
		public bool enabled = true;
	}

	public class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true, keep;
		internal Action<GameObject> build;	// Resources に登録されたプレハブの作り方
		public string tag = "Untagged";
		public Transform transform { get; private set; }

		public GameObject () : this("New Game Object") { }
		public GameObject (string name) {
			this.name = name;
			transform = new Transform();
			transform.go = this;
			components.Add(transform);
			Host.Objects.Add(this);
		}
		internal GameObject (string name, bool inScene) : this(name) { if (!inScene) Host.Objects.Remove(this); }

		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public void SetActive (bool value) {
			if (active == value) return;
			bool was = activeInHierarchy;
			active = value;
			if (was && !activeInHierarchy) Host.Deactivated(this);
			if (!was && activeInHierarchy) Host.Wake(this);
		}

		/// <summary>
		/// When the object has no Renderer or Collider, these getters add one instead of giving
		/// none.
		/// </summary>
		public Renderer renderer { get { return GetComponent<Renderer>() ?? AddComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>() ?? AddComponent<Collider>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }

		public T AddComponent<T> () where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent (Type type) {
			Component c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			components.Add(c);
			if (!Host.Building && activeInHierarchy) Host.Awake(c);
			return c;
		}
		public T GetComponent<T> () where T : Component { return (T)GetComponent(typeof(T)); }
		public Component GetComponent (Type type) {
			foreach (Component c in components) {
				if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			}
			return null;
		}
		public Component[] GetComponents () { return components.Where(c => !c.destroyed).ToArray(); }

		public void SendMessage (string methodName, object value = null) {
			if (!Host.Send(this, methodName, value, true)) {
				Debug.LogError("SendMessage " + methodName + " has no receiver! (" + name + ")");
			}
		}

		public static GameObject Find (string name) {
			if (name.Contains("/")) {
				string[] path = name.Split('/');
				GameObject root = Find(path[0]);
				Transform t = root != null ? root.transform : null;
				for (int i = 1; i < path.Length && t != null; i++) t = t.Find(path[i]);
				return t != null && t.gameObject.activeInHierarchy ? t.gameObject : null;
			}
			return Host.Objects.FirstOrDefault(g => !g.destroyed && g.name == name && g.activeInHierarchy);
		}
		public static GameObject FindGameObjectWithTag (string tag) {
			return Host.Objects.FirstOrDefault(g => !g.destroyed && g.tag == tag && g.activeInHierarchy);
		}
		public static GameObject[] FindGameObjectsWithTag (string tag) {
			return Host.Objects.Where(g => !g.destroyed && g.tag == tag && g.activeInHierarchy).ToArray();
		}
	}

	public class Transform : Component {
		Transform parentT;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Quaternion localRotation = Quaternion.identity;

		public Transform parent {
			get { return parentT; }
			set {
				Vector3 world = position;
				if (parentT != null) parentT.children.Remove(this);
				parentT = value;
				if (parentT != null) parentT.children.Add(this);
				position = world;
			}
		}
		public int childCount { get { return children.Count; } }
		public Transform GetChild (int i) { return children[i]; }
		public Transform Find (string name) {
			foreach (Transform c in children) {
				if (!c.go.destroyed && c.go.name == name) return c;
			}
			return null;
		}
		public Transform FindChild (string name) { return Find(name); }

		// ワールド座標 = 親の座標 + ローカル座標
		public Vector3 position {
			// Parent rotation and scale are ignored, unlike Unity, which applies both to the local
			// position.
			get { return parentT == null ? localPosition : parentT.position + localPosition; }
			set { localPosition = parentT == null ? value : value - parentT.position; }
		}
		public Quaternion rotation {
			get { return parentT == null ? localRotation : parentT.rotation * localRotation; }
			set { localRotation = parentT == null ? value : Inverse(parentT.rotation) * value; }
		}
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public void Rotate (float x, float y, float z) { localRotation = localRotation * Quaternion.Euler(x, y, z); }
		static Quaternion Inverse (Quaternion q) { return new Quaternion(-q.x, -q.y, -q.z, q.w); }
	}

	// 境界: 位置 + Host が決める大きさ × スケール
	public class Renderer : Component {
		public bool enabled = true;
		public Vector3 size;
		public Bounds bounds { get { return Host.BoundsOf(transform, size); } }
	}

	public class Collider : Component {
		public bool enabled = true;
		public Vector3 size;
		public Bounds bounds { get { return Host.BoundsOf(transform, size); } }
	}

	public class LineRenderer : Renderer { }

	public class AudioClip : Object {
		public float length;
		public AudioClip (string name, float length) { this.name = name; this.length = length; }
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		float endTime = -1f;
		public bool isPlaying { get { return clip != null && (loop ? endTime >= 0 : Time.time < endTime); } }
		public void Play () {
			if (clip == null) return;
			endTime = Time.time + clip.length;
			Host.Trace("audio: play " + clip.name);
		}
		public void Stop () { endTime = -1f; }
		public void Pause () { endTime = -1f; }
	}

	public enum WrapMode { Once, Loop }

	// レガシーアニメーション: 再生中のクリップ名だけを持つ
	public class Animation : Behaviour {
		public WrapMode wrapMode;
		public string playing;
		/// <summary>
		/// This stub always returns true and only records the name, while Unity returns false when
		/// no clip of that name can be played.
		/// </summary>
		public bool Play (string animation) { playing = animation; return true; }
		public void Stop () { playing = null; }
	}

	public class Camera : Behaviour {
		public static Camera main {
			get {
				GameObject go = GameObject.FindGameObjectWithTag("MainCamera");
				return go != null ? go.GetComponent<Camera>() : null;
			}
		}
		// スクリーン座標 = ワールド座標 - カメラの x, y
		public Vector3 ScreenToWorldPoint (Vector3 p) { return new Vector3(p.x + transform.position.x, p.y + transform.position.y, p.z); }
		public Vector3 WorldToScreenPoint (Vector3 p) { return new Vector3(p.x - transform.position.x, p.y - transform.position.y, p.z); }
		public Ray ScreenPointToRay (Vector3 p) { return new Ray(ScreenToWorldPoint(p) + new Vector3(0, 0, transform.position.z), Vector3.forward); }
	}

	public class PropertyAttribute : Attribute { }
	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }
}

// Stand-in for the Unity engine (UnityEngine): application, resources, saved preferences, log, time,
// screen, input and physics, as the game's scripts call them.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine {
	public enum RuntimePlatform { Android, IPhonePlayer }

	public static class Application {
		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static readonly List<string> openedURLs = new List<string>();	// Host が読む
		public static string loadedLevelName { get { return Host.LoadedLevel; } }
		public static void LoadLevel (string name) { Host.LoadLevel(name); }
		public static void OpenURL (string url) {
			openedURLs.Add(url);
			Host.Trace("OpenURL: " + url);
		}
	}

	public static class Resources {
		public static Object Load (string path) { return Host.Resource(path); }
	}

	public static class PlayerPrefs {
		static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
		public static IEnumerable<KeyValuePair<string, object>> All { get { return prefs; } }
		public static bool HasKey (string key) { return prefs.ContainsKey(key); }
		public static void DeleteAll () { prefs.Clear(); }
		public static void DeleteKey (string key) { prefs.Remove(key); }
		/// <summary>
		/// Does nothing, so prefs live only in memory for this process, whereas Unity writes them
		/// to storage.
		/// </summary>
		public static void Save () { }
		public static int GetInt (string key, int defaultValue = 0) { object v; return prefs.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
		public static float GetFloat (string key, float defaultValue = 0f) { object v; return prefs.TryGetValue(key, out v) && v is float ? (float)v : defaultValue; }
		public static string GetString (string key, string defaultValue = "") { object v; return prefs.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
		public static void SetInt (string key, int value) { prefs[key] = value; }
		public static void SetFloat (string key, float value) { prefs[key] = value; }
		public static void SetString (string key, string value) { prefs[key] = value; }
	}

	public static class Debug {
		public static void Log (object message) { Host.Trace(Convert.ToString(message, CultureInfo.InvariantCulture)); }
		public static void LogWarning (object message) { Host.Trace("Warning: " + message); }
		public static void LogError (object message) { Host.Trace("Error: " + message); }
	}

	public static class Time {
		/// <summary>
		/// A fixed, settable step of 1/30 second that Advance adds each frame; in Unity deltaTime
		/// is read-only and measured per frame.
		/// </summary>
		public static float deltaTime = 1f / 30f;
		public static float time { get; private set; }
		public static float timeSinceLevelLoad { get; internal set; }
		public static int frameCount { get; private set; }
		internal static void Reset () { time = 0; timeSinceLevelLoad = 0; frameCount = 0; }
		internal static void Advance () { time += deltaTime; timeSinceLevelLoad += deltaTime; frameCount++; }
	}

	public static class Screen {
		public static int width = 640;
		public static int height = 960;
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch {
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	public enum KeyCode { None, Escape }

	// Host が1フレーム分の入力を置く
	public static class Input {
		static Touch[] touchList = new Touch[0];
		static bool mouseDown, mouseHeld;
		static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		public static Vector3 mousePosition;
		public static Touch[] touches { get { return touchList; } }
		public static int touchCount { get { return touchList.Length; } }
		/// <summary>
		/// Only button 0 is ever pressed here; Unity reports the other mouse buttons too.
		/// </summary>
		public static bool GetMouseButtonDown (int button) { return button == 0 && mouseDown; }
		public static bool GetMouseButton (int button) { return button == 0 && mouseHeld; }
		public static bool GetKeyDown (KeyCode key) { return keys.Contains(key); }

		/// <summary>A touch begins at that screen point this frame.</summary>
		public static void SetTouch (float x, float y) {
			touchList = new Touch[] { new Touch { position = new Vector2(x, y), phase = TouchPhase.Began } };
		}
		/// <summary>The mouse is at that screen point; down: pressed this frame; held: still down.</summary>
		public static void SetMouse (float x, float y, bool down, bool held) {
			mousePosition = new Vector3(x, y, 0);
			mouseDown = down;
			mouseHeld = held;
		}
		public static void SetKey (KeyCode key) { keys.Add(key); }
		internal static void Clear () {
			touchList = new Touch[0];
			mouseDown = false;
			keys.Clear();
		}
	}

	public static class Physics {
		// 光線の x, y を含む有効なコライダーのうち一番手前のもの
		public static bool Raycast (Ray ray, out RaycastHit hitInfo, float distance) {
			// Only the ray's origin is used and direction and distance are ignored, unlike Unity,
			// which casts along the ray up to distance.
			Collider c = Host.Raycast(ray.origin);
			hitInfo = new RaycastHit { collider = c, point = ray.origin };
			return c != null;
		}
	}
}

namespace UnityEngine.SceneManagement {
	// BootController の using のためだけにある
	public static class SceneManager { }
}

// Stand-in for the Unity engine's Android bridge (AndroidJavaClass, AndroidJavaObject): a device whose
// display metrics the host sets; every other call is printed.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public class AndroidJavaObject {
		/// <summary>The display metrics getMetrics fills in: densityDpi, widthPixels, heightPixels, xdpi, ydpi.</summary>
		public static readonly Dictionary<string, object> DisplayMetrics = new Dictionary<string, object>();
		internal static void Reset () {
			DisplayMetrics.Clear();
			DisplayMetrics["densityDpi"] = 320;
			DisplayMetrics["widthPixels"] = 720;
			DisplayMetrics["heightPixels"] = 1280;
			DisplayMetrics["xdpi"] = 320f;
			DisplayMetrics["ydpi"] = 320f;
		}
		static AndroidJavaObject () { Reset(); }

		protected readonly string className;
		readonly Dictionary<string, object> fields = new Dictionary<string, object>();

		public AndroidJavaObject (string className, params object[] args) { this.className = className; }

		public T Get<T> (string fieldName) {
			object v;
			return fields.TryGetValue(fieldName, out v) ? (T)Convert.ChangeType(v, typeof(T)) : default(T);
		}
		/// <summary>
		/// Only getMetrics with an AndroidJavaObject argument does anything, copying DisplayMetrics
		/// into its fields; Unity runs the named Java method instead.
		/// </summary>
		public void Call (string methodName, params object[] args) {
			AndroidJavaObject target = args.Length > 0 ? args[0] as AndroidJavaObject : null;
			if (methodName == "getMetrics" && target != null) {
				foreach (var kv in DisplayMetrics) target.fields[kv.Key] = kv.Value;
				return;
			}
			Host.Trace("Android: " + className + "." + methodName + "()");
		}
		public T Call<T> (string methodName, params object[] args) {
			Host.Trace("Android: " + className + "." + methodName + "()");
			// Gives default(T) for every type but AndroidJavaObject, where Unity returns the Java
			// method's result.
			return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(className + "." + methodName) : default(T);
		}
		public T GetStatic<T> (string fieldName) {
			return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(className + "." + fieldName) : default(T);
		}
		public void CallStatic (string methodName, params object[] args) { Host.Trace("Android: " + className + "." + methodName + "()"); }
	}

	public class AndroidJavaClass : AndroidJavaObject {
		public AndroidJavaClass (string className) : base(className) { }
	}
}

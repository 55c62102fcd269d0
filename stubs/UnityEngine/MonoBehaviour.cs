// Stand-in for the Unity engine (UnityEngine): MonoBehaviour with coroutines and invokes, run each
// frame by Host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	/// <summary>
	/// Imitates the coroutine and invoke API. Host's frame loop resumes the coroutines and fires
	/// the invokes kept in these lists.
	/// </summary>
	public class YieldInstruction { }

	public class WaitForSeconds : YieldInstruction {
		internal float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public class Coroutine : YieldInstruction {
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object waiting;
		internal float resumeAt;
		internal string methodName;
		internal bool done;
	}

	public class MonoBehaviour : Behaviour {
		internal readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal readonly List<Host.Invocation> invokes = new List<Host.Invocation>();

		public Coroutine StartCoroutine (IEnumerator routine) { return StartCoroutine(routine, null); }
		public Coroutine StartCoroutine (string methodName, object value = null) {
			return StartCoroutine((IEnumerator)Host.Call(this, Host.FindMethod(GetType(), methodName, true), value), methodName);
		}
		Coroutine StartCoroutine (IEnumerator routine, string methodName) {
			Coroutine co = new Coroutine { methodName = methodName };
			co.stack.Push(routine);
			coroutines.Add(co);
			Host.Step(this, co);	// 最初の yield まではすぐに進む
			return co;
		}
		public void StopCoroutine (string methodName) {
			foreach (Coroutine co in coroutines) {
				if (co.methodName == methodName) co.done = true;
			}
		}
		public void StopAllCoroutines () {
			foreach (Coroutine co in coroutines) co.done = true;
			coroutines.Clear();
		}

		public void Invoke (string methodName, float time) { invokes.Add(new Host.Invocation { method = methodName, at = Time.time + time, repeat = -1f }); }
		public void InvokeRepeating (string methodName, float time, float repeatRate) {
			invokes.Add(new Host.Invocation { method = methodName, at = Time.time + time, repeat = repeatRate });
		}
		public void CancelInvoke () { invokes.Clear(); }
		public void CancelInvoke (string methodName) { invokes.RemoveAll(i => i.method == methodName); }
		public bool IsInvoking (string methodName) { return invokes.Exists(i => i.method == methodName); }

	}
}

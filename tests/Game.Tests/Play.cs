// Test helper: a fresh game (engine reset, server stand-in answering) started at a level, quiet.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests {
	public static class Play {
		/// <summary>Starts a fresh game at the level, with the preferences given as key, value pairs.</summary>
		public static void Level (string level, params object[] prefs) {
			Example.Levels.Start("Boot", false);
			for (int i = 0; i + 1 < prefs.Length; i += 2) {
				object v = prefs[i + 1];
				if (v is int) PlayerPrefs.SetInt((string)prefs[i], (int)v);
				else if (v is float) PlayerPrefs.SetFloat((string)prefs[i], (float)v);
				else PlayerPrefs.SetString((string)prefs[i], (string)v);
			}
			Host.LoadLevel(level);
			Host.Frame();
		}
		/// <summary>MainGame with today's fortune already seen, so it does not leave for Uranai.</summary>
		public static void MainGame (params object[] prefs) {
			Level("MainGame", new object[] { "BonusNext", DateTime.Now.ToString("yyyyMMdd") }.Concat(prefs).ToArray());
			Wait(0.1f);
		}
		/// <summary>Runs frames (up to the limit) until the condition holds.</summary>
		public static bool Until (Func<bool> done, float limit = 30f) {
			for (float t = 0; t < limit && !done(); t += Time.deltaTime) Host.Frame();
			return done();
		}
		/// <summary>One of the example's commands, e.g. "click 320 480".</summary>
		public static void Do (FormattableString command) {
			Example.Program.Command(FormattableString.Invariant(command).Split(' '));
		}
		public static void Tap (string obj, string method, object arg = null) {
			GameObject.Find(obj).SendMessage(method, arg);
			Host.Frame();
		}
		public static UIController UI { get { return GameObject.Find("UIController").GetComponent<UIController>(); } }
		public static bool Logged (string text) { return Host.Log.Any(l => l.Contains(text)); }
		public static void Wait (float seconds) { Host.Run(seconds); }
	}
}

// The start: plays the engine's part. It starts the game-server stand-in, builds the first level, runs
// frames and reads commands, one a line, from standard input (see README.md).
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace Example {
	public static class Program {
		public static int Main (string[] args) {
			Levels.Start(args.Length > 0 ? args[0] : "Boot");
			string line;
			while ((line = Console.ReadLine()) != null) {
				line = line.Trim();
				if (line.Length == 0 || line.StartsWith("#")) continue;
				try {
					if (!Command(line.Split(' ', StringSplitOptions.RemoveEmptyEntries))) Console.WriteLine("? " + line);
				} catch (Exception e) {
					Console.WriteLine("! " + e);
				}
			}
			Levels.Stop();
			return 0;
		}

		static float F (string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

		/// <summary>Sets a preference: text or a float stays so (dates, seconds); else an int, a float or text, as it parses.</summary>
		static void Pref (string key, string text) {
			object old = PlayerPrefs.All.FirstOrDefault(kv => kv.Key == key).Value;
			int i;
			float f;
			if (!(old is string) && !(old is float) && int.TryParse(text, out i)) PlayerPrefs.SetInt(key, i);
			else if (!(old is string) && float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out f)) PlayerPrefs.SetFloat(key, f);
			else PlayerPrefs.SetString(key, text);
		}

		/// <summary>Carries out one command line; false when it is not known.</summary>
		public static bool Command (string[] w) {
			switch (w[0]) {
			case "wait":
				Host.Run(F(w[1]));
				return true;
			case "tap":
				GameObject target = GameObject.Find(w[1]);
				if (target == null) { Console.WriteLine("no active object " + w[1]); return true; }
				int n;
				object arg = w.Length < 4 ? null : int.TryParse(w[3], out n) ? (object)n : w[3];
				target.SendMessage(w[2], arg);
				Host.Frame();
				return true;
			case "touch":
				Input.SetTouch(F(w[1]), F(w[2]));
				Host.Frame();
				return true;
			case "click":
				Input.SetMouse(F(w[1]), F(w[2]), true, true);
				Host.Frame();
				Input.SetMouse(F(w[1]), F(w[2]), false, false);
				Host.Frame();
				return true;
			case "drag":
				Vector3 from = new Vector3(F(w[1]), F(w[2])), to = new Vector3(F(w[3]), F(w[4]));
				Input.SetMouse(from.x, from.y, true, true);
				Host.Frame();
				for (int i = 1; i <= 10; i++) {
					Vector3 p = Vector3.Lerp(from, to, i / 10f);
					Input.SetMouse(p.x, p.y, false, true);
					Host.Frame();
				}
				Input.SetMouse(to.x, to.y, false, false);
				Host.Frame();
				return true;
			case "key":
				Input.SetKey(KeyCode.Escape);
				Host.Frame();
				return true;
			case "resume":
				Host.ApplicationPause(false);
				Host.Frame();
				return true;
			case "pref":
				Pref(w[1], string.Join(" ", w.Skip(2)));
				return true;
			case "prefs":
				foreach (var kv in PlayerPrefs.All.OrderBy(k => k.Key)) Console.WriteLine(kv.Key + " = " + kv.Value);
				return true;
			}
			return false;
		}
	}
}

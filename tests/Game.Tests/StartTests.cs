// Tests of the start: Boot, push registration, Opening, Title with its settings fetch, Tutorial.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Levels = Example.Levels;

namespace Game.Tests {
	/// <summary>
	/// Most tests start a fresh game through Play.Level; Boot reruns the Boot level in the current
	/// game, so stored preferences carry over.
	/// </summary>
	public class StartTests {
		/// <summary>Starts the Boot level again and returns the level it leads to.</summary>
		static string Boot () {
			// Boot needs two frames before LoadedLevel shows where it has routed.
			Host.LoadLevel("Boot");
			Host.Frame();
			Host.Frame();
			return Host.LoadedLevel;
		}
		static T Find<T> () where T : Component { return (T)UnityEngine.Object.FindObjectOfType(typeof(T)); }
		/// <summary>
		/// Counts the server requests for settings.php, which is the settings fetch.
		/// </summary>
		static int Fetches () { return Levels.Server.Requests.Count(r => r.Contains("settings.php")); }

		[Fact]
		public void Boot_MeasuresTheDisplayOnceAndRoutes () {
			// a phone: 720x1280 px at 320 dpi, a 4.6 inch diagonal
			Levels.Start("Boot", false);
			Host.Frame();
			Assert.Equal(320, PlayerPrefs.GetInt("Dpi"));
			// 320 dpi gives a DpiRatio of 0.5, and √(720² + 1280²) ≈ 1469 px, divided by 320, is
			// about 4.6 inches, which counts as Mobile.
			Assert.Equal(0.5f, PlayerPrefs.GetFloat("DpiRatio"));
			Assert.Equal("Mobile", PlayerPrefs.GetString("Device"));
			Host.Frame();
			Assert.Equal("Opening", Host.LoadedLevel);

			// a later start measures nothing
			AndroidJavaObject.DisplayMetrics["densityDpi"] = 213;
			// These metrics would show if the display were measured again; the Dpi staying 320 and
			// no Android: log line prove that the stored values are used.
			AndroidJavaObject.DisplayMetrics["widthPixels"] = 1280;
			AndroidJavaObject.DisplayMetrics["heightPixels"] = 800;
			AndroidJavaObject.DisplayMetrics["xdpi"] = 213f;
			AndroidJavaObject.DisplayMetrics["ydpi"] = 213f;
			Host.Log.Clear();
			Boot();
			Assert.Equal(320, PlayerPrefs.GetInt("Dpi"));
			Assert.DoesNotContain(Host.Log, l => l.StartsWith("Android:"));

			// a first start on a 7 inch tablet of an unlisted density
			PlayerPrefs.DeleteAll();
			// EndingStat 1 still routes to Opening while the opening flag is unset.
			PlayerPrefs.SetInt("EndingStat", 1);
			Assert.Equal("Opening", Boot());
			// After DeleteAll the display is measured again: √(1280² + 800²) ≈ 1509 px, divided by
			// 213, is about 7.1 inches, which counts as a Tablet, and 213 dpi gives a DpiRatio of
			// 1.
			Assert.Equal(213, PlayerPrefs.GetInt("Dpi"));
			Assert.Equal(1f, PlayerPrefs.GetFloat("DpiRatio"));
			Assert.Equal("Tablet", PlayerPrefs.GetString("Device"));

			// With the opening seen, EndingStat 1 routes to ending and EndingStat 0 to Title.
			PlayerPrefs.SetInt("opening", 1);
			Assert.Equal("ending", Boot());
			PlayerPrefs.SetInt("EndingStat", 0);
			Assert.Equal("Title", Boot());
		}

		[Fact]
		public void Boot_RegistersForPush () {
			Levels.Start("Boot", false);
			Host.Frame();
			// Boot places a push registration object that carries the package name and sender id.
			ANDROIDPushNotificationObject push = Find<ANDROIDPushNotificationObject>();
			Assert.Equal("com.example.busuikusei", push.packageName);
			Assert.Equal("YOUR_GCM_SENDER_ID", push.senderId);
		}

		/// <summary>Turns the two description pages, each after its narration, then leaves.</summary>
		static void TurnPages (Opening op) {
			// After each page turn the button stays off until the page's narration has had two
			// seconds to play.
			for (int page = 2; page <= 3; page++) {
				Assert.True(op.nextbtn.collider.enabled);
				Play.Tap("Opening", "NextBtn");
				Assert.Equal("op2_narration" + page, op.des_scene.text.spriteName);
				Assert.False(op.nextbtn.collider.enabled);
				Play.Wait(2);
			}
			Play.Tap("Opening", "NextBtn");
		}

		[Fact]
		public void Opening_RunsToThePagesAndLeavesToTitle () {
			Play.Level("Opening");
			Opening op = Find<Opening>();
			// After 30 s the movie still runs; by 60 s it has ended and the description pages
			// show.
			Play.Wait(30);
			Assert.False(op.description.activeSelf);
			// cut seven: caption eleven with its own voice
			Assert.True(Play.Logged("audio: play op_narration11"));
			Play.Wait(30);
			Assert.False(op.opening.activeSelf);
			Assert.True(op.description.activeSelf);
			TurnPages(op);
			Assert.Equal("Title", Host.LoadedLevel);
			// The first run leads to Title and marks the opening as seen.
			Assert.Equal(1, PlayerPrefs.GetInt("opening"));
		}

		[Fact]
		public void Opening_SkipJumpsToThePagesAndLeavesToMainGameLater () {
			Play.Level("Opening", "opening", 1);
			Opening op = Find<Opening>();
			Play.Wait(3);
			// Skip turns off its own button; 1.1 s later the pages show with the camera zoom back
			// at 1.
			Play.Tap("Opening", "MovieSkip");
			Assert.False(op.skipbtn.collider.enabled);
			Play.Wait(1.1f);
			Assert.True(op.description.activeSelf);
			Assert.Equal(1f, Camera.main.GetComponent<tk2dCamera>().ZoomFactor);
			// the button waits for the first page's narration
			Assert.False(op.nextbtn.collider.enabled);
			Play.Wait(2);
			TurnPages(op);
			// With the opening already seen, the pages lead to MainGame instead of Title.
			Assert.True(Play.Logged("[level] MainGame"));
		}

		[Fact]
		public void Title_ShowsTheHeaderAndTheAdWindowBySettings () {
			// A fresh getSettingXmlTime stops the settings fetch, so the ad settings come from
			// these preferences.
			object[] settings = { "getSettingXmlTime", DateTime.Now.ToString(), "adEnable", 1, "actadRate", 10, "actadPackage", "com.example.partner" };
			Play.Level("Title", settings);
			Assert.True(Play.Logged("LoadXml:dont update"));
			Play.Wait(0.2f);
			WebViewObject header = GameObject.Find("webViewObjectHeader").GetComponent<WebViewObject>();
			Assert.True(header.visible);
			// The header's margins are 0 on three sides and 860 from the bottom.
			Assert.Equal(new[] { 0, 0, 0, 860 }, new[] { header.left, header.top, header.right, header.bottom });
			WebViewObject window = GameObject.Find("webViewObjectAdView").GetComponent<WebViewObject>();
			Assert.True(window.visible);
			Assert.Equal(new Vector3(356, 480, -12), GameObject.Find("AdWindow").transform.position);
			// placed over the 560x700 window's bounds, from each screen edge
			Assert.Equal(new[] { 76, 130, 4, 130 }, new[] { window.left, window.top, window.right, window.bottom });

			// the partner app installed: no ad window
			InstallCheckPlugin.Installed.Add("com.example.partner");
			// InstallCheckPlugin.Installed is shared, so the finally clears it for later tests.
			try {
				Play.Level("Title", settings);
				Play.Wait(0.2f);
				Assert.NotNull(GameObject.Find("webViewObjectHeader"));
				Assert.Null(GameObject.Find("webViewObjectAdView"));
			} finally {
				InstallCheckPlugin.Installed.Clear();
			}

			// ads off: neither
			Play.Level("Title", "getSettingXmlTime", DateTime.Now.ToString(), "adEnable", 0, "actadRate", 10);
			Play.Wait(0.2f);
			Assert.Null(GameObject.Find("webViewObjectHeader"));
			Assert.Null(GameObject.Find("webViewObjectAdView"));
		}

		[Fact]
		public void Title_LogsOneDeviceIdAndStartsTutorialThenMainGame () {
			Play.Level("Title", "Lv", 4, "Round", 2);
			// myHash is made on the first Title visit, in the range 111111111 to 999999998, and
			// sent in the update form with the keys in exactly this order.
			int hash = PlayerPrefs.GetInt("myHash");
			Assert.InRange(hash, 111111111, 999999998);
			Dictionary<string, string> form = Levels.Server.UpdateForms.Last();
			Assert.Equal(hash.ToString(), form["myHash"]);
			Assert.Equal("4", form["MyLv"]);
			Assert.Equal("1", form["os"]);
			Assert.Equal("2", form["Round"]);
			Assert.Equal(new[] { "myHash", "MyLv", "os", "TotalExp", "TutorialFinish", "FeverCnt", "Round" }, form.Keys);
			Play.Tap("Title", "StartBtn");
			Assert.Equal("Tutorial", Host.LoadedLevel);

			// a later start keeps the id and, the tutorial seen, starts the game
			int forms = Levels.Server.UpdateForms.Count;
			Host.LoadLevel("Title");
			Host.Frame();
			Assert.Equal(hash, PlayerPrefs.GetInt("myHash"));
			// Each Title visit posts one update form that reuses the stored hash.
			Assert.Equal(forms + 1, Levels.Server.UpdateForms.Count);
			Assert.Equal(hash.ToString(), Levels.Server.UpdateForms.Last()["myHash"]);
			// Loading Tutorial sets TutorialStat, as the Tutorial test checks, so this Start leads
			// to MainGame.
			Play.Tap("Title", "StartBtn");
			Assert.True(Play.Logged("[level] MainGame"));
		}

		[Fact]
		public void Settings_AreStoredOncePerMinuteAndBadTextKeepsTheOldValue () {
			// The settings text is kept so the finally can restore it for later tests.
			string xml = Levels.Server.SettingsXml;
			try {
				Play.Level("Title");
				var stored = new Dictionary<string, object> {
					{ "nendRate", 50 }, { "imobileRate", 50 }, { "actadRate", 5 }, { "actadPackage", "com.example.partnerapp" },
					{ "adEnable", 1 }, { "adcropsOn", 0 }, { "gameFeatOn", 0 }, { "IconAdMode", 0 }, { "FeverAdMode", 0 },
					{ "CpiAdMode", 1 }, { "ActiveClosesec", 1f }, { "BigBanasec", 2f }, { "version", "103" } };
				// Assert.Equal on boxed values also needs the types to match, so this checks that
				// each key is stored once, as the int, float or string listed.
				foreach (var kv in stored) Assert.Equal(kv.Value, PlayerPrefs.All.Single(p => p.Key == kv.Key).Value);

				// within a minute nothing is fetched
				int fetches = Fetches();
				// The edit makes nendorate and BigBanasec unparsable and sets imobilerate to 60. A
				// tap within the minute fetches nothing, so imobileRate stays 50.
				Levels.Server.SettingsXml = xml.Replace(">50</nendorate>", ">n/a</nendorate>").Replace(">50</imobilerate>", ">60</imobilerate>")
					.Replace(">2</BigBanasec>", ">soon</BigBanasec>");
				Play.Tap("LoadXml", "LoadingXml");
				Assert.Equal(fetches, Fetches());
				Assert.Equal(50, PlayerPrefs.GetInt("imobileRate"));

				// a minute on, text that does not parse keeps what was stored
				PlayerPrefs.SetString("getSettingXmlTime", DateTime.Now.AddMinutes(-1.5).ToString());
				// Setting the time 1.5 minutes back allows a fetch. nendRate is set to 7 so that
				// keeping the stored value can be told apart from the server's old 50; imobileRate
				// takes 60 and BigBanasec stays 2.
				PlayerPrefs.SetInt("nendRate", 7);
				Play.Tap("LoadXml", "LoadingXml");
				Assert.Equal(fetches + 1, Fetches());
				Assert.Equal(60, PlayerPrefs.GetInt("imobileRate"));
				Assert.Equal(7, PlayerPrefs.GetInt("nendRate"));
				Assert.Equal(2f, PlayerPrefs.GetFloat("BigBanasec"));
			} finally {
				Levels.Server.SettingsXml = xml;
			}
		}

		[Fact]
		public void Tutorial_TurnsPagesIsMarkedLoggedAndFinishes () {
			Play.Level("Tutorial", "myHash", 123456789);
			// Starting the tutorial sets TutorialStat and posts a form with TutorialFinish 1 and a
			// PrestigeCnt key, sent with the stored myHash.
			Assert.Equal(1, PlayerPrefs.GetInt("TutorialStat"));
			Dictionary<string, string> form = Levels.Server.UpdateForms.Last();
			Assert.Equal("123456789", form["myHash"]);
			Assert.Equal("1", form["TutorialFinish"]);
			Assert.True(form.ContainsKey("PrestigeCnt"));

			TutorialController tut = Find<TutorialController>();
			// There are four pages: on the last one Next hides and Close shows, and on the first
			// one Prev and Close hide.
			for (int i = 0; i < 3; i++) Play.Tap("Tutorial", "Next");
			Assert.Equal("tutrial04", tut.Sprite.spriteName);
			Assert.False(tut.NextBtn.activeSelf);
			Assert.True(tut.CloseBtn.activeSelf);
			Assert.True(tut.PrevBtn.activeSelf);
			for (int i = 0; i < 3; i++) Play.Tap("Tutorial", "Prev");
			Assert.Equal("tutrial01", tut.Sprite.spriteName);
			Assert.False(tut.PrevBtn.activeSelf);
			Assert.False(tut.CloseBtn.activeSelf);
			Assert.True(tut.NextBtn.activeSelf);
			Play.Tap("Tutorial", "Finish");
			Assert.True(Play.Logged("[level] MainGame"));
		}
	}
}

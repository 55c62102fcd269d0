// Story levels (Oitach, endingMiddle, Ending with its credits) and the small behaviours (pakupaku,
// FeverEnemy, TestMy, TestEnemy).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests {
	public class StoryTests {
		/// <summary>
		/// Returns component T from the first object in Host.All() whose name matches; First throws
		/// when no object has that name, so a renamed scene object fails the test here rather than
		/// later.
		/// </summary>
		static T Find<T> (string name) where T : Component { return Host.All().First(g => g.name == name).GetComponent<T>(); }

		/// <summary>Runs the level and checks that head1, head2, ... each stay the time the table gives (Invoke
		/// fires on the first frame past it); returns just before the last one's time is up.</summary>
		static void Slides (tk2dSprite sprite, string head, params float[] table) {
			// The first slide is due at level time 0, so head1 must already be up (or appear
			// within one frame) when the helper starts.
			float due = 0f;
			for (int k = 1; k <= table.Length; k++) {
				while (sprite.spriteName != head + k && Time.timeSinceLevelLoad < due + 1f) Host.Frame();
				// The change happened during the frame just run, so the previous frame's time is
				// taken as when it was shown; a slide due at 5.00 and seen on a frame at 5.033
				// counts as shown at 5.00.
				float shown = Time.timeSinceLevelLoad - Time.deltaTime;
				Assert.True(sprite.spriteName == head + k && shown > due - 0.02f && shown < due + Time.deltaTime + 0.02f, head + k + " at " + shown + ", due " + due);
				// Each next due time is measured from when this slide was actually seen, so small
				// frame lateness does not add up: head1 seen at 0 with 5.00 makes head2 due at
				// 5.00, and head2 seen at 5.01 with 6.88 makes head3 due at 11.89.
				due = shown + table[k - 1];
			}
			// Stops 0.1 s before the last slide's time ends, which lets callers check the end
			// state is not reached yet and then wait 0.2 s to step past it.
			Play.Wait(due - Time.timeSinceLevelLoad - 0.1f);
		}

		/// <summary>
		/// Every logged voice start, in the order played.
		/// </summary>
		static string[] Voices () { return Host.Log.Where(l => l.StartsWith("audio: play")).ToArray(); }

		[Fact]
		public void OitachFirstShowingAtLevel3SlidesAtTheirTimesThenMainGame () {
			Play.Level("Oitach", "Lv", 3);
			Assert.Equal(1, PlayerPrefs.GetInt("Oitati"));
			Oitach o = Find<Oitach>("Oitach");
			// Twelve slides; on return the twelfth is still up with its 7.00 s nearly spent.
			Slides(o.img, "oitachi", 5.00f, 6.88f, 4.75f, 7.43f, 5.08f, 6.10f, 5.31f, 7.28f, 3.39f, 6.80f, 9.64f, 7.00f);
			Assert.Equal("oitachi_text12", o.caption.spriteName);
			// MainGame loads only once the last slide's time has passed.
			Assert.False(Play.Logged("[level] MainGame"));
			Play.Wait(0.2f);
			Assert.True(Play.Logged("[level] MainGame"));
		}

		[Fact]
		public void OitachReplaysSaveNothingAndSkipLoadsMainGame () {
			Play.Level("Oitach", "Lv", 4);
			// A showing at level 4 does not set Oitati.
			Assert.False(PlayerPrefs.HasKey("Oitati"));
			// With Oitati already 1 the level runs as a replay, and the skip button below loads
			// MainGame after one second.
			Play.Level("Oitach", "Lv", 3, "Oitati", 1);
			Assert.True(Play.Logged("Oitati ReplayStart"));
			Play.Wait(1f);
			Play.Tap("Oitach", "skip");
			Assert.True(Play.Logged("[level] MainGame"));
		}

		[Fact]
		public void EndingMiddleWeek2CaptionsVoicesAndCharacterThenMainGame () {
			Play.Level("endingMiddle", "Lv", 6, "CharacterID", "015");
			// Only the chosen character, char015, is active; the other two stay hidden.
			Assert.Equal(new[] { false, true, false }, new[] { "char014", "char015", "char016" }.Select(n => Host.All().First(g => g.name == n).activeSelf));
			Slides(Find<endingMiddle>("endingMiddle").caption, "week2_angry", 5, 10, 10, 10);
			// One voice per caption, round1Sound0 to round1Sound3, in caption order.
			Assert.Equal(Enumerable.Range(0, 4).Select(i => "audio: play endingMiddle.round1Sound" + i), Voices());
			Play.Wait(0.2f);
			Assert.True(Play.Logged("[level] MainGame"));
		}

		[Fact]
		public void EndingMiddleOtherLevelsTakeWeek3 () {
			// Level 11 takes the week3 captions, voices and timings rather than week2's.
			Play.Level("endingMiddle", "Lv", 11, "CharacterID", "014");
			Assert.True(Host.All().First(g => g.name == "char014").activeSelf);
			Slides(Find<endingMiddle>("endingMiddle").caption, "week3_angry", 5, 5, 8, 10);
			Assert.Equal(Enumerable.Range(0, 4).Select(i => "audio: play endingMiddle.round2Sound" + i), Voices());
			Play.Wait(0.2f);
			Assert.True(Play.Logged("[level] MainGame"));
		}

		[Fact]
		public void EndingFromBootCountsFirstViewingSlidesThenCredits () {
			// Boot routes to "ending" (lower case) once EndingStat is 1.
			Play.Level("Boot", "opening", 1, "EndingStat", 1, "PrestigeCnt", 2);
			// One frame for Boot to route to the ending and count this viewing.
			Host.Frame();
			// First viewing raises EndingStat from 1 to 2 and PrestigeCnt from 2 to 3.
			Assert.Equal(2, PlayerPrefs.GetInt("EndingStat"));
			Assert.Equal(3, PlayerPrefs.GetInt("PrestigeCnt"));
			Ending e = Find<Ending>("Ending");
			// Sixteen slides, ed1 to ed16, each held for its entry in the table.
			Slides(e.img, "ed", 3.07f, 4.00f, 12.30f, 13.00f, 9.00f, 11.00f, 6.00f, 10.00f, 5.00f, 4.00f, 5.00f, 2.00f, 6.00f, 6.00f, 5.00f, 5.00f);
			// The credits wait until the last slide's time runs out; then they are switched on and
			// the Ending object is switched off.
			Assert.False(e.Endroll.activeSelf);
			Play.Wait(0.2f);
			Assert.True(e.Endroll.activeSelf);
			Assert.False(e.gameObject.activeSelf);
		}

		[Fact]
		public void EndingReplayCountsNothingAndSkipStopsTheSlides () {
			// EndingStat already 2 means a replay, so neither counter moves.
			Play.Level("Ending", "EndingStat", 2, "PrestigeCnt", 3);
			Assert.Equal(2, PlayerPrefs.GetInt("EndingStat"));
			Assert.Equal(3, PlayerPrefs.GetInt("PrestigeCnt"));
			Ending e = Find<Ending>("Ending");
			Play.Tap("Ending", "skip");
			Assert.True(e.Endroll.activeSelf);
			// Five seconds after the skip the image is still ed1, showing the skip also stopped
			// the slide timers.
			Play.Wait(5f);
			Assert.Equal("ed1", e.img.spriteName);
		}

		[Fact]
		public void EndrollScrollsLoopsPicturesLogsAndPlaysAgain () {
			// PrestigeCnt and myHash are expected back in the form the credits send to the server.
			Play.Level("Ending", "PrestigeCnt", 4, "myHash", 123456789);
			Play.Tap("Ending", "skip");
			Endroll roll = Find<Endroll>("Endroll");
			Transform text = roll.EndrollTextEmpty.transform;
			List<string> shown = new List<string>();
			List<float> at = new List<float>();
			int wraps = 0;
			// 2220 frames, long enough for the text to wrap at least four times and for all twelve
			// pictures to change.
			for (int f = 0; f < 30 * 74; f++) {
				float y = text.localPosition.y, a = roll.Picture.color.a;
				string pic = roll.Picture.spriteName;
				Host.Frame();
				// Each frame the text rises by 3 units in y (its value drops by 3) until it is
				// below -1200; it then jumps to 510, for example -1201 to 510, and that jump
				// counts as a wrap.
				if (text.localPosition.y == 510f) { Assert.True(y < -1200f); wraps++; } else Assert.Equal(y - 3f, text.localPosition.y);
				// A picture only changes once the old one has almost faded out; each change is
				// recorded with its time.
				if (roll.Picture.spriteName != pic) {
					Assert.True(a < 0.05f);	// the old picture has faded out
					shown.Add(roll.Picture.spriteName);
					at.Add(Time.time);
				}
			}
			Assert.True(wraps >= 4);
			// Pictures 2 to 12 follow the first, then picture 1 comes back, so the cycle wraps
			// after twelve.
			Assert.Equal(Enumerable.Range(2, 11).Concat(new[] { 1 }).Select(i => "stage12_endroll_picture" + i), shown);
			// Pictures change every 6 s, allowing a frame or so of slack either way.
			for (int i = 1; i < at.Count; i++) Assert.InRange(at[i] - at[i - 1], 5.9f, 6.2f);
			Assert.Contains(Example.Levels.Server.UpdateForms, fm => fm.ContainsKey("PrestigeCnt") && fm["PrestigeCnt"] == "4" && fm["myHash"] == "123456789");
			// The GamePlay button on the credits returns to MainGame.
			Play.Tap("Endroll", "GamePlay");
			Assert.True(Play.Logged("[level] MainGame"));
		}

		[Fact]
		public void PakupakuBlinksTwentyTimesThenRests () {
			Play.Level("Test");
			Renderer sprite = GameObject.Find("pakupaku").renderer;
			// Start made the first flip; 19 more follow every 0.2 s, then it rests shown for 1 s
			List<float> flips = new List<float>();
			// Records the state after Start's own flip, so only later flips are counted.
			bool was = sprite.enabled;
			// The 8 s cap ends the loop if blinking stops before twenty flips.
			while (flips.Count < 20 && Time.timeSinceLevelLoad < 8f) {
				Host.Frame();
				if (sprite.enabled != was) { was = sprite.enabled; flips.Add(Time.time); }
			}
			Assert.Equal(20, flips.Count);
			// The first 19 flips come 0.2 s apart, give or take 0.04 s.
			for (int i = 1; i < 19; i++) Assert.InRange(flips[i] - flips[i - 1], 0.16f, 0.24f);
			// The twentieth flip comes about 1.2 s after the nineteenth, the 1 s rest plus the
			// usual 0.2 s.
			Assert.InRange(flips[19] - flips[18], 1.16f, 1.24f);
			Assert.False(sprite.enabled);
		}

		[Fact]
		public void FeverEnemyDriftsInsideItsBoundsUntilItDies () {
			// A bare FeverEnemy with no level around it, started at (540, 880, -5).
			Host.Reset();
			GameObject bubble = null;
			Host.Build(() => {
				bubble = new GameObject("FeverEnemy001");
				bubble.AddComponent<FeverEnemy>();
				bubble.transform.position = new Vector3(540, 880, -5);
			});
			float far = 0f;
			// For 600 frames every position stays inside x 65 to 560 and y 99 to 900.
			for (int f = 0; f < 30 * 20; f++) {
				Host.Frame();
				Vector3 p = bubble.transform.position;
				Assert.True(p.x >= 65 && p.x <= 560 && p.y >= 99 && p.y <= 900, "out at " + p);
				far = Math.Max(far, Vector3.Distance(p, new Vector3(540, 880, -5)));
			}
			// It must have moved more than 100 units from its start and turned about z.
			Assert.True(far > 100f);
			Assert.NotEqual(0f, bubble.transform.localEulerAngles.z);
			// After DeathFlgChange the bubble does not move again.
			bubble.SendMessage("DeathFlgChange");
			Vector3 dead = bubble.transform.position;
			Play.Wait(1f);
			Assert.Equal(dead, bubble.transform.position);
		}

		[Fact]
		public void TestEnemyKeepsAwayUntilFarThenStands () {
			Play.Level("Test");
			Transform my = GameObject.Find("TestMy").transform, enemy = GameObject.Find("TestEnemy").transform;
			Play.Wait(2f);
			// Within 2 s the enemy has moved more than 600 units from TestMy; once that far it
			// stands still.
			Assert.True(Vector3.Distance(my.position, enemy.position) > 600f);
			Vector3 p = enemy.position;
			Play.Wait(1f);
			Assert.Equal(p, enemy.position);
		}

		[Fact]
		public void TestMyWalksTowardTouchAndHitsTheEnemy () {
			Play.Level("Test");
			Play.Wait(2f);
			Transform my = GameObject.Find("TestMy").transform, enemy = GameObject.Find("TestEnemy").transform;
			Vector3 from = my.position, to = enemy.position;
			// A touch on the enemy's position; after a short wait, TestMy's movement must point at
			// the touch to within 0.01 of the unit direction.
			Input.SetTouch(to.x, to.y);
			Host.Frame();
			Play.Wait(0.1f);
			Vector3 step = (my.position - from).normalized, want = (to - from).normalized;
			Assert.True(Vector3.Distance(step, want) < 0.01f, "step " + step + ", want " + want);
			Play.Wait(2f);
			// Walking on, TestMy reaches the enemy, "Hit" is logged, and no "no receiver" message
			// appears.
			Assert.True(Play.Logged("Hit"));
			Assert.False(Play.Logged("no receiver"));
		}
	}
}

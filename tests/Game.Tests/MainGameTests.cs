// MainGame: play (walk, flee, kill), evolution, the bath round (fever) and DataManager's rules.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests {
	/// <summary>
	/// Each test starts a fresh game through Play.MainGame, so objects are looked up anew by name
	/// or tag instead of being kept in fields.
	/// </summary>
	public class MainGameTests {
		static DataManager Data { get { return GameObject.Find("DataManager").GetComponent<DataManager>(); } }
		/// <summary>
		/// Enemies in play carry one of three type tags, and all three are gathered here.
		/// </summary>
		static GameObject[] Enemies () {
			return new[] { "001", "002", "003" }.SelectMany(t => GameObject.FindGameObjectsWithTag("EnemyType" + t)).ToArray();
		}
		/// <summary>
		/// With no type given, the prefix is just FeverEnemyType, which matches bubbles of every
		/// type; inactive bubbles are left out.
		/// </summary>
		static GameObject[] Bubbles (string type = null) {
			return Host.All().Where(g => g.tag.StartsWith("FeverEnemyType" + type) && g.activeInHierarchy).ToArray();
		}
		/// <summary>
		/// Play.Do formats the command with the invariant culture before splitting it on spaces, so
		/// the coordinates always use a dot as the decimal point.
		/// </summary>
		static void Click (Vector3 p) { Play.Do($"click {p.x} {p.y}"); }
		/// <summary>The evolution show up to its result panel (the close button's collider on).</summary>
		static ChangeController Show () {
			// Play.Until polls frames for up to its default 30 seconds.
			ChangeController change = GameObject.Find("Change").GetComponent<ChangeController>();
			Assert.True(Play.Until(() => change.ChangeResultparts[1].collider.enabled));
			return change;
		}

		[Fact]
		public void Play_TouchWalksInsideTheFieldEnemiesFleeAndContactKills () {
			Play.MainGame();
			GameObject chara = GameObject.Find("Character");
			GameObject[] enemies = Enemies();
			// The game starts with nine enemies, and after 3.5 seconds at least one of them has
			// moved from where it began.
			Assert.Equal(9, enemies.Length);
			Vector3[] from = enemies.Select(e => e.transform.position).ToArray();
			Play.Wait(3.5f);
			Assert.Contains(enemies, e => e.transform.position != from[Array.IndexOf(enemies, e)]);
			Assert.All(enemies, e => Assert.True(e.collider.enabled));

			// a touch beyond the top right corner: it walks there, facing right, and stops at the edge
			Input.SetTouch(639, 959);
			Host.Frame();
			// The touch at 639, 959 lies beyond the field, so the character stops at its corner,
			// 560, 750; a negative x scale is the pose facing right.
			Assert.True(Play.Until(() => chara.transform.position.x == 560f && chara.transform.position.y == 750f, 10f));
			Assert.True(chara.transform.localScale.x < 0);

			// chase the nearest enemy until one is caught
			bool fled = false;
			GameObject victim = null;
			// Every tenth frame the touch moves to the nearest enemy. Each frame records whether
			// any enemy has entered an escape state, and the loop ends once an enemy plays its
			// death clip, within 60 seconds.
			Assert.True(Play.Until(() => {
				if (Time.frameCount % 10 == 0) {
					Vector3 p = Enemies().OrderBy(e => Vector3.Distance(e.transform.position, chara.transform.position)).First().transform.position;
					Input.SetTouch(p.x, p.y);
				}
				fled |= Enemies().Any(e => e.GetComponent<Enemy>().state.StartsWith("escape"));
				victim = Enemies().FirstOrDefault(e => e.GetComponent<Enemy>().img.GetComponent<tk2dSpriteAnimator>().IsPlaying("death"));
				return victim != null;
			}, 60f));
			Assert.True(fled);
			Assert.True(chara.GetComponent<tk2dSpriteAnimator>().IsPlaying("attack"));
			// The attack point's collider is off during the attack. One kill gives one point of
			// Exp and of TotalExp and one eaten count, summed over the three types because the
			// victim's type is not fixed.
			Assert.False(chara.GetComponent<Character>().attacpoint.collider.enabled);
			Assert.True(Play.Logged("audio: play attack"));
			Assert.Equal(1, PlayerPrefs.GetInt("Exp"));
			Assert.Equal(1, PlayerPrefs.GetInt("TotalExp"));
			Assert.Equal(1, new[] { "001", "002", "003" }.Sum(t => PlayerPrefs.GetInt("EatEnemy" + t)));

			// the enemy goes at its death clip's endpoint, a new one has taken its place, the attack ends
			Play.Wait(1f);
			// victim == null uses Unity's overloaded equality, which is true for a destroyed
			// object; Assert.Null would check only the plain reference.
			Assert.True(victim == null);
			Assert.Equal(9, Enemies().Length);
			Assert.True(chara.GetComponent<tk2dSpriteAnimator>().IsPlaying("walk"));
			Assert.True(chara.GetComponent<Character>().attacpoint.collider.enabled);
		}

		[Fact]
		public void Evolution_ShowNewCharacterLinesAndCloseBackToPlay () {
			Play.MainGame("Exp", 6);
			GameObject old = GameObject.Find("Character");
			Vector3 at = old.transform.position;
			// A first argument of 0 eats a type-001 enemy worth one point: 6 + 1 = 7, and the
			// level-up to 2 leaves 2.
			Data.ExpAdd(0, 0, false);
			// level, the rest of the experience, the new id, the encyclopedia flag
			Assert.Equal(2, PlayerPrefs.GetInt("Lv"));
			Assert.Equal(2, PlayerPrefs.GetInt("Exp"));
			Assert.Equal("002", PlayerPrefs.GetString("CharacterID"));
			Assert.Equal(1, PlayerPrefs.GetInt("EvolutionType2"));
			// play stops: UI hidden, field emptied, the old character frozen
			Assert.False(Play.UI.NowPlay);
			Assert.False(Play.UI.UI.activeSelf);
			Assert.False(Play.UI.UIBottom.activeSelf);
			Assert.False(old.GetComponent<tk2dSpriteAnimator>().Playing);
			Assert.False(old.GetComponent<Character>().attacpoint.collider.enabled);
			// The field is emptied a frame later, so one frame runs before the enemies are
			// counted.
			Host.Frame();
			Assert.Empty(Enemies());

			// the white, then the black, fade in once: the screen is black when the hands rise
			ChangeController change = GameObject.Find("Change").GetComponent<ChangeController>();
			// The hands' starting height is read first, so the wait can notice when they rise.
			float hands = change.Hands.transform.localPosition.y;
			Assert.True(Play.Until(() => change.Hands.transform.localPosition.y > hands));
			Assert.True(change.Black.color.a >= 0.99f);
			Show();
			GameObject chara = GameObject.Find("Character");
			// The old character is destroyed and a new one stands at the same spot; == null again
			// checks the destroyed state.
			Assert.True(old == null);
			Assert.Equal(at, chara.transform.position);
			Assert.True(Play.Logged("audio: play evolution_voice_002a"));
			// the lines: b, c, then a again
			foreach (string l in new[] { "b", "c", "a" }) {
				// Each SerifTap moves to the next line and plays its voice, so the latest voice
				// entry in the log must match the shown line.
				Play.Tap("Change", "SerifTap");
				Assert.Equal("evolution_serif_002" + l, change.ChangeResultparts[3].GetComponent<tk2dSprite>().spriteName);
				Assert.Equal("audio: play evolution_voice_002" + l, Host.Log.Last(s => s.StartsWith("audio: play evo")));
			}

			Play.Tap("Change", "ChangeCloseBtn");
			Host.Frame();
			// Closing removes the Change object a frame later; play resumes in MainGame with nine
			// enemies and BGM9.
			Assert.True(GameObject.Find("Change") == null);
			Assert.True(Play.UI.NowPlay);
			Assert.True(Play.UI.UI.activeSelf && Play.UI.UIBottom.activeSelf);
			Assert.Equal(9, Enemies().Length);
			Assert.Equal("MainGame", Host.LoadedLevel);
			Assert.True(Play.Logged("audio: play BGM9"));
			// the new character walks
			Input.SetTouch(100, 300);
			Host.Frame();
			// Half a second of walking toward the touch must move the new character away from the
			// old spot.
			Play.Wait(0.5f);
			Assert.NotEqual(at, chara.transform.position);
		}

		[Fact]
		public void Evolution_CloseLoadsOitachFirstAtLevel3_EndingMiddleAt6_EndingAtTheLast () {
			string[] levels = { "Oitach", "MainGame", "endingMiddle", "endingMiddle" };
			// Each row pairs with the level at the same index. A one-point kill from Lv 2 with Exp
			// 7 loads Oitach, unless Oitati is already 1, in which case the game stays in
			// MainGame; rows at Lv 5 and Lv 10 both load endingMiddle.
			object[][] prefs = { new object[] { "Lv", 2, "Exp", 7 }, new object[] { "Lv", 2, "Exp", 7, "Oitati", 1 },
				new object[] { "Lv", 5, "Exp", 19 }, new object[] { "Lv", 10, "Exp", 49 } };
			for (int i = 0; i < levels.Length; i++) {
				Play.MainGame(prefs[i]);
				Data.ExpAdd(1, 0, false);
				Show();
				Play.Tap("Change", "ChangeCloseBtn");
				Host.Frame();
				Assert.Equal(levels[i], Host.LoadedLevel);
			}

			// the last level: the Ending loads under the black, without the result panel
			Play.MainGame("Lv", 13, "Exp", 79);
			// At Lv 13 with Exp 79, one more point reaches the last level: Ending loads, and
			// change_hand_up is never logged.
			Data.ExpAdd(0, 0, false);
			Assert.True(Play.Until(() => Host.LoadedLevel == "Ending"));
			Assert.False(Play.Logged("change_hand_up"));
		}

		[Fact]
		public void Fever_IntroBubblesByTypeTapsScoreResultAndClose () {
			Play.MainGame("Lv", 9);
			GameObject chara = GameObject.Find("Character");
			// UIBtnPush with the argument Fever starts the round at once, within this one frame.
			Play.Tap("UIController", "UIBtnPush", "Fever");
			FeverController fever = GameObject.Find("Fever").GetComponent<FeverController>();
			Assert.Equal(1, PlayerPrefs.GetInt("FeverCnt"));
			Assert.Empty(Enemies());
			Assert.False(Play.UI.NowPlay);
			Assert.False(chara.renderer.enabled);
			Assert.False(chara.GetComponent<Character>().attacpoint.collider.enabled);
			Assert.True(GameObject.FindGameObjectWithTag("HeaderBar") == null && GameObject.Find("Heart") == null && GameObject.Find("UIBottom") == null);
			Assert.True(Play.Logged("audio: play Fever"));

			// the intro: no countdown, no bubbles; then the first bubble is of the first type
			Play.Wait(6f);
			Assert.Equal(30f, fever.CountTimer);
			Assert.Empty(Bubbles());
			Assert.True(Play.Until(() => Bubbles().Length > 0, 3f));
			Assert.Equal("FeverEnemy001", Bubbles().Single().name);
			// spawning keeps the types level and stops at EnemyFeverMaxNum less two
			Play.Wait(5f);
			Assert.Equal(18, Bubbles().Length);
			Assert.All(new[] { "001", "002", "003" }, t => Assert.Equal(6, Bubbles(t).Length));
			Assert.All(Bubbles(), b => Assert.True(b.collider.enabled));
			Assert.True(fever.CountTimer < 30f);

			// taps: two of the first type, one of the third; a tap elsewhere scores nothing
			Click(new Vector3(5, 5, 0));
			List<GameObject> tapped = new List<GameObject>();
			foreach (string t in new[] { "001", "001", "003" }) {
				// one that no other bubble covers
				GameObject b = Bubbles(t).First(g => g.collider.enabled && !Bubbles().Any(o => o != g && o.collider.enabled && o.collider.bounds.ContainsXY(g.transform.position)));
				tapped.Add(b);
				Click(b.transform.position);
				Assert.False(b.collider.enabled);
				Assert.Equal("fever_sister_break", b.GetComponent<tk2dSprite>().spriteName);
				Assert.Equal("score5", b.transform.Find("plus(Clone)").Find("AddScore").GetComponent<tk2dSprite>().spriteName);
			}
			// The earlier click at 5, 5 hit no bubble, so the counts come only from the three
			// taps: two of type 001, none of 002 and one of 003.
			Assert.Equal(new[] { 2, 0, 1 }, fever.FerverEnemyGetExp);
			Play.Wait(1.5f);
			// 1.5 seconds after the taps, the broken bubbles are destroyed.
			Assert.All(tapped, b => Assert.True(b == null));

			// at zero: the result, counts and scores in three digits, the total in four
			Assert.True(Play.Until(() => fever.FeverCloseBtn.collider.enabled, 40f));
			Assert.Equal(0f, fever.CountTimer);
			Assert.Empty(Bubbles());
			Func<tk2dSprite[], string> digits = s => string.Join(" ", s.Select(x => x.spriteName));
			// Each digit is a sprite name. Two type-1 taps at 5 each show 010, one type-3 tap
			// shows 005, and the total 3 × 5 = 15 shows as 0015.
			Assert.Equal("sisterscore_1_0 sisterscore_1_0 sisterscore_1_2", digits(fever.Type1CountSprite));
			Assert.Equal("sisterscore_1_0 sisterscore_1_1 sisterscore_1_0", digits(fever.Type1Score));
			Assert.Equal("sisterscore_2_0 sisterscore_2_0 sisterscore_2_0", digits(fever.Type2Score));
			Assert.Equal("sisterscore_3_0 sisterscore_3_0 sisterscore_3_5", digits(fever.Type3Score));
			Assert.Equal("score5 score5 score5", digits(fever.Bairitsu));
			Assert.Equal("resultscore0 resultscore0 resultscore1 resultscore5", digits(fever.AllTypeScoreSprite));

			// close: the experience (slots × 5), the UI, the field and the character back
			Play.Tap("Fever", "ResultClose");
			Play.Wait(1f);
			Assert.True(GameObject.Find("Fever") == null);
			// The three taps at 5 each give Exp 15.
			Assert.Equal(15, PlayerPrefs.GetInt("Exp"));
			Assert.Equal(1, PlayerPrefs.GetInt("EatEnemy002"));
			Assert.True(PlayerPrefs.HasKey("LastFeverPlayTime"));
			Assert.True(Play.UI.NowPlay);
			Assert.True(GameObject.FindGameObjectWithTag("HeaderBar") != null && GameObject.Find("Heart") != null && GameObject.Find("UIBottom") != null);
			Assert.True(chara.renderer.enabled);
			Assert.True(chara.GetComponent<Character>().attacpoint.collider.enabled);
			Assert.Equal(9, Enemies().Length);
		}

		[Fact]
		public void DataManager_KillExpShareBonusUntilAFeverStarts () {
			Play.MainGame();
			// The first argument selects the type, so 1 counts EatEnemy002. A replacement named
			// Enemy002 is spawned, and FindGameObjectsWithTag lists it last.
			Data.ExpAdd(1, 0, false);
			Assert.Equal(1, PlayerPrefs.GetInt("Exp"));
			Assert.Equal(1, PlayerPrefs.GetInt("EatEnemy002"));
			Assert.Equal(4, GameObject.FindGameObjectsWithTag("EnemyType002").Length);
			Assert.Equal("Enemy002", GameObject.FindGameObjectsWithTag("EnemyType002").Last().name);

			Data.TwitterBonus = true;
			Data.ExpAdd(2, 0, false);
			// The second kill adds 1 plus TWITTERBOUNUS to the first point. TotalExp matches Exp
			// because no level-up has taken place.
			Assert.Equal(1 + 1 + Constans.APPLI.TWITTERBOUNUS, PlayerPrefs.GetInt("Exp"));
			Assert.Equal(PlayerPrefs.GetInt("Exp"), PlayerPrefs.GetInt("TotalExp"));
			// Starting a fever clears the bonus flag.
			Play.Tap("UIController", "UIBtnPush", "Fever");
			Assert.False(Data.TwitterBonus);
		}

		[Fact]
		public void DataManager_LastLevelIdByTheTypeEatenMost_NoEvolutionBeyond () {
			Play.MainGame("Lv", 13, "Exp", 79, "EatEnemy001", 3, "EatEnemy002", 5, "EatEnemy003", 5);
			// The added type-001 kill makes the counts 4, 5, 5. With types 002 and 003 tied, the
			// id is 015, and EndingStat becomes 1.
			Data.ExpAdd(0, 0, false);
			Assert.Equal(14, PlayerPrefs.GetInt("Lv"));
			Assert.Equal("015", PlayerPrefs.GetString("CharacterID"));
			Assert.Equal(1, PlayerPrefs.GetInt("EvolutionType15"));
			Assert.Equal(1, PlayerPrefs.GetInt("EndingStat"));

			// With 9 eaten of type 003 and 1 of type 001, the id is 016.
			Play.MainGame("Lv", 13, "Exp", 79, "EatEnemy003", 9);
			Data.ExpAdd(0, 0, false);
			Assert.Equal("016", PlayerPrefs.GetString("CharacterID"));

			// At Lv 14 even 500 Exp gives no further level, and no Change show starts.
			Play.MainGame("Lv", 14, "Exp", 500, "CharacterID", "016");
			Data.ExpAdd(0, 0, false);
			Assert.Equal(14, PlayerPrefs.GetInt("Lv"));
			Assert.True(GameObject.Find("Change") == null);
		}

		[Fact]
		public void DataManager_FeverExpMultiplierByLastFeverTime () {
			// A fever an hour ago leaves HomelessFeverFlg off, so ExpAdd(2, 4, true) gives 4 ×
			// EnemyFeverExp and one EatEnemy003, and the field keeps nine enemies.
			Play.MainGame("Lv", 9, "LastFeverPlayTime", DateTime.Now.AddHours(-1).ToString());
			Assert.False(Data.HomelessFeverFlg);
			Data.ExpAdd(2, 4, true);
			Assert.Equal(4 * Data.EnemyFeverExp, PlayerPrefs.GetInt("Exp"));
			Assert.Equal(1, PlayerPrefs.GetInt("EatEnemy003"));
			Assert.Equal(9, Enemies().Length);

			// A last fever a day and a minute ago, with Boot run again, turns the flag on; after
			// the same call, Exp totals 4 × EnemyFeverExp + 4 × HomelessEnemyFeverExp.
			PlayerPrefs.SetString("LastFeverPlayTime", DateTime.Now.AddDays(-1).AddMinutes(-1).ToString());
			Data.Boot();
			Assert.True(Data.HomelessFeverFlg);
			Data.ExpAdd(2, 4, true);
			Assert.Equal(4 * Data.EnemyFeverExp + 4 * Data.HomelessEnemyFeverExp, PlayerPrefs.GetInt("Exp"));
		}

		[Fact]
		public void DataManager_NewRoundAfterTheEnding () {
			// EndingStat 2 at the start of MainGame begins a new round. Level, Exp and eaten
			// counts reset, Round goes from 1 to 2, LoopPlay is set, EndingStat clears and
			// EvolutionType15 is kept. The character is back to id 001 at speed 700.
			Play.MainGame("EndingStat", 2, "Lv", 14, "Exp", 30, "CharacterID", "015", "EatEnemy002", 7, "Round", 1, "EvolutionType15", 1);
			Assert.Equal(1, PlayerPrefs.GetInt("Lv"));
			Assert.Equal(0, PlayerPrefs.GetInt("Exp"));
			Assert.Equal("001", Data.CharaSerifArrayID);
			Assert.Equal(0, PlayerPrefs.GetInt("EatEnemy002"));
			Assert.Equal(2, PlayerPrefs.GetInt("Round"));
			Assert.Equal(1, PlayerPrefs.GetInt("LoopPlay"));
			Assert.Equal(0, PlayerPrefs.GetInt("EndingStat"));
			Assert.Equal(1, PlayerPrefs.GetInt("EvolutionType15"));
			Assert.Equal(1, Data.GetLv);
			Assert.Equal(700f, GameObject.Find("Character").GetComponent<Character>().speed);
		}
	}
}

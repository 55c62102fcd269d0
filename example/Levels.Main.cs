// Levels MainGame: the play field (DataManager, MainController with its ads, UIController with its
// windows, the Character) and the prefabs it loads: Enemy001-003, Character, Change, Fever,
// FeverEnemy001-003 and plus.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Example {
	public static partial class Levels {
		/// <summary>
		/// Builds the MainGame level and registers its prefabs; Resources.Load finds a prefab only
		/// after its Host.Prefab call below.
		/// </summary>
		static void Level_maingame () {
			MainCamera();
			Sound();
			DataManager data = Add<DataManager>(Obj("DataManager"));

			// 広告: MainController が名前や参照で使うもの
			GameObject iconBase = Size(Obj("AdIconBase2"), 100, 100);
			iconBase.transform.position = new Vector3(570, 880, 0);
			AdImobileIcon imobileIcon = Add<AdImobileIcon>(Obj("AdImobileIcon"));
			AdWebViewIcon webIcon = Add<AdWebViewIcon>(Obj("AdWebViewIcon"));
			GameObject wall = Obj("AdsImobileWall", typeof(AdsImobileWall));
			MainController main = Add<MainController>(Obj("MainController"));
			main.TargetIconBase = iconBase;
			main.AdImobileIcon = imobileIcon;
			// MainController has two fields for this icon whose names differ only in case, and
			// both get the same component.
			main.adimobileicon = imobileIcon;
			main.adwebviewicon = webIcon;
			main.AdsImobile = Obj("AdsImobile", typeof(AdsImobile));
			main.AdsImobileWall = wall;

			// UI: ヘッダー (HeaderBar, Heart) と下のボタン列
			UIController ui = Add<UIController>(Obj("UIController"));
			ui.MainController = main;
			ui.DataManager = data;
			ui.UI = Obj("UI");
			Child(ui.UI, "HeaderBar").tag = "HeaderBar";
			Child(ui.UI, "Heart");
			ui.UIBottom = Obj("UIBottom");
			ui.UIBtn = new tk2dSprite[2];
			ui.UIWindowFlg = new bool[5];
			ui.FerverIconFrame = new GameObject[3];
			for (int i = 0; i < 3; i++) {
				ui.FerverIconFrame[i] = Obj("Frame_icn" + (i + 1) + "Fever");
				ui.FerverIconFrame[i].renderer.enabled = false;
			}
			ui.AdsImobileWall = wall;
			ui.Imobileicon = Size(Obj("Imobileicon", typeof(Imobileicon)), 100, 100);
			ui.Imobileicon.SetActive(false);

			// 窓: 0 メニュー, 1 シェア, 2 図鑑 (ページ 0-2), 3 詳細, 4 進化の一覧
			ui.UIWindow = new GameObject[5];
			for (int i = 0; i < 5; i++) ui.UIWindow[i] = Obj("UIController.UIWindow" + i);
			Add<TwitterBtn>(Child(ui.UIWindow[1], "TwitterBtn"));
			ui.DetailListPage = new GameObject[3];
			for (int i = 0; i < 3; i++) {
				ui.DetailListPage[i] = Child(ui.UIWindow[2], "UIController.DetailListPage" + i);
				ui.DetailListPage[i].SetActive(false);
			}
			ui.DetailIconList = new tk2dSprite[17];
			ui.DetailIconList2 = new tk2dSprite[17];
			GameObject evoList = Size(Child(ui.UIWindow[4], "ZukanEvoList", typeof(ZukanEvoListScript)), 560, 700);
			evoList.transform.localPosition = new Vector3(320, 100, -1);
			// Icons are numbered 1 to 16 and stored at their own number, so slot 0 of both 17-long
			// arrays stays null. Icons 1-9 go on page 0 and 10-16 on page 1; page 2 gets none
			// here.
			for (int i = 1; i < 17; i++) {
				GameObject icon = Child(ui.DetailListPage[i <= 9 ? 0 : 1], "zukan_icn" + i, typeof(tk2dSprite));
				// With its collider off, the icon is left out of Host.Raycast, so a tap at its
				// place hits whatever enabled collider lies there instead.
				icon.collider.enabled = false;
				ui.DetailIconList[i] = icon.GetComponent<tk2dSprite>();
				ui.DetailIconList2[i] = Child(evoList, "evo_icn" + i, typeof(tk2dSprite)).GetComponent<tk2dSprite>();
			}
			ui.ZukanDetail = ui.UIWindow[3];
			ui.DetailAnimationList = new tk2dSpriteAnimation[16];
			for (int i = 0; i < 16; i++) {
				ui.DetailAnimationList[i] = Obj("UIController.DetailAnimationList" + i, typeof(tk2dSpriteAnimation)).GetComponent<tk2dSpriteAnimation>();
				ui.DetailAnimationList[i].clips = new[] { Clip("walk", 4, null, true), Clip("attack", 4, "endpoint") };
			}
			ui.DetailParts = new GameObject[2];
			ui.LockObj = new GameObject[2];
			MainGameWindows(ui);
			// Windows are hidden only after MainGameWindows has filled them. When this runs inside
			// Host.Build, the wake-up after the build skips inactive objects, so the windows'
			// scripts are not woken then.
			foreach (GameObject w in ui.UIWindow) w.SetActive(false);

			// The scene's Character is built by the same PrefabCharacter that the "Character"
			// prefab below uses.
			PrefabCharacter(Obj("Character")).transform.position = new Vector3(320, 500, 0);

			Host.Prefab("Character", go => PrefabCharacter(go));
			for (int i = 1; i <= 3; i++) {
				// type is declared inside the loop so each lambda keeps its own value; capturing i
				// would give every prefab i's final value, 4. With i = 2 the names are Enemy002
				// and FeverEnemy002.
				string type = "00" + i;
				Host.Prefab("Enemy" + type, go => PrefabEnemy(go, type));
				Host.Prefab("FeverEnemy" + type, go => PrefabFeverEnemy(go, type));
			}
			Host.Prefab("Change", PrefabChange);
			Host.Prefab("Fever", PrefabFever);
			Host.Prefab("plus", go => {
				go.AddComponent<tk2dSprite>();
				Child(go, "AddScore", typeof(tk2dSprite));
			});
			FillAll();
		}

		/// <summary>The Character: walk and attack clips, a sound for the attack, the child "attack" that meets enemies.</summary>
		static GameObject PrefabCharacter (GameObject go) {
			go.AddComponent<tk2dSprite>();
			Animator(go, Clip("walk", 4, null, true), Clip("attack", 4, "endpoint"));
			go.AddComponent<AudioSource>().clip = new AudioClip("attack", 0.5f);
			Character chara = go.AddComponent<Character>();
			chara.attacpoint = Size(Child(go, "attack", typeof(EventDelegater)), 60, 60);
			return go;
		}

		/// <summary>An enemy of the field: its collider off until Enemy turns it on, the death clip on "img".</summary>
		static void PrefabEnemy (GameObject go, string type) {
			go.tag = "EnemyType" + type;
			// Host leaves disabled colliders out of trigger checks and taps, so until then the
			// enemy neither meets "attack" nor can be tapped.
			Size(go, 60, 60).collider.enabled = false;
			Enemy enemy = go.AddComponent<Enemy>();
			enemy.img = Child(go, "img", typeof(tk2dSprite));
			Animator(enemy.img, Clip("death", 5, "endpoint"));
		}

		/// <summary>A fever bubble: tappable once FeverController has grown it.</summary>
		static void PrefabFeverEnemy (GameObject go, string type) {
			go.tag = "FeverEnemyType" + type;
			go.AddComponent<tk2dSprite>();
			Size(go, 100, 100).collider.enabled = false;
			go.AddComponent<FeverEnemy>();
		}

		/// <summary>The evolution show: the "Change" clip and the six result parts whose colliders it turns on.</summary>
		static void PrefabChange (GameObject go) {
			ChangeController change = go.AddComponent<ChangeController>();
			change.Handlight = new tk2dSprite[5];
			GameObject anim = Child(go, "ChangeAnimation", typeof(tk2dSprite));
			change.ChangeAnimation = Animator(anim, Clip("Change", 10, "endpoint"));
			change.ChangeAnimationSprite = anim.GetComponent<tk2dSprite>();
			change.ChangeAnimationObj = anim;
			anim.SetActive(false);
			change.ChangeResult = Child(go, "ChangeResult");
			change.ChangeResultparts = new tk2dSprite[6];
			for (int i = 0; i < 6; i++) {
				GameObject part = Child(change.ChangeResult, "ChangeResultparts" + i, typeof(tk2dSprite));
				part.collider.enabled = false;
				change.ChangeResultparts[i] = part.GetComponent<tk2dSprite>();
			}
			// FillIn comes last, so every child made above already exists and only the objects
			// FillScripts creates are moved under the copy.
			FillIn(go);
		}

		/// <summary>The bath round with its countdown, spawn rate, intro clips and result digits.</summary>
		static void PrefabFever (GameObject go) {
			FeverController fever = go.AddComponent<FeverController>();
			fever.CountTimer = 30f;
			fever.FeverEnemyPop = 0.5f;
			fever.FerverEnemyGetExp = new int[3];
			fever.Type1CountSprite = new tk2dSprite[3];
			fever.Type1Score = new tk2dSprite[3];
			fever.Type2CountSprite = new tk2dSprite[3];
			fever.Type2Score = new tk2dSprite[3];
			fever.Type3CountSprite = new tk2dSprite[3];
			fever.Type3Score = new tk2dSprite[3];
			fever.Bairitsu = new tk2dSprite[3];
			fever.AllTypeScoreSprite = new tk2dSprite[4];
			fever.Danboru = Child(go, "Danboru", typeof(tk2dSprite));
			fever.Wash = Child(go, "Wash", typeof(tk2dSpriteAnimator));
			fever.MizusibukiObj = Child(go, "Mizusibuki");
			Animator(fever.MizusibukiObj, Clip("mizushibuki", 6, "endpoint"));
			fever.MizusibukiObj.SetActive(false);
			fever.Type1 = Child(go, "Type1");
			fever.Type2 = Child(go, "Type2");
			fever.Timer = Child(go, "Timer");
			foreach (GameObject g in new[] { fever.Type1, fever.Type2, fever.Timer }) g.SetActive(false);
			fever.FeverCloseBtn = Child(go, "FeverCloseBtn");
			fever.AdViewBigCloseBtn = Child(go, "AdViewBigCloseBtn");
			// Without colliders the close buttons cannot be tapped; taps there reach whatever
			// enabled collider lies behind them.
			fever.FeverCloseBtn.collider.enabled = false;
			fever.AdViewBigCloseBtn.collider.enabled = false;
			// FeverAdMode 2 で有効にされ、MainController がタグで探す
			fever.FeverAdObj = Size(Child(go, "FeverAdView", typeof(FeverAdView)), 300, 250);
			fever.FeverAdObj.transform.localPosition = new Vector3(320, 480, 0);
			fever.FeverAdObj.tag = "FeverAdView";
			fever.FeverAdObj.SetActive(false);
			FillIn(go);
		}

		/// <summary>Fills the prefab copy's inspector references, the placeholders made its children.</summary>
		static void FillIn (GameObject go) {
			// Objects that exist before FillScripts are remembered, so only the placeholders it
			// makes count as new.
			HashSet<GameObject> before = new HashSet<GameObject>(Host.All());
			FillScripts(go);
			foreach (GameObject p in Host.All().ToArray()) {
				// Only new root objects are moved. As children of the copy, they are destroyed
				// with it, because Host destroys children along with their parent.
				if (!before.Contains(p) && p.transform.parent == null) p.transform.parent = go.transform;
			}
		}
	}
}

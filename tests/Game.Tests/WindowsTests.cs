// MainGame's windows (menu, share, help, music, offer wall, movies), the encyclopedia, the daily
// fortune (Uranai), the share bonus and the ads placed and shown with them.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests {
	public class WindowsTests {
		/// <summary>
		/// Local date as yyyyMMdd, the same format the tests read from and write to BonusNext and
		/// TwitterBonusNext.
		/// </summary>
		static string Today { get { return DateTime.Now.ToString("yyyyMMdd"); } }
		/// <summary>
		/// Read on each use so it follows the controller of the MainGame loaded most recently.
		/// </summary>
		static MainController Main { get { return Play.UI.MainController; } }

		[Fact]
		public void Windows_MenuAndShareCloseAfterActiveClosesec_HelpAndMoviesLeave_MusicSettingKept () {
			// ActiveClosesec 1 means a window closes 1 s after its close tap.
			Play.MainGame("ActiveClosesec", 1f);
			UIController ui = Play.UI;
			MainController main = Main;
			Play.Tap("UIController", "UIBtnPush", "Menu");
			// Opening the menu stops play, hides the bottom bar, shows the big banner and hides
			// the icon ad.
			Assert.False(ui.NowPlay);
			Assert.False(ui.UIBottom.activeSelf);
			Assert.True(ui.UIWindow[0].activeSelf);
			Assert.True(main.nendAdBigBanner1.shown);
			Assert.False(main.nendAdIcon.shown);
			// the close waits ActiveClosesec
			Play.Tap("UIController", "CloseView", "menu");
			// At 0.5 s the menu is still open; by 1.1 s it has closed, play has resumed and the
			// ads are back as before.
			Play.Wait(0.5f);
			Assert.True(ui.UIWindow[0].activeSelf);
			Play.Wait(0.6f);
			Assert.False(ui.UIWindow[0].activeSelf);
			Assert.True(ui.NowPlay && ui.UIBottom.activeSelf);
			Assert.False(main.nendAdBigBanner1.shown);
			Assert.True(main.nendAdIcon.shown);

			Play.Tap("UIController", "UIBtnPush", "Twitter");
			// The share window opens with its flag set and both banners shown; closing it has the
			// same 1 s delay.
			Assert.True(ui.UIWindow[1].activeSelf && ui.UIWindowFlg[1]);
			Assert.False(ui.NowPlay);
			Assert.True(main.nendAdBanner1.shown && main.nendAdBanner2.shown);
			Play.Tap("UIController", "CloseView", "twitter");
			Play.Wait(0.5f);
			Assert.True(ui.UIWindow[1].activeSelf);
			Play.Wait(0.6f);
			Assert.False(ui.UIWindow[1].activeSelf);
			Assert.False(main.nendAdBanner1.shown || main.nendAdBanner2.shown);
			Assert.True(ui.NowPlay && ui.UIBottom.activeSelf && main.nendAdIcon.shown);

			// music off, then Help: the icon ad destroyed, the tutorial loaded, the setting saved as 2
			Play.Tap("UIController", "UIBtnPush", "bgm");
			// The first bgm press mutes the music.
			Assert.True(Singleton<SoundManager>.Instance.bgm_mute);
			Play.Tap("UIController", "UIBtnPush", "Help");
			// Help destroys the icon ad, loads Tutorial and saves the muted setting as 2.
			Assert.True(main.nendAdIcon.adDestroyed);
			Assert.Equal("Tutorial", Host.LoadedLevel);
			Assert.Equal(2, PlayerPrefs.GetInt("BgmSetting"));

			// saved 2: muted on load, the next press turns it on; a movie button leaves and saves 1
			Play.MainGame("BgmSetting", 2);
			// The reload builds a new controller, so the earlier reference is dropped.
			main = Main;
			Assert.True(Singleton<SoundManager>.Instance.bgm_mute);
			Play.Tap("UIController", "UIBtnPush", "bgm");
			Assert.False(Singleton<SoundManager>.Instance.bgm_mute);
			// Leaving for a movie hides the banner and saves the music as on (1).
			Play.Tap("UIController", "moviePush", "Oitach");
			Assert.False(main.nendAdBanner.shown);
			Assert.Equal("Oitach", Host.LoadedLevel);
			Assert.Equal(1, PlayerPrefs.GetInt("BgmSetting"));
		}

		[Fact]
		public void CPIView_OpensTheOfferWallOfCpiAdMode () {
			// The log line that shows mode 0 called the Android offer wall.
			string android = "Android: com.app.ralbedor.shinrun.AdcropsCustomizeDemoActivity.adcrops()";
			// Each mode on a fresh MainGame: 0 calls the Android wall, 1 shows one i-mobile wall,
			// 2 loads GameFeat once, and 3 does none of these.
			for (int mode = 0; mode <= 3; mode++) {
				Play.MainGame("CpiAdMode", mode);
				int walls = IMobileSdkAdsUnityPlugin.Shown.Count;
				Play.Tap("UIController", "UIBtnPush", "CPIView");
				Assert.Equal(mode == 0, Play.Logged(android));
				Assert.Equal(mode == 1 ? walls + 1 : walls, IMobileSdkAdsUnityPlugin.Shown.Count);
				Assert.Equal(mode == 2 ? 1 : 0, Play.UI.GameFeatObserver.loads);
			}
			// The wall shown for mode 1 uses the wall spot id.
			Assert.Equal("YOUR_WALL_SPOT_ID", IMobileSdkAdsUnityPlugin.Shown.Last());
		}

		[Fact]
		public void Zukan_UnlockedIconsDetailLinesAnimationPagesAndLocks () {
			// Evolutions 2 and 12 unlocked, and Oitati set to 1 so the first movie lock opens.
			Play.MainGame("EvolutionType2", 1, "EvolutionType12", 1, "Oitati", 1);
			UIController ui = Play.UI;
			Play.Tap("UIController", "UIBtnPush", "Menu");
			Play.Tap("UIController", "UIBtnPush", "Zukan");
			// The encyclopedia replaces the menu window and hides the big banner.
			Assert.False(ui.UIWindow[0].activeSelf);
			Assert.True(ui.UIWindow[2].activeSelf && ui.DetailListPage[0].activeSelf);
			Assert.False(Main.nendAdBigBanner1.shown);
			// Unlocked icons show their zukan_icn picture and take taps; icon 3 is still locked
			// and takes none.
			Assert.Equal("zukan_icn2", ui.DetailIconList[2].spriteName);
			Assert.True(ui.DetailIconList[2].collider.enabled && ui.DetailIconList[12].collider.enabled);
			Assert.False(ui.DetailIconList[3].collider.enabled);

			// icon 1: its introduction only
			Play.Tap("UIController", "PushIconBtn", 1);
			Assert.True(ui.ZukanDetail.activeSelf);
			Assert.False(ui.DetailListPage[0].activeSelf);
			Assert.Equal("introduction_001", ui.SerifSprite.spriteName);
			// An icon without lines shows only its introduction, with the next arrow, line button
			// and detail button off and the detail parts hidden.
			Assert.False(ui.SerifNextObj.activeSelf || ui.SerifBtn.renderer.enabled || ui.SyousaiBtn.collider.enabled);
			Assert.False(ui.DetailParts[0].activeSelf);
			// Icon n plays animation library n - 1: index 0 for icon 1, index 11 for icon 12.
			Assert.Same(ui.DetailAnimationList[0], ui.anim.Library);
			Play.Tap("UIController", "CloseView", "DetailClose");
			Assert.False(ui.ZukanDetail.activeSelf);
			Assert.True(ui.DetailListPage[0].activeSelf);

			// icon 12: lines with voices, the detail text, the animation switch, back to page 2
			Play.Tap("UIController", "PushIconBtn", 12);
			Assert.True(ui.DetailParts[0].activeSelf && ui.DetailParts[1].activeSelf);
			Assert.Equal("evolution_serif_012a", ui.SerifSprite.spriteName);
			Assert.True(Play.Logged("audio: play evolution_voice_012a"));
			Assert.Same(ui.DetailAnimationList[11], ui.anim.Library);
			Assert.True(ui.anim.IsPlaying("walk"));
			// Taps cycle the lines b, c and back to a, each starting its own voice.
			foreach (string l in new[] { "b", "c", "a" }) {
				Play.Tap("UIController", "NextSerifTap");
				Assert.Equal("evolution_serif_012" + l, ui.SerifSprite.spriteName);
				// Last with a filter picks the newest evolution voice in the log.
				Assert.Equal("audio: play evolution_voice_012" + l, Host.Log.Last(s => s.StartsWith("audio: play evo")));
			}
			// The detail button swaps the line for the introduction and turns off the line frame,
			// the arrow and itself; the line button brings all of them back.
			Play.Tap("UIController", "SyousaiBtnTap");
			Assert.Equal("introduction_012", ui.SerifSprite.spriteName);
			Assert.False(ui.SerifWaku.collider.enabled || ui.SerifNextObj.activeSelf || ui.SyousaiBtn.collider.enabled);
			Play.Tap("UIController", "SerifBtnTap");
			Assert.Equal("evolution_serif_012a", ui.SerifSprite.spriteName);
			Assert.True(ui.SerifWaku.collider.enabled && ui.SerifNextObj.activeSelf && ui.SyousaiBtn.collider.enabled);
			// ChangeAnimation toggles between walk and attack.
			Play.Tap("UIController", "ChangeAnimation");
			Assert.True(ui.anim.IsPlaying("attack"));
			Play.Tap("UIController", "ChangeAnimation");
			Assert.True(ui.anim.IsPlaying("walk"));
			Play.Tap("UIController", "CloseView", "DetailClose");
			// Closing icon 12's detail returns to page index 1, where that icon is listed, not to
			// page 0.
			Assert.True(ui.DetailListPage[1].activeSelf);

			// the movie page: Oitati opens the first lock, PrestigeCnt the second; back shows them again
			Play.Tap("UIController", "DetailNext", 2);
			Assert.True(ui.DetailListPage[2].activeSelf);
			Assert.False(ui.DetailListPage[1].activeSelf || ui.LockObj[0].activeSelf);
			Assert.True(ui.LockObj[1].activeSelf);
			// PrestigeCnt 1 opens the second lock the next time the page is entered.
			PlayerPrefs.SetInt("PrestigeCnt", 1);
			Play.Tap("UIController", "DetailNext", 2);
			Assert.False(ui.LockObj[1].activeSelf);
			// Going back hides the movie page and shows both locks again, ready for the next
			// entry.
			Play.Tap("UIController", "DetailPrev", 2);
			Assert.True(ui.DetailListPage[1].activeSelf && ui.LockObj[0].activeSelf && ui.LockObj[1].activeSelf);
			Assert.False(ui.DetailListPage[2].activeSelf);
			// without the first unlock, forward again: its lock stays
			PlayerPrefs.SetInt("Oitati", 0);
			Play.Tap("UIController", "DetailNext", 2);
			Assert.True(ui.LockObj[0].activeSelf);
			Assert.False(ui.LockObj[1].activeSelf);
			Play.Tap("UIController", "DetailPrev", 2);
			// Two steps back reach the first page.
			Play.Tap("UIController", "DetailPrev", 1);
			Assert.True(ui.DetailListPage[0].activeSelf);

			// Closing the encyclopedia returns to the menu and its big banner.
			Play.Tap("UIController", "UIBtnPush", "ZukanClose");
			Assert.False(ui.UIWindow[2].activeSelf);
			Assert.True(ui.UIWindow[0].activeSelf && Main.nendAdBigBanner1.shown);
		}

		[Fact]
		public void ZukanEvoList_ShowsTheUnlockedAndItsDragStaysInBounds () {
			// Evolution 5 unlocked and the web icon ad in use, so the list has to hide a web view.
			Play.MainGame("EvolutionType5", 1, "IconAdMode", 2);
			UIController ui = Play.UI;
			// The evolution list opens window 4, closes window 2 and hides both icon ads.
			Play.Tap("UIController", "ZukanEvoListView");
			Assert.True(ui.UIWindow[4].activeSelf);
			Assert.False(ui.UIWindow[2].activeSelf);
			Assert.False(Main.nendAdIcon.shown || GameObject.Find("webViewObjectIcon").GetComponent<WebViewObject>().visible);
			Assert.Equal("zukan_icn5", ui.DetailIconList2[5].spriteName);
			Assert.NotEqual("zukan_icn4", ui.DetailIconList2[4].spriteName);

			Transform list = GameObject.Find("ZukanEvoList").transform;
			// A drag moves the list by its distance: 60 up takes y from 100 to 160.
			Play.Do($"drag 320 100 320 160");
			Assert.Equal(new Vector3(320, 160, -1), list.localPosition);
			// The list stops at y 299 going up and -97 going down: 299 - 899 would give -600, but
			// it ends at -97; x and z stay 320 and -1.
			Play.Do($"drag 320 160 320 900");
			Assert.Equal(299, list.localPosition.y);
			Play.Do($"drag 320 299 320 -600");
			Assert.Equal(new Vector3(320, -97, -1), list.localPosition);

			// EvoClose goes back to the encyclopedia window.
			Play.Tap("UIController", "CloseView", "EvoClose");
			Assert.False(ui.UIWindow[4].activeSelf);
			Assert.True(ui.UIWindow[2].activeSelf);
		}

		[Fact]
		public void Uranai_FirstStartOfTheDayShowsAFortuneThenNotAgainUntilTheNextDay () {
			// With no BonusNext saved, the first MainGame frame switches to Uranai and saves
			// today.
			Play.Level("MainGame");
			Host.Frame();
			Assert.Equal("Uranai", Host.LoadedLevel);
			Assert.Equal(Today, PlayerPrefs.GetString("BonusNext"));
			Uranai uranai = GameObject.Find("Uranai").GetComponent<Uranai>();
			// The fortune number is 1 to 17 and names both the sprite and the log line.
			Assert.InRange(uranai.ram, 1, 17);
			Assert.Equal("uranai" + uranai.ram, uranai.spriteimg.spriteName);
			Assert.True(Play.Logged("uranai" + uranai.ram));
			// Within 0.5 s the background has been flipped in x.
			float scale = uranai.bg.transform.localScale.x;
			Play.Wait(0.5f);
			Assert.Equal(-scale, uranai.bg.transform.localScale.x);

			// GamePlay goes back to MainGame.
			Play.Tap("Uranai", "GamePlay");
			Play.Wait(0.1f);
			Assert.Equal("MainGame", Host.LoadedLevel);
			// a resume the same day, or with a later stored day (the clock set back): stays
			Host.ApplicationPause(false);
			Host.Frame();
			// Resuming on the same day only resumes the icon ad.
			Assert.Equal(1, Main.nendAdIcon.resumed);
			// A saved date later than today also keeps MainGame.
			PlayerPrefs.SetString("BonusNext", DateTime.Now.AddDays(1).ToString("yyyyMMdd"));
			Host.ApplicationPause(false);
			Host.Frame();
			Assert.Equal("MainGame", Host.LoadedLevel);
			// a resume on the next day
			PlayerPrefs.SetString("BonusNext", DateTime.Now.AddDays(-1).ToString("yyyyMMdd"));
			Host.ApplicationPause(false);
			Host.Frame();
			Assert.Equal("Uranai", Host.LoadedLevel);
			// The fortune day is saved as today again.
			Assert.Equal(Today, PlayerPrefs.GetString("BonusNext"));
		}

		[Fact]
		public void Share_FirstOfTheDayGivesTheBonus_TheServerTextGoesEscapedIntoTheTweet_FortuneSharesSendItsNumber () {
			Play.MainGame("CharacterID", "003");
			DataManager data = GameObject.Find("DataManager").GetComponent<DataManager>();
			Play.Tap("UIController", "UIBtnPush", "Twitter");
			// The first share of the day sets TwitterBonus and saves today as TwitterBonusNext.
			Play.Tap("TwitterBtn", "sendTwitter", "twitter");
			Play.Wait(0.1f);
			Assert.True(data.TwitterBonus);
			Assert.Equal(Today, PlayerPrefs.GetString("TwitterBonusNext"));
			// The tweet text is form-encoded into the intent link: spaces become + and # becomes
			// %23.
			Assert.Equal("https://twitter.com/intent/tweet?&text=Character+003+says+hello+%23game", Application.openedURLs.Single());
			Dictionary<string, string> form = Example.Levels.Server.ShareForms.Last();
			// The main share sends com 0 with the character id and no fortune number.
			Assert.Equal("0", form["com"]);
			Assert.Equal("003", form["CharacterID"]);
			Assert.False(form.ContainsKey("uranai"));
			// a second share that day: the tweet, no bonus
			data.TwitterBonus = false;
			Play.Tap("TwitterBtn", "sendTwitter", "twitter");
			Play.Wait(0.1f);
			Assert.False(data.TwitterBonus);
			Assert.Equal(2, Application.openedURLs.Count);

			// the fortune: both share buttons of the Uranai level send its number
			Host.LoadLevel("Uranai");
			Host.Frame();
			int ram = GameObject.Find("Uranai").GetComponent<Uranai>().ram;
			// Both share buttons in Uranai send the fortune number; the UranaiTwitter button marks
			// its form with com 1.
			Play.Tap("TwitterBtn", "sendTwitter", "uranai");
			Play.Wait(0.1f);
			Assert.Equal(ram.ToString(), Example.Levels.Server.ShareForms.Last()["uranai"]);
			Assert.EndsWith("fortune+" + ram + "+%23game", Application.openedURLs.Last());
			Play.Tap("UranaiTwitter", "sendTwitter", "uranai");
			Play.Wait(0.1f);
			form = Example.Levels.Server.ShareForms.Last();
			Assert.Equal("1", form["com"]);
			Assert.Equal(ram.ToString(), form["uranai"]);
			Assert.Equal("https://twitter.com/intent/tweet?&text=fortune+" + ram + "+%23game", Application.openedURLs.Last());
			// The tweet text was fetched from the server's Android text page.
			Assert.Contains(Example.Levels.Server.Requests, r => r.Contains("api.example/busuikusei/twitter/str_android.php"));
		}

		[Fact]
		public void IconAd_PlacedFromAdIconBase2ByIconAdMode_HiddenAndShownWithTheMenu () {
			// AdIconBase2: x 520 to 620, y 830 to 930 on a 640x960 screen
			object[] prefs = { "DpiRatio", 1.5f, "Device", "Mobile", "ActiveClosesec", 0f };
			Play.MainGame(prefs.Concat(new object[] { "IconAdMode", 1 }).ToArray());
			iMobile.AdView view = iMobile.Views[Main.adimobileicon.adViewAndroidId];
			Assert.Equal("imobicon", Main.TargetIconBase.tag);
			// Each value is the screen bounds times 1.5: left 520 gives 780, top 960 - 930 = 30
			// gives 45, and the 100-unit size gives 150.
			Assert.Equal(new[] { 780, 45, 150, 150 }, new[] { view.left, view.top, view.width, view.height });
			Assert.True(view.shown);
			Play.Tap("UIController", "UIBtnPush", "Menu");
			// The menu hides the icon ad and closing it shows the ad again.
			Assert.False(view.shown);
			Play.Tap("UIController", "CloseView", "menu");
			Assert.True(view.shown);

			Play.MainGame(prefs.Concat(new object[] { "IconAdMode", 2 }).ToArray());
			WebViewObject web = GameObject.Find("webViewObjectIcon").GetComponent<WebViewObject>();
			Assert.Equal("webicon", Main.TargetIconBase.tag);
			// The icon size is 100 × 1.5 = 150.
			Assert.EndsWith("&device=Mobile&iconsize=150", web.url);
			// The web view margins are unscaled: left 520, top 30, right 640 - 620 = 20, bottom
			// 830.
			Assert.Equal(new[] { 520, 30, 20, 830 }, new[] { web.left, web.top, web.right, web.bottom });
			Assert.True(web.visible);
			Play.Tap("UIController", "UIBtnPush", "Menu");
			Assert.False(web.visible);
			Play.Tap("UIController", "CloseView", "menu");
			Assert.True(web.visible);
			// only one icon view while it lives
			Main.adwebviewicon.WebIconDisp();
			Assert.Single(Host.All(), g => g.name == "webViewObjectIcon");

			// 0: the nend icon; 3: one of the three at random; any other: the nend icon
			foreach (int mode in new[] { 0, 3, 4 }) {
				// Counted first so a mode 3 pick of imobicon shows as exactly one new view.
				int views = iMobile.Views.Count;
				Play.MainGame("IconAdMode", mode);
				string tag = Main.TargetIconBase.tag;
				Assert.Contains(tag, mode == 0 ? new[] { "AdIcon" } : mode == 3 ? new[] { "Adicon2", "imobicon", "webicon" } : new[] { "Adicon2" });
				Assert.Equal(tag == "imobicon" ? views + 1 : views, iMobile.Views.Count);
				// The web view object exists only when webicon is picked; the nend icon and banner
				// show in every mode.
				Assert.Equal(tag == "webicon", GameObject.Find("webViewObjectIcon") != null);
				Assert.True(Main.nendAdIcon.shown && Main.nendAdBanner.shown);
			}
		}

		[Fact]
		public void BackKey_ShowsTheWallOnAndroidOnly () {
			Play.MainGame();
			int walls = IMobileSdkAdsUnityPlugin.Shown.Count;
			Input.SetKey(KeyCode.Escape);
			Host.Frame();
			// On Android, Escape shows one wall using the wall spot id.
			Assert.Equal(walls + 1, IMobileSdkAdsUnityPlugin.Shown.Count);
			Assert.Equal("YOUR_WALL_SPOT_ID", IMobileSdkAdsUnityPlugin.Shown.Last());
			// On iPhone, Escape shows nothing.
			Application.platform = RuntimePlatform.IPhonePlayer;
			Input.SetKey(KeyCode.Escape);
			Host.Frame();
			Assert.Equal(walls + 1, IMobileSdkAdsUnityPlugin.Shown.Count);
		}

		[Fact]
		public void FeverAd_BigBannerOrAdViewAfterBigBanasec_OrTheInterstitial () {
			for (int mode = 0; mode <= 2; mode++) {
				// BigBanasec 2 delays the big ad by 2 s; version 103 goes into the web ad's link.
				Play.MainGame("FeverAdMode", mode, "BigBanasec", 2f, "version", "103");
				MainController main = Main;
				Play.Tap("UIController", "UIBtnPush", "Fever");
				FeverController fever = GameObject.Find("Fever").GetComponent<FeverController>();
				// The fever round swaps the bottom banner for banner 2 and the fever icon ad and
				// lights the first icon frame.
				Assert.False(main.nendAdBanner.shown);
				Assert.True(main.nendAdBanner2.shown && main.nendAdIconFever.shown);
				Assert.True(Play.UI.FerverIconFrame[0].renderer.enabled);
				// Mode 0 adds a NendAdBanner to big banner 2; mode 2 switches on the web ad
				// object.
				Assert.Equal(mode == 0, main.nendAdBigBanner2.GetComponent<NendAdBanner>() != null);
				Assert.Equal(mode == 2, fever.FeverAdObj.activeSelf);
				int shown = IMobileSdkAdsUnityPlugin.Shown.Count;
				// the round ends: the end message, then the ad
				Assert.True(Play.Until(() => Play.Logged("nend === 300 250 show") || IMobileSdkAdsUnityPlugin.Shown.Count > shown, 40f));
				Assert.False(main.nendAdIconFever.shown);
				// Mode 1 shows the interstitial; the big close button never turns on.
				if (mode == 1) {
					Assert.Equal("YOUR_INTERSTITIAL_SPOT_ID", IMobileSdkAdsUnityPlugin.Shown.Last());
					Play.Wait(2.1f);
					Assert.False(fever.AdViewBigCloseBtn.collider.enabled);
					continue;
				}
				WebViewObject web = mode == 2 ? GameObject.Find("webViewObjectFeverAdView").GetComponent<WebViewObject>() : null;
				NendAdBanner big = main.nendAdBigBanner2.GetComponent<NendAdBanner>();
				// The big ad and its close button appear between 1.9 and 2.1 s, that is after
				// BigBanasec, placed at z -30.
				Play.Wait(1.9f);
				Assert.False(mode == 0 ? big.shown : web.visible);
				Assert.False(fever.AdViewBigCloseBtn.collider.enabled);
				Play.Wait(0.2f);
				Assert.True(mode == 0 ? big.shown : web.visible);
				Assert.True(fever.AdViewBigCloseBtn.collider.enabled);
				Assert.Equal(-30, fever.AdViewBig.transform.localPosition.z);
				if (mode == 2) {
					// FeverAdView: x 170 to 470, y 355 to 605
					Assert.Equal(new[] { 170, 355, 170, 355 }, new[] { web.left, web.top, web.right, web.bottom });
					// The link carries os=android and the saved version.
					Assert.Equal("http://backend.example/busuikusei/feveradview.php?os=android&version=103", web.url);
				}
				// Closing hides the big ad and its view and removes the NendAdBanner component.
				Play.Tap("Fever", "CloseAdBigView");
				Assert.False(mode == 0 ? big.shown : web.visible);
				Assert.False(fever.AdViewBig.activeSelf);
				Assert.Null(main.nendAdBigBanner2.GetComponent<NendAdBanner>());
			}
		}
	}
}

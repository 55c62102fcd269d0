// Levels Opening, Title and Tutorial: the story and its description pages, the title screen with its
// settings fetch and ads, and the tutorial pages.
using UnityEngine;

namespace Example {
	public static partial class Levels {
		static void Level_opening () {
			MainCamera();
			Sound();
			Opening op = Obj("Opening", typeof(Opening)).GetComponent<Opening>();
			op.opening = Obj("Opening.opening");
			op.description = Obj("Opening.description");
			op.description.SetActive(false);
			// the next button waits, grey and off, for the first page's narration
			op.nextbtn = Child(op.description, "Opening.nextbtn", typeof(tk2dSprite)).GetComponent<tk2dSprite>();
			op.nextbtn.color = Color.gray;
			op.nextbtn.collider.enabled = false;
			op.des_scene = new Opening.DescriptionScene();
			op.des_scene.text = Child(op.description, "Opening.des_scene.text", typeof(tk2dSprite)).GetComponent<tk2dSprite>();
			op.des_scene.text.spriteName = "op2_narration1";
			// the clips the story plays by name
			op.first = new Opening.First();
			op.first.show = Animator(Obj("Opening.first.show"), Clip("Fryingpan", 4, null, true), Clip("FallSmallUsagiBg", 4, null, true));
			op.first.small_usagi = Animator(Obj("Opening.first.small_usagi"), Clip("FallSmallusagi", 4), Clip("TreatmentSmallUsagi", 4, null, true), Clip("SmalToBigUsagi", 4));
			op.first.effect_smoke = Animator(Obj("Opening.first.effect_smoke"), Clip("Smoke", 4, null, true));
			op.first.effect_light = Animator(Obj("Opening.first.effect_light"), Clip("Light", 4, null, true));
			op.second = new Opening.Second();
			op.second.background = Animator(Obj("Opening.second.background"), Clip("SecondBg1", 4, null, true), Clip("SecondBg2", 4, null, true));
			FillAll();
		}

		static void Level_title () {
			MainCamera();
			TitleController title = Obj("Title", typeof(TitleController)).GetComponent<TitleController>();
			title.LoadXml = Obj("LoadXml", typeof(LoadXml));
			// the header view hangs below the top edge, where Awake puts its parent
			title.AdWebViewHeader = Obj("AdWebViewHeader");
			title.HeaderView = Size(Child(title.AdWebViewHeader, "HeaderView", typeof(AdWebViewHeader)), 640, 100);
			title.HeaderView.transform.localPosition = new Vector3(0, -50, 0);
			// the ad window waits off screen, where AdView.close puts it back
			title.AdWindow = Obj("AdWindow");
			title.AdWindow.transform.position = new Vector3(-658, 425, -12);
			title.AdView = Size(Child(title.AdWindow, "AdView", typeof(AdView)), 560, 700);
			title.AdView.collider.enabled = false;
			title.AdView.GetComponent<AdView>().AdWindow = title.AdWindow;
			FillAll();
		}

		static void Level_tutorial () {
			TutorialController tut = Obj("Tutorial", typeof(TutorialController)).GetComponent<TutorialController>();
			tut.Sprite = Obj("Tutorial.Sprite", typeof(tk2dSprite)).GetComponent<tk2dSprite>();
			tut.Sprite.spriteName = "tutrial01";
			tut.NextBtn = Obj("NextBtn");
			tut.PrevBtn = Obj("PrevBtn");
			tut.CloseBtn = Obj("CloseBtn");
			tut.PrevBtn.SetActive(false);
			tut.CloseBtn.SetActive(false);
			FillAll();
		}
	}
}

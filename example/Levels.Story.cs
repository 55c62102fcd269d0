// Levels of the story: Oitach (backstory), endingMiddle (week 2 and 3 captions), Ending with its
// credits (Endroll), and Test, the level of the TestMy/TestEnemy prototypes and the blinking pakupaku.
using UnityEngine;

namespace Example {
	public static partial class Levels {
		static void Level_oitach () {
			Obj("Oitach", typeof(Oitach));
			FillAll();
		}

		static void Level_endingmiddle () {
			endingMiddle em = Obj("endingMiddle", typeof(endingMiddle), typeof(AudioSource)).GetComponent<endingMiddle>();
			// Four voices a set (placeholders filled below); the characters start hidden.
			Set(em, "round1Sound", new AudioClip[4]);
			Set(em, "round2Sound", new AudioClip[4]);
			foreach (string id in new[] { "014", "015", "016" }) {
				GameObject ch = Obj("char" + id);
				ch.SetActive(false);
				Set(em, "char" + id, ch);
			}
			FillAll();
		}

		static void Level_ending () {
			Ending ending = Obj("Ending", typeof(Ending)).GetComponent<Ending>();
			// The credits wait inactive until Ending hands over; the first picture is already set.
			GameObject roll = Obj("Endroll", typeof(Endroll));
			roll.SetActive(false);
			ending.Endroll = roll;
			Fill(roll.GetComponent<Endroll>());
			roll.GetComponent<Endroll>().Picture.SetSprite("stage12_endroll_picture1");
			FillAll();
		}

		static void Level_test () {
			MainCamera();
			GameObject my = Size(Obj("TestMy", typeof(TestMy)), 100, 100);
			my.transform.position = new Vector3(300, 400, 0);
			GameObject enemy = Size(Obj("TestEnemy", typeof(TestEnemy)), 100, 100);
			enemy.transform.position = new Vector3(300, 600, 0);
			enemy.GetComponent<TestEnemy>().player = my;
			Obj("pakupaku", typeof(pakupaku));
			FillAll();
		}
	}
}

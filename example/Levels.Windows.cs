// Levels Uranai (the daily fortune with its two share buttons) and what MainGame's encyclopedia
// detail needs beyond the placeholders.
using UnityEngine;

namespace Example {
	public static partial class Levels {
		static void Level_uranai () {
			MainCamera();
			GameObject uranai = Obj("Uranai", typeof(Uranai));
			Add<UranaiTwitter>(Obj("UranaiTwitter")).UranaiObj = uranai;
			// TwitterBtn's "uranai" share finds the Uranai object; on a day whose share bonus is still
			// open it also looks for MainGame's DataManager, which this level has not
			Obj("TwitterBtn", typeof(TwitterBtn));
			FillAll();
		}

		/// <summary>MainGame: the detail window's parts, hidden until a character's detail opens them.</summary>
		static void MainGameWindows (UIController ui) {
			for (int i = 0; i < ui.DetailParts.Length; i++) {
				ui.DetailParts[i] = Child(ui.ZukanDetail, "DetailParts" + i);
				ui.DetailParts[i].SetActive(false);
			}
		}
	}
}

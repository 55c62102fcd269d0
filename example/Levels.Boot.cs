// Levels Boot: the first level (a camera and a BootController, with the push component).
using UnityEngine;

namespace Example {
	public static partial class Levels {
		static void Level_boot () {
			MainCamera();
			Obj("BootController", typeof(BootController), typeof(ANDPushNotification));
			FillAll();
		}
	}
}

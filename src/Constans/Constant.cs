using UnityEngine;

namespace Constans
{
	/// <summary>
	/// Left and Right index the two stages, and MaxNum is their count.
	/// </summary>
	public class Stage
	{
		public const int Left = 0;
		public const int Right = 1;
		public const int MaxNum = 2;

		public const string KeyLock = "KeyLock";
		public const string TV = "TV";
		public const string Coat = "Coat";
		public const string Menu = "Menu";
		public const string LeftBusu = "LeftBusu";
		public const string RightBusu = "RightBusu";

		/// <summary>
		/// This is one static value for the whole process. It is not saved, so it resets on every
		/// launch.
		/// </summary>
		static int stage_state;
		
		public static void SetStageState (int arg_stage_state) {
			stage_state = arg_stage_state;
		}
		public static int GetStageState () {
			return stage_state;
		}
	}
	/// <summary>
	/// Each button is its own bit, so several can be ORed into one mask: BTN3 | BTN5 is 8 | 32 =
	/// 40.
	/// </summary>
	public class Btn
	{
		public const int BTN0 = 1 << 0;
		public const int BTN1 = 1 << 1;
		public const int BTN2 = 1 << 2;
		public const int BTN3 = 1 << 3;
		public const int BTN4 = 1 << 4;
		public const int BTN5 = 1 << 5;
		public const int BTN6 = 1 << 6;
		public const int BTN7 = 1 << 7;
		public const int BTN8 = 1 << 8;
		public const int BTN9 = 1 << 9;
	}

	/// <summary>
	/// These are plain distinct values, not bits, so they cannot be combined.
	/// </summary>
	public class SelectMode
	{
		public const int Multiple = 1;
		public const int Single = 2;
		public const int Switch = 3;
	}

	public class UnlockLv
	{
		public const int UnlockHarvestLv = 5;
		public const int UnlockMiniGameLv = 9;
		public const int UnlockExpItemPoint = 5;
	}

	/// <summary>
	/// AID and VERSION are the aid and version values written into the header URL.
	/// </summary>
	public class APPLI
	{
		/// <summary> 基本URL </summary>
		public const string BASEURL = "http://backend.example/busuikusei/";
		
		/// <summary> モバクリのURL </summary>
		public const string BASEBANAURL = "http://backend.example/ap_bana/";

		/// <summary> aid </summary>
		public const string AID = "10058";

		/// <summary> バージョン </summary>
		public const string VERSION = "103";

		/// <summary> OS </summary>
		public const string OS = "os=android";

		/// <summary> twitteronの用 </summary>
		public const string TWITTEROS = "android";

		/// <summary> ツイッターボーナス加算 </summary>
		public const int TWITTERBOUNUS = 1;

		/// <summary> Kii用のOS </summary>
		public const string BUNDLEOS = "Android";
	}
}

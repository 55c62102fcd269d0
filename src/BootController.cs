/*
 * Chooses the first scene on start-up and, on a launch where no "Dpi" key is stored yet, records
 * display details for later scenes. Awake reads the Android display metrics and saves the density,
 * a scale ratio and a "Tablet" or "Mobile" label (a diagonal above 6.5 inches counts as tablet) in
 * PlayerPrefs. Then it calls Boot, which reads two PlayerPrefs flags and loads Opening, ending or
 * Title.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

	
public class BootController : MonoBehaviour {

	DBG dbg;


	public SimpleSQL.SimpleSQLManager DBManager;
    UserData_Query UserData_Query;

	void Awake ()
	{
		// Dpi is only written by GetDispInfo, so the measurement repeats on each launch until one
		// finishes it, and is skipped after that.
		if (!PlayerPrefs.HasKey ("Dpi")) {
			GetDispInfo ();
		}


		Boot();
	}
	

		
	void Boot ()
	{
		//初めての起動か見るためにopeningを参照
		if (PlayerPrefs.GetInt ("opening") == 0) {
			// GetInt returns 0 for a missing key, so a fresh install where "opening" was never set
			// goes to Opening before the ending flag is even read.
			Application.LoadLevel ("Opening");
		}
		else if(PlayerPrefs.GetInt("EndingStat") == 1)
		{
			// Reached only when "opening" is nonzero; EndingStat must be exactly 1, and any other
			// value falls through to Title.
			Application.LoadLevel ("ending");
		}
		else
		{ 
			Application.LoadLevel("Title");
		}
	}
	

	void Update (){
	}

	private void GetDispInfo()
	{
		float dpiratio;
		// 該当クラスの変数を作成
		AndroidJavaObject aso_DisplayMetrics;
		// AndroidJavaClassを使用
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
 
        // 取得した値を格納する場所
		aso_DisplayMetrics = new AndroidJavaObject("android.util.DisplayMetrics"); 
        // 現在のActivityへの参照を取得
		AndroidJavaObject aso_Activity = jc.GetStatic<AndroidJavaObject>("currentActivity");
			if (aso_Activity == null)
			{
				Debug.Log("aso_Activity object no found!");
			}
			AndroidJavaObject aso_WindowManager = aso_Activity.Call<AndroidJavaObject>("getWindowManager");
			if (aso_WindowManager == null)
			{
				Debug.Log("aso_Window Manager object not found!");
			}
			AndroidJavaObject aso_Display =
				aso_WindowManager.Call<AndroidJavaObject>("getDefaultDisplay");
			if (aso_Display == null)
			{
				Debug.Log("aso_Display object not found!");
			}
        // 画面情報が格納されたdmを扱える状態になった
			if (aso_Activity != null && aso_WindowManager != null && aso_Display != null)
			{
					// 現在の画面情報を取得・格納
					aso_Display.Call("getMetrics", aso_DisplayMetrics);
					// dmクラスから現在のdpiを取得
					int dpi = aso_DisplayMetrics.Get<int>("densityDpi");
					// switch文で分岐
					switch(dpi)
					{
						case 120: // 端末のdpiが120のとき
							// The ratio is roughly 160 divided by the density, e.g. 320 dpi gives
							// 160 / 320 = 0.5; it is only stored here, not applied.
							dpiratio = 1.333f;
							break;
						case 160: // 端末のdpiが160のとき
							dpiratio = 1.000f;
							break;
						case 240: // 端末のdpiが240のとき
							dpiratio = 0.666f;
							break;
						case 320: // 端末のdpiが320のとき
							dpiratio = 0.500f;
							break;
						case 480: // 端末のdpiが480のとき
							dpiratio = 0.333f;
							break;
						// A density not listed, such as 400, gets the same ratio as 160 dpi.
						default: // 上記に当てはまらなかったとき
							dpiratio = 1.000f;
							break;
					}
					PlayerPrefs.SetInt("Dpi",dpi);
					PlayerPrefs.SetFloat("DpiRatio",dpiratio);
					// dmクラスから画面横幅を取得(ピクセル単位)
					int width = aso_DisplayMetrics.Get<int>("widthPixels");
					// dmクラスから画面高さを取得(ピクセル単位)
					int height = aso_DisplayMetrics.Get<int>("heightPixels");
					// dmクラスから横方向のdpiを取得
					float xdpi = aso_DisplayMetrics.Get<float>("xdpi");
					// dmクラスから縦方向のdpiを取得
					float ydpi = aso_DisplayMetrics.Get<float>("ydpi");
		
					// 横幅のInch単位での長さを算出(ピクセル / DPI = Inch)
					float i_width = width / xdpi;
					// 高さのInch単位での長さを算出
					float i_height = height / ydpi ;
		 
					// 横幅と高さからデバイスの物理大きさを算出する。
					double figure = Mathf.Sqrt(i_width * i_width + i_height * i_height);
					// スマホ・タブレットで分岐する。
					if (figure > 6.5)
					{
						// figureの値が6.5より大きかったら（タブレットだったら）
						PlayerPrefs.SetString("Device","Tablet");
					}
					else
					{
						// figure <= 6.5だったら（スマートフォンだったら）
						PlayerPrefs.SetString("Device","Mobile");
					}
			}
	}
}

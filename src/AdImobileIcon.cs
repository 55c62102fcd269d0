/*
 * Places an i-Mobile icon ad over the scene object named AdIconBase2. ImobileIconOn turns that
 * object's renderer bounds into screen pixels, scaled by the saved DpiRatio, then creates the
 * Android icon view and shows it. The returned view id is kept in adViewAndroidId, which Show,
 * Hide and DestroyHide all use, so ImobileIconOn must run before them. When the saved Device value
 * is Tablet, the tablet media and spot ids replace the phone ones.
 */
using UnityEngine;

public class AdImobileIcon : MonoBehaviour {

	public int adViewAndroidId;

	private GameObject Adobject;
	private int iconsize;
	private int Dpi;

	private float IconRatio;
	private bool Tablet;
	public int publisherId;
	public int mediaId;
	public int spotId;
	public int mediaIdTab;
	public int spotIdTab;
	private int left;
	private int top;
	private int right;
	private int bottom;
	private int width;
	private int height;

	void Awake () {	

	}
		
	public void ImobileIconOn () {
		
		// PlayerPrefs.GetFloat returns 0 when DpiRatio was never saved, and every coordinate and
		// the icon size would then be 0.
		IconRatio = PlayerPrefs.GetFloat ("DpiRatio");
		if (PlayerPrefs.GetString ("Device") == "Tablet") {
			mediaId = mediaIdTab;
			spotId = spotIdTab;
		}
		Adobject = GameObject.Find ("AdIconBase2");
		left   = (int)(Camera.main.WorldToScreenPoint(new Vector3(Adobject.renderer.bounds.min.x, 0, 0)).x * IconRatio);
		top    = (int)(Camera.main.WorldToScreenPoint(new Vector3(0, Adobject.renderer.bounds.max.y, 0)).y * IconRatio);
		right  = (int)(Camera.main.WorldToScreenPoint(new Vector3(Adobject.renderer.bounds.max.x, 0, 0)).x * IconRatio);
		bottom = (int)(Camera.main.WorldToScreenPoint(new Vector3(0, Adobject.renderer.bounds.min.y, 0)).y * IconRatio);
		// WorldToScreenPoint measures y up from the bottom edge, so top is flipped into a distance
		// from the top edge. For example, a screen height of 800, a ratio of 1 and a bounds top at
		// y 700 give top = 100.
		top    = (int) ((Screen.height * IconRatio) - top);
		
		// The icon is square, and its side is the scaled on-screen width of AdIconBase2.
		iconsize = right-left;
		Debug.Log("aso__imobileiconsize"+iconsize);
		iMobileIconParams_Android option = new iMobileIconParams_Android ();
		option.iconNumber 		    = 1;
		option.iconSize             = iconsize;                 // 見本サイズ:のサイズ 120
		option.iconGravity          = "CENTER";             // 配置 (LEFT / CENTER / RIGHT)
		option.iconSpaceMargin      = -20;                    // アイコン内部マージン ※ 欠番- 1指定で非表示
		option.iconMarginLeft       = -17;                    // 左外部マージン ※ アイコンを左右のどちらかに寄せる場合に使用する
		option.iconMarginTop        =  0;                     // 上部外部マージン
		option.iconMarginRight      =  0;                     // 右外部マージン ※ アイコンを左右のどちらかに寄せる場合に使用する
		option.iconMarginBottom     =  0;                     // 下部外部マージン
		option.iconJustify          = false;
		option.iconTitleEnable      = false;                 // アイコンタイトルの表示の有無の指定
	// 作成
		adViewAndroidId = iMobile.createIMobileAdIconView_Android (mediaId, spotId, left, top, iconsize, iconsize, option );
		Debug.Log("aso__adViewAndroidId"+adViewAndroidId);
	// 表示
		iMobile.showIMobileAdView (adViewAndroidId);
	}


	public void Show () {


		iMobile.showIMobileAdView (adViewAndroidId);
	}

	public void Hide () {
		iMobile.hideIMobileAdView (adViewAndroidId);
	}

	public void DestroyHide () {
		iMobile.hideIMobileAdView (adViewAndroidId);
		// Destroy(this) removes only this component, not its GameObject, after the ad view has
		// been hidden.
		Destroy (this);
	}
}

/*
 * Places one icon ad over this object's on-screen area. Awake reads the DPI ratio and device type
 * from PlayerPrefs and swaps in the tablet IDs when needed. Start turns the renderer bounds into
 * scaled screen pixels, then creates and shows the ad view, keeping its ID in adViewAndroidId2.
 * The two public methods show or hide that same view by that ID.
 */
using UnityEngine;

public class Imobileicon : MonoBehaviour {


	public int adViewAndroidId2;							// 【Android用】広告枠作成後に、広告枠の判別IDを格納
	private int iconsize;									// アイコンのサイズ
	private int Dpi;										// Android端末サイズを格納
	private float IconRatio;                                // Dpi比
	private bool Tablet;                                    // 端末がタブレットか
	public int	mediaId;									// メディアID
	public int	spotId;										// スポットID
	public int	mediaIdTab;									// メディアID（アイコン用）Tab
	public int	spotIdTab;									// スポットID（アイコン用）Tab
	public GameObject Adobject;                             // アイコンを配置するオブジェクト

	private int left;
	private int top;
	private int right;
	private int bottom;
	private int width;
	private int height;

	void Awake () {
		Debug.Log ("dasdsadasd");
		this.Adobject = gameObject;
		// GetFloat returns 0 when the key is missing, and every coordinate computed in Start would
		// then be 0.
		IconRatio = PlayerPrefs.GetFloat ("DpiRatio");

		if (PlayerPrefs.GetString ("Device") == "Tablet") {
			this.mediaId = mediaIdTab;
			this.spotId = spotIdTab;
		}

	}
	void Start () {
		left 	= (int)(Camera.main.WorldToScreenPoint(new Vector3(Adobject.renderer.bounds.min.x,0,0)).x * IconRatio);
		top  	= (int)(Camera.main.WorldToScreenPoint(new Vector3(0,Adobject.renderer.bounds.max.y,0)).y * IconRatio);
		right	= (int)(Camera.main.WorldToScreenPoint(new Vector3(Adobject.renderer.bounds.max.x,0,0)).x * IconRatio);
		bottom	= (int)(Camera.main.WorldToScreenPoint(new Vector3(0,Adobject.renderer.bounds.min.y,0)).y * IconRatio);
		// Screen y counts up from the bottom, so top is turned into a distance from the top edge.
		// For example, height 960, ratio 1 and a top edge at y 900 give 60.
		top		= (int)(Screen.height * IconRatio - top);

		// Only the width is measured, and it is passed as both the icon's width and its height.
		iconsize= right-left;

		
		// 広告枠を作成するiconViewインスタンス オプション広告枠オブジェクトを作成
		iMobileIconParams_Android param = new iMobileIconParams_Android();
		param.iconNumber = 1;				// アイコンを表示する数
		param.iconSize = iconsize;			// アイコン広告サイズ
		param.iconGravity = "CENTER";		// アイコン広告の横揃え
		param.iconSpaceMargin = -20;			// アイコン広告同士のスペース
		param.iconMarginLeft = -17;			// 左側のオフセットマージン
		param.iconMarginTop = 0;			// 上側のオフセットマージン
		param.iconMarginRight = 0;			// 右側のオフセットマージン
		param.iconMarginBottom = 0;			// 下側のオフセットマージン
		param.iconJustify = false;			// 左右均等に配置するフラグ
		param.iconTitleEnable = false;		// タイトルを表示するフラグ


		// 広告枠IDを受け取る
		this.adViewAndroidId2 = iMobile.createIMobileAdIconView_Android(mediaId, spotId, left, top, iconsize, iconsize, param);
		
		// 広告枠を表示する
		iMobile.showIMobileAdView(adViewAndroidId2);
	}

	void Update () {
	
	}

	/// <summary>
	/// Uses the ID stored in Start, so it must not be called before Start has run.
	/// </summary>
	public	void	ImobileiconView(){
		// 広告枠を表示する
		iMobile.showIMobileAdView(this.adViewAndroidId2);
	}

	public	void	ImobileiconHide(){
		// 広告枠を非表示にする
		iMobile.hideIMobileAdView(this.adViewAndroidId2);
	}

}

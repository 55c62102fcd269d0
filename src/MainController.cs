/*
 * Switches ads and scenes for a scene. Start and ADBoot read the IconAdMode preference to choose
 * the active icon provider, retag TargetIconBase and trigger the matching icon object. Many thin
 * public wrappers let callers show, hide or destroy banner, icon and fever ads. Start and the
 * resume branch of OnApplicationPause share ableDisplay, which compares today's date with the
 * BonusNext preference; on a new day they store today and load the Uranai scene.
 */
using UnityEngine;
using System.Collections;
using System;

public class MainController : MonoBehaviour {
	public NendAdIcon nendAdIcon;			// ns nend アイコンインスタンス
	public NendAdIcon nendAdIconFever;			// ns nend アイコンインスタンス

	public NendAdBanner nendAdBigBanner1;	// ns nend バナー1インスタンス
	public GameObject	nendAdBigBanner2;	// ns nend バナー2ゲームオブジェクト

	public NendAdBanner nendAdBanner;		// ns nend バナーインスタンス
	public NendAdBanner nendAdBanner1;		// ns nend バナーインスタンス
	public NendAdBanner nendAdBanner2;		// ns nend バナーインスタンス

	public GameObject AdsImobile;           // imobile インスタンス
	public AdImobileIcon AdImobileIcon;     // アドイモバイルアイコンクラスのインスタンス

	public GameObject  AdsImobileWall;         // アドイモバイル動画広告

	private string nowtime;
	private string bonusnext;

	public GameObject  TargetIconBase;					// アイコン広告を格納しているオブジェクト
	public 	AdImobileIcon		adimobileicon;			// アドイモバイルアイコンクラスのインスタンスを格納する変数
	public 	AdWebViewIcon		adwebviewicon;			// 自社アイコン広告クラスのインスタンスを格納する変数

	public GameObject FeverAdViewObj;
	public FeverAdView FeverAdView;
	// Use this for initialization
	void Awake () {
	}
	
	void Start () {
		IconController();	// アイコン広告出し分け

		// ボーナスタイム画面かチェック
		if(ableDisplay()){
			// Storing today before loading makes ableDisplay return false for the rest of the day,
			// so the jump happens at most once per day.
			PlayerPrefs.SetString("BonusNext", DateTime.Now.ToString("yyyyMMdd"));
    		Application.LoadLevel("Uranai");   // ボーナス画面へ飛ぶ
		}

	}
	
	void Update () {
		if(Application.platform == RuntimePlatform.Android){
			// GetKeyDown is true only on the frame the key goes down, so WallShow is sent once per
			// press.
			if (Input.GetKeyDown(KeyCode.Escape)){
				AdsImobileWall.SendMessage("WallShow");
			}
		}
	}

	/// <summary>
	/// This is a coroutine, so it runs only when started with StartCoroutine; it reruns icon
	/// selection half a second later.
	/// </summary>
	public	IEnumerator	ADBoot(){
		yield return new WaitForSeconds(0.5f);
		IconController();
	}

	// アイコン広告出し分け
	private void IconController() {
		Debug.Log("dev__IconAdMode"+PlayerPrefs.GetInt("IconAdMode"));
		// GetInt returns 0 for a missing key, so a fresh install takes case 0. Any value outside 0
		// to 3 falls to default.
		switch (PlayerPrefs.GetInt("IconAdMode")){

		case 0:
			this.TargetIconBase.tag = "AdIcon";
			Debug.Log("dev__NendIconOn");
			break;
		
		case 1:
			TargetIconBase.tag = "imobicon";
			// SendMessage calls ImobileIconOn by name and logs an error if no component on that
			// object has it. Case 3 calls the same method directly.
			adimobileicon.SendMessage("ImobileIconOn");
			Debug.Log ("dev__ImobileIconOn");
			break;
		
		case 2:
			TargetIconBase.tag = "webicon";
			adwebviewicon.SendMessage("WebIconDisp");
			Debug.Log ("dev__WebIconOn");
			break;

		case 3:
			// Integer Random.Range excludes the max, giving 0, 1 or 2 with equal odds, one for
			// each provider case below.
			int rand = UnityEngine.Random.Range (0, 3);
			switch (rand) {
			case 0:
				TargetIconBase.tag = "Adicon2";
				Debug.Log("dev__NendIconOn");
				break;
				
			case 1:
				TargetIconBase.tag = "imobicon";
				adimobileicon.ImobileIconOn();
				Debug.Log ("dev__ImobileIconOn");
				break;
				
			case 2:
				TargetIconBase.tag = "webicon";
				adwebviewicon.WebIconDisp();
				Debug.Log ("dev__WebIconOn");
				break;
			}
			break;

		default:
			this.TargetIconBase.tag = "Adicon2";
			Debug.Log("dev__NendIconOn");
			break;


		}

	}


	// nend icon
	public void nendAdIconShow() {
		nendAdIcon.Show();
	}
	public void nendAdIconHide() {
		nendAdIcon.Hide();
	}
	// imobile icon
	public void imobileAdIconShow() {
		this.AdImobileIcon.Show();
	}
	public void imobileAdIconHide() {
		this.AdImobileIcon.Hide();
	}
	// nend icon Fever
	public void nendAdIconFeverShow() {
		nendAdIconFever.Show();
	}
	public void nendAdIconFeverHide() {
		nendAdIconFever.Hide();
	}

	// 以下Icon切り替え服用
	/*-----アイコン広告（ImobileIcon）--------------*/
	
	// アイコンクラスインスタンスのImobileIconViewメソッドを呼び出す
	public		void		ChangeImobileiconShow(){
		adimobileicon.Show();
	}
	
	// アイコンクラスインスタンスのImobileiconHideメソッドを呼び出す
	public		void		ChangeImobileiconHide(){
		adimobileicon.Hide();
	}
	
	// オブジェクトを破棄する
	public		void		ChangeImobileiconDestroy(){
		adimobileicon.DestroyHide();
	}
	
	/*-----アイコン広告（自社アイコン）--------------*/
	
	// 自社アイコンクラスインスタンスのWebIconViewメソッドを呼び出す
	public		void		ChangeWebViewiconShow(){
		adwebviewicon.VisibilityOn ();
	}
	
	// 自社アイコンクラスインスタンスのWebiconHideメソッドを呼び出す
	public		void		ChangeWebViewiconHide(){
		adwebviewicon.VisibilityOff ();
	}
	
	// 自社アイコンクラスインスタンスのiconDestoryメソッドを呼び出す
	public		void		ChangeWebViewiconDestroy(){
		adwebviewicon.iconDestory();
	}

	//----------------nend---------------------

	// ビッグバナーAdを表示要求
	public void Bigbanner1Show(){
		nendAdBigBanner1.Show();
	}

	// ビッグバナーAdを非表示要求
	public void Bigbanner1Hide(){
		nendAdBigBanner1.Hide();
	}

	// ビッグバナーAdを作る
	public void Bigbanner2Add(){
		// Each call attaches a new NendAdBanner. Bigbanner2Hide destroys that component, so Add
		// must run again before the next Bigbanner2Show.
		nendAdBigBanner2.AddComponent<NendAdBanner>();
	}

	// ビッグバナーAdを表示要求
	public void Bigbanner2Show(){
		nendAdBigBanner2.SendMessage("Show");
	}

	// ビッグバナーAdを非表示要求
	public void Bigbanner2Hide(){
		nendAdBigBanner2.SendMessage("Hide");
		Destroy(nendAdBigBanner2.GetComponent<NendAdBanner>());
	}

	//Fever 広告作成
	public void FeverAdViewCreate(){
		
		// FindGameObjectWithTag returns null if no active object has the tag, and the next line
		// then throws. FeverAdViewShow and FeverAdViewHide need the FeverAdView set here or in the
		// inspector.
		FeverAdViewObj = GameObject.FindGameObjectWithTag("FeverAdView");
		FeverAdView = FeverAdViewObj.GetComponent<FeverAdView>();
		FeverAdView.FeverAdViewCreate();
	}	
	// Fever 広告表示
	public void FeverAdViewShow(){

		FeverAdView.FeverAdShow();

	}
	
	// Fever 広告非表示
	public void FeverAdViewHide(){

		FeverAdView.FeverAdHide();		

	}

	//-------------2016/05/03 Add---------------------

	// Add Nend広告1表示要求
	public void nendAdBanner1Show(){
		nendAdBanner1.Show();
	}
	
	// Add Nend広告1非表示要求
	public void nendAdBanner1Hide(){
		nendAdBanner1.Hide();
	}
	// Add Nend広告2表示要求
	public void nendAdBanner2Show(){
		nendAdBanner2.Show();
	}
	
	// Add Nend広告2非表示要求
	public void nendAdBanner2Hide(){
		nendAdBanner2.Hide();
	}
	// Add Nend広告表示要求
	public void nendAdBannerShow(){
		nendAdBanner.Show();
	}
	
	// Add Nend広告非表示要求
	public void nendAdBannerHide(){
		nendAdBanner.Hide();
	}
	// Add Nend広告破棄
	public void nendAdBannerDestroy(){
		nendAdBanner.Destroy();
	}
	
	//----------------------------------------------------------

	// アイコン広告の破棄
	public void nendAdIconDestroy(){
		nendAdIcon.Destroy();
	}
	
	//-------------2016/05/03 Add---------------------
	
	// バナー広告の破棄
	public void nendAdBanner1Destroy(){

	}
	
	// バナー広告の破棄
	public void nendAdBigBannerDestroy(){
	
	}

	public	void	InterstitialShow(){
		AdsImobile.SendMessage("InterstitialShow");
	}

	// Pauseメソッド
	void OnApplicationPause(bool pauseStatus){
		// ポーズ時
		if(pauseStatus){
			// Nothing
		}
		// 解除時
		else{
			// Resuming also reruns the daily bonus check, so returning on a later day jumps to the
			// bonus scene.
			nendAdIcon.Resume();

			// ボーナス開封時間になった？
			// ボーナスタイム画面かチェック
			if(ableDisplay()){
				PlayerPrefs.SetString("BonusNext", DateTime.Now.ToString("yyyyMMdd"));
				Application.LoadLevel("Uranai");   // ボーナス画面へ飛ぶ
			}
		}		
	}
	
	// 表示できる？
	public bool	ableDisplay(){
		nowtime = DateTime.Now.ToString("yyyyMMdd");
		bonusnext = PlayerPrefs.GetString("BonusNext","20000101");

		// yyyyMMdd writes year, month and day from most to least significant, so the parsed
		// numbers sort like calendar dates. The stored default makes a missing key count as an old
		// date.
		long nowTime = long.Parse(DateTime.Now.ToString("yyyyMMdd"));
		long nextBonus = long.Parse(PlayerPrefs.GetString("BonusNext","20000101"));
		// Equal values mean the bonus was already taken today, so only a strictly later day
		// returns true.
		if(nowTime <= nextBonus){
			Debug.Log("Bonus :: dont update bonus.nowtime = "+nowTime+"/bonusnext="+nextBonus);
			return(false);
		}
		Debug.Log("Bonus :: update bonus.nowtime = "+nowTime+"/bonusnext="+nextBonus);
		return(true);
	}

}

/*
 * Runs the title screen: it places the ad header, triggers XML loading, flips the background, and
 * may show ads after a short delay. Start also creates a missing random player id and a missing os
 * value before posting stats, so the server call always has an id. StartBtn sends players who have
 * not finished the tutorial to it and everyone else to the main game.
 */
using UnityEngine;
using System.Collections;

public class TitleController : MonoBehaviour {
	public GameObject bg;						// 背景SetActive切り換え用script
	public GameObject LoadXml;
	Vector3 AdWebViewHeaderPos;
	public GameObject AdWebViewHeader;			// あっとアドWebビューヘッダー
	public GameObject HeaderView;				// ヘッダービューあ呼び出し
	public GameObject AdWindow;
	public GameObject AdView;					// アドビュー呼び出し
	public bool alreadyDisplayed = false;
	InstallCheckPlugin ic;						// アドミオが呼び出すscript	
	
	// Update is called once per frame
	void Update () {
	}

	void Awake(){
		// インフィード広告の縦横調整---------------------------------------------
		AdWebViewHeaderPos = Camera.main.ScreenToWorldPoint(new Vector2(Screen.width*0.5f, Screen.height));
		this.AdWebViewHeader.transform.position = new Vector3(AdWebViewHeaderPos.x, AdWebViewHeaderPos.y ,this.AdWebViewHeader.transform.localPosition.z);
	}
	
	// Use this for initialization
	void Start () {
		this.LoadXml.SendMessage("LoadingXml");
		bgAnim();
		StartCoroutine(boot());
		
		if(!PlayerPrefs.HasKey("myHash")){
			// The int overload excludes the upper bound, so ids fall between 111111111 and
			// 999999998.
			int myhash = Random.Range(111111111,999999999);			// 9桁の数をランダムにゲット
			PlayerPrefs.SetInt("myHash",myhash);					// myhashに代入
		}	
		if(!PlayerPrefs.HasKey("os")){
			PlayerPrefs.SetInt("os",1);								// osに1を代入
		}
		if(PlayerPrefs.HasKey("myHash")){
			StartCoroutine( logToServer() );	
		}
	}
	
	// Boot adMedia
	public IEnumerator boot(){
		yield return new WaitForSeconds(0.1f);
		
		if(PlayerPrefs.GetInt("adEnable")==1){
			
			HeaderView.SendMessage("HeaderDisp");		// インフィード広告の表示
			
			// With an actadRate of 3, draws 0 to 2 pass, about 30 percent of the time. A rate of 0
			// never shows the window, and a rate of 10 or more always does.
			if(Random.Range(0,10)<PlayerPrefs.GetInt("actadRate")){		// 0〜9までのランダムの数がactadRateより小さかったら
				InstallCheck();				// インストールスクリプトを呼び出す
				// ableDisplay reads ic, so InstallCheck must run first. The window appears only
				// when the configured package is not installed.
				if(!ableDisplay()){			// actadが入ってなかったら
					Debug.Log("naiyo2");
					AdWindow.transform.position = new Vector3(356, 480, -12);
					this.AdView.SendMessage("AdViewDisp");		// アドミオのAdWindowを出現させる
				}
			}
		}
	}
	
	// 背景ぐるぐる回すやつ
	void bgAnim(){
		bg.transform.localScale = new Vector3(bg.transform.localScale.x*-1, 1, 0);
		Invoke("bgAnim", 0.5f);
	}
	
	// スタートするか、チュートリアル見るか
	void StartBtn(){
		// TutorialStat stays 0 until the tutorial scene's Start sets it to 1.
		if(PlayerPrefs.GetInt("TutorialStat")==0){
			Application.LoadLevel("Tutorial");
		}else{
			Application.LoadLevel("MainGame");
		}
	}
	
	/**
	インストールチェックプラグイン(アィドミオに装着）
	**/
	
	void InstallCheck() {
		ic = gameObject.AddComponent<InstallCheckPlugin>();
	}
	
	public bool ableDisplay() {
		Debug.Log("ActAd: ========================================="+PlayerPrefs.GetString("actadPackage","-"));

		if (ic.isInstalled(PlayerPrefs.GetString("actadPackage"))) {
			Debug.Log("ActAd: already installed : package="+PlayerPrefs.GetString("actadPackage"));
			return true;
		} else {
			return false;
		}
	}
	
	IEnumerator logToServer(){

		// フォームを生成

		WWWForm form = new WWWForm();						// 登録後にphp送る
		form.AddField("myHash",PlayerPrefs.GetInt("myHash"));
		form.AddField("MyLv",PlayerPrefs.GetInt("Lv"));
		form.AddField("os",PlayerPrefs.GetInt("os"));
		form.AddField("TotalExp",PlayerPrefs.GetInt("TotalExp"));
		form.AddField("TutorialFinish",PlayerPrefs.GetInt("TutorialStat"));
		form.AddField("FeverCnt",PlayerPrefs.GetInt("FeverCnt"));
		form.AddField("Round",PlayerPrefs.GetInt("Round"));

		// WWWクラスのインスタンスを生成 
		// サーバーにログを送信
		
		WWW www = new WWW("http://api.example/busuikusei/update.php",form);
        yield return www;
      }
}

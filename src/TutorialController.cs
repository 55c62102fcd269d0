/*
 * Pages through four tutorial images with next, previous and close buttons, then loads MainGame.
 * The tutorial counts as done as soon as the scene starts, and that state is posted with the
 * player stats.
 */
using UnityEngine;
using System.Collections;

public class TutorialController : MonoBehaviour {

	public tk2dSprite Sprite;
	public GameObject NextBtn;
	public GameObject PrevBtn;
	public GameObject CloseBtn;

	private int cnt = 1;
	
	void Start(){
		// Setting this before logToServer runs means the posted TutorialFinish is already 1.
		PlayerPrefs.SetInt("TutorialStat", 1);
		StartCoroutine( logToServer() );	
	}

	// Update is called once per frame
	void Update () {
	}

	void Next(){
		cnt++;
		Sprite.SetSprite("tutrial0"+cnt);
		PrevBtn.SetActive(true);
		// cnt has no bounds check; it stays within 1 to 4 only because Next is hidden on page 4
		// and Prev is hidden on page 1.
		if(cnt!=4){
			NextBtn.SetActive(true);
		}else if(cnt==4){
			NextBtn.SetActive(false);
			CloseBtn.SetActive(true);
		}
	}
	
	void Prev(){
		cnt--;
		Sprite.SetSprite("tutrial0"+cnt);
		NextBtn.SetActive(true);
		CloseBtn.SetActive(false);
		if(cnt!=1){
			PrevBtn.SetActive(true);
		}else if(cnt==1){
			PrevBtn.SetActive(false);
		}
	}

	void Finish(){
		Application.LoadLevel("MainGame");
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
		form.AddField("PrestigeCnt",PlayerPrefs.GetInt("PrestigeCnt"));

		// WWWクラスのインスタンスを生成 
		// サーバーにログを送信
		
		WWW www = new WWW("http://api.example/busuikusei/update.php",form);
        yield return www;

	}

}

/*
 * Plays a timed slideshow of ending images and captions, then hands over to the end-roll object.
 * Start records the first viewing, posts player stats, and starts two self-rescheduling Invoke
 * loops: one flips the background and one advances the slides.
 */
using UnityEngine;
using System.Collections;

public class Ending : MonoBehaviour {

	public tk2dSprite img;
	public tk2dSprite caption;
	public GameObject bg;						// 背景SetActive切り換え用script
	public GameObject Endroll;
	
	public int nowAnim=0;	
	/// <summary>
	/// Seconds each slide stays up, indexed by slide number. nowAnim is incremented before the
	/// lookup, so entry 0 is never read.
	/// </summary>
	float[] timetable = new float[]{
		0,
		3.07f,	// 1
		4.00f,
		12.30f,
		13.00f,
		9.00f,	// 5
		11.00f,
		6.00f,
		10.00f,
		5.00f,
		4.00f,	// 10
		5.00f,
		2.00f,
		6.00f,
		6.00f,
		5.00f,	// 15
		5.00f
	};
	
	void Start () {
		
		// An EndingStat of 1 marks a first viewing: it becomes 2 and PrestigeCnt rises by one, so
		// replays leave the counter alone.
		if(PlayerPrefs.GetInt("EndingStat")==1){
			PlayerPrefs.SetInt("EndingStat", 2);
			PlayerPrefs.SetInt("PrestigeCnt", PlayerPrefs.GetInt("PrestigeCnt")+1);
			Debug.Log("Ending PrestigeCnt === "+PlayerPrefs.GetInt("PrestigeCnt"));
		}else{
			Debug.Log("Ending ReplayStart");
		}
		StartCoroutine( logToServer() );	
		bgAnim();
		changeSprite();
	}

	// 背景ぐるぐる回すやつ
	void bgAnim(){
		bg.transform.localScale = new Vector3(bg.transform.localScale.x*-1, 1, 0);
		Invoke("bgAnim", 0.1f);
	}
	
	void changeSprite(){
		// Example: from 0, the first call shows ed1 and waits 3.07 seconds. After slide 16's wait,
		// finish activates Endroll.
		if( nowAnim==16 ){
			finish();
		}else{
			nowAnim ++;
			img.SetSprite("ed"+nowAnim);
			caption.SetSprite("ed_text"+nowAnim);
			Debug.Log("now = "+nowAnim);
			Debug.Log("wait = "+timetable[nowAnim]);
			Invoke("changeSprite", timetable[nowAnim]);
		}

	}

	public void skip(){
		Debug.Log("skiip");
		this.Endroll.SetActive(true);
		this.gameObject.SetActive(false);
	}

	public void finish(){
		Debug.Log("finish");
		this.Endroll.SetActive(true);
		this.gameObject.SetActive(false);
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

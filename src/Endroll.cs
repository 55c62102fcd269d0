/*
 * Runs the end credits: a text block moves in a repeating scroll while a picture fades in and out,
 * cycling through twelve sprites. Start posts player stats once and starts the fade chain, which
 * keeps itself going through callbacks.
 */
using UnityEngine;
using System.Collections;

public class Endroll : MonoBehaviour {

	public GameObject EndrollTextEmpty;
	public tk2dSprite Picture;

	void Start () {
		StartCoroutine( logToServer() );	
		PictureStart(1);
	}

	void Update () {
		// Moves the text down 3 units each frame until y falls below -1200, then jumps it back to
		// 510 so the scroll repeats.
		if(EndrollTextEmpty.transform.localPosition.y >= -1200){
			EndrollTextEmpty.transform.localPosition = new Vector3(EndrollTextEmpty.transform.localPosition.x,EndrollTextEmpty.transform.localPosition.y-3,EndrollTextEmpty.transform.localPosition.z);
		}else{
			EndrollTextEmpty.transform.localPosition = new Vector3(EndrollTextEmpty.transform.localPosition.x,510,EndrollTextEmpty.transform.localPosition.z);
		}
	}

	void GamePlay(){
		Application.LoadLevel("MainGame");
	}

	/// <summary>
	/// One cycle fades in over about 2 seconds, holds for 2, fades out over 2, then swaps the
	/// sprite and recurses. cnt runs from 2 to 12 and then wraps to 1, so the first fade shows the
	/// sprite already assigned.
	/// </summary>
	void PictureStart(int cnt){
		StartCoroutine( GoAlpha255( ()=>{
			StartCoroutine( GoAlpha0( ()=>{
				
				cnt++;
				if(cnt==13)cnt=1;
				Picture.SetSprite("stage12_endroll_picture"+cnt);
				
				PictureStart(cnt);
			}));
		}));
		
	}

	public IEnumerator GoAlpha0(System.Action cb) {
		float aTime = 0;
		yield return new WaitForSeconds(2);
		while (aTime < 1f) {
			// Dividing by 2 makes aTime reach 1 after about 2 seconds.
			aTime += Time.deltaTime/2;
			Picture.color = new Color(Picture.color.r, Picture.color.g, Picture.color.b, 1f-aTime);
			yield return 0;
		}
		if (cb != null) {
			cb();
		}
		yield return 0;
	}

	public IEnumerator GoAlpha255(System.Action cb) {
		float aTime = 0;
		while (aTime < 1f) {
			aTime += Time.deltaTime/2;
			Picture.color = new Color(Picture.color.r, Picture.color.g, Picture.color.b, aTime/1f);
			yield return 0;
		}
		if (cb != null) {
			cb();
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
		form.AddField("PrestigeCnt",PlayerPrefs.GetInt("PrestigeCnt"));

		// WWWクラスのインスタンスを生成 
		// サーバーにログを送信
		
		WWW www = new WWW("http://api.example/busuikusei/update.php",form);
        yield return www;

	}
}

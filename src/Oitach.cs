/*
 * Plays a twelve-slide sequence with per-slide delays, then loads MainGame; skip does the same at
 * once. Start marks the first viewing at level 3, then starts a mirroring background loop and the
 * slide loop.
 */
using UnityEngine;

public class Oitach : MonoBehaviour {

	public tk2dSprite img;
	public tk2dSprite caption;
	public GameObject bg;						// 背景SetActive切り換え用script
	
	public int nowAnim=0;	
	float[] timetable = new float[]{
		0,
		5.00f,
		6.88f,
		4.75f,
		7.43f,
		5.08f,
		6.10f,
		5.31f,
		7.28f,
		3.39f,
		6.80f,
		9.64f,
		7.00f
	};
	
	// Use this for initialization
	void Start () {
		// Oitati goes to 1 only when it is still 0 at level 3; every other entry counts as a
		// replay and changes nothing.
		if(PlayerPrefs.GetInt("Lv")==3 && PlayerPrefs.GetInt("Oitati")==0){
			PlayerPrefs.SetInt("Oitati", 1);
			Debug.Log("Oitati === 1 Oitachi Start");
		}else{
			Debug.Log("Oitati ReplayStart");
		}
		bgAnim();
		changeSprite();
	}
	
	// 背景ぐるぐる回すやつ
	void bgAnim(){
		bg.transform.localScale = new Vector3(bg.transform.localScale.x*-1, 1, 0);
		Invoke("bgAnim", 0.1f);
	}
	
	void changeSprite(){
		if( nowAnim==12 ){
			finish();
		}else{
			nowAnim ++;
			img.SetSprite("oitachi"+nowAnim);
			caption.SetSprite("oitachi_text"+nowAnim);
			Debug.Log("now = "+nowAnim);
			Debug.Log("wait = "+timetable[nowAnim]);
			Invoke("changeSprite", timetable[nowAnim]);
		}
		
	}
	
	public void skip(){
		Debug.Log("skiip");
		Application.LoadLevel("MainGame");
	}
	
	public void finish(){
		Debug.Log("finish");
		Application.LoadLevel("MainGame");	
		
	}
}

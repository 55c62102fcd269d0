/*
 * Shows one random fortune sprite over a flipping background; GamePlay returns to MainGame.
 */
using UnityEngine;


public class Uranai : MonoBehaviour {

	public tk2dSprite spriteimg;
	public int ram;
	
	public GameObject bg;						// 背景SetActive切り換え用script
	public GameObject logo;
	Vector3 UIpos;
	
	void Awake(){

	}

	void Start () {
		// The upper bound is exclusive, so ram is 1 to 17; UranaiTwitter reads this value.
		ram = Random.Range(1,18);
		spriteimg.SetSprite("uranai"+ram);
		Debug.Log("uranai"+ram);
		bgAnim();

	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	// 背景ぐるぐる回すやつ
	void bgAnim(){
		bg.transform.localScale = new Vector3(bg.transform.localScale.x*-1, 1, 0);
		Invoke("bgAnim", 0.4f);
	}

	void GamePlay(){
		Application.LoadLevel("MainGame");		
	}

}

/*
 * Runs a timed bonus round. FeverBoot hides the normal UI, fades in the background and starts the
 * Type2Start intro, which chains into Type1Start and then StartFeverTime. During the round,
 * EnemyCreate spawns bubbles on a repeating invoke, and Update counts the timer down and turns
 * taps on bubbles into per-type tallies in FerverEnemyGetExp. When the timer reaches zero,
 * ResultStart stops spawning, shows an ad chosen by PlayerPrefs, fills the result digits through
 * GetExpDisp and clears the bubbles. ResultClose restores the hidden UI, hands the tallies to
 * DataManager and destroys this object, while RayEnd lets taps count only between StartFeverTime
 * and ResultStart.
 */
using UnityEngine;
using System.Collections;
using System;


public class FeverController : MonoBehaviour {

	public GameObject MainControllerObj;
	public MainController MainController;
	public GameObject DataManagerObj;
	public DataManager DataManager;
	public GameObject UIControllerObj;
	public UIController UIController;
	public GameObject CharacterObj;
	public Character Character;

	GameObject UIBottom;
	GameObject Bar;
	GameObject Heart;
	GameObject Frame_icn1;
	GameObject Frame_icn2;


	public tk2dSprite Bg;


	 /// <summary>
	 /// Index 0 to 2 of the last tapped bubble, derived in Update from its object name and used to
	 /// pick the FerverEnemyGetExp slot.
	 /// </summary>
	 int EnemyType;

	bool FeverType;


	//主人公タイプ2
	public GameObject Type1;
	public GameObject Type2;

	//タイマー
	public GameObject Timer;
	/// <summary>
	/// Seconds left in the round; Update subtracts the frame time while TimerFlg is set and calls
	/// ResultStart once this reaches zero.
	/// </summary>
	public float CountTimer;
	/// <summary>
	/// Count1 shows the ones digit and Count2 the tens digit, as Update's 10-to-99 branch assigns
	/// them.
	/// </summary>
	public tk2dSprite Count1;
	public tk2dSprite Count2;
	bool TimerFlg;

	//FeverPlay1
	public GameObject Light;
	public GameObject Body;
	public GameObject Ashiteoku;
	public GameObject Ashitemae;
	public GameObject Body1;
	public GameObject Wash;
	public GameObject showerHead;
	public GameObject shower;

                  //主人公2
                  public Animation HomelessAnimation;
	public tk2dSprite HomelessCharacter;
                  public GameObject Danboru;
                  int cnt;
	public GameObject Bath;
	public GameObject MizusibukiObj;

	public tk2dSprite[] BathSprite;


	//FeverEnemy
	public float FeverEnemyPop;
	public GameObject FeverEnemyEmpty;
	 /// <summary>
	 /// Snapshots taken by EnemyCreate before it spawns, reused by ResultStart to destroy the
	 /// bubbles still on screen.
	 /// </summary>
	 GameObject[] FeverRemainEnemyType1;
	 GameObject[] FeverRemainEnemyType2;
	 GameObject[] FeverRemainEnemyType3;
	 int FeverRemainEnemyNum1;
	 int FeverRemainEnemyNum2;
	 int FeverRemainEnemyNum3;




	/// <summary>
	/// Per-type tallies indexed 0 to 2 by the tapped bubble's name; each tap adds
	/// DataManager.EnemyExp. GetExpDisp shows them and ResultClose passes them to
	/// DataManager.ExpAdd, so the array needs at least three entries.
	/// </summary>
	public int[] FerverEnemyGetExp;

	GameObject FeverEnemyObject;

	//最後倒した敵表示
	public tk2dSprite EndMess;

	//Result
	public GameObject FeverResult;

	public tk2dSprite[] Type1CountSprite;
	public tk2dSprite[] Type1Score;

	public tk2dSprite[] Type2CountSprite;
	public tk2dSprite[] Type2Score;

	public tk2dSprite[] Type3CountSprite;
	public tk2dSprite[] Type3Score;

	public tk2dSprite[] Bairitsu;

	public int AllTypeScore;
	public tk2dSprite[] AllTypeScoreSprite;



	public GameObject FeverCloseBtn;

	public GameObject AdViewBig;
	public GameObject AdViewBigCloseBtn;

        public GameObject FeverAdObj;

    	float timer = 3f;
    	/// <summary>
    	/// While true, Update ignores taps; StartFeverTime clears it and ResultStart sets it again.
    	/// </summary>
    	bool RayEnd=true;

	void Start(){

        // Mode 0 adds the big banner, and mode 2 activates FeverAdObj and creates the ad view;
        // ResultStart and BigBanaWait read the same key later to decide what to show.
        if(PlayerPrefs.GetInt("FeverAdMode") == 0){
            //nend620_60
            MainController.Bigbanner2Add();
            Debug.Log("Bigbanner2Add");
        }else if(PlayerPrefs.GetInt("FeverAdMode") == 2){

            FeverAdObj.SetActive(true);
            MainController.FeverAdViewCreate();

        }

    }




	/// <summary>
	/// Looks up the shared controllers by object name and hides the normal UI; ResultClose shows it
	/// again through these same references. It then sets the spawn interval and fades the
	/// background in before starting the intro.
	/// </summary>
	void FeverBoot(){
		UIBottom = GameObject.Find("UIBottom");
		Bar= GameObject.FindGameObjectWithTag("HeaderBar");
		Heart = GameObject.Find ("Heart");
		DataManagerObj = GameObject.Find("DataManager");
		DataManager = DataManagerObj.GetComponent<DataManager>();
		MainControllerObj = GameObject.Find ("MainController");
		MainController = MainControllerObj.GetComponent<MainController>();
		UIControllerObj = GameObject.Find("UIController");
		UIController = UIControllerObj.GetComponent<UIController>();
      
		CharacterObj  = GameObject.Find ("Character");
		Character  = CharacterObj.GetComponent<Character> ();
        
              
		UIBottom.SetActive(false);
             	Bar.SetActive(false);
            	Heart.SetActive(false);

		if (DataManager.GetLv == 1) {

		} else {
			FeverEnemyPop = 0.2f;
		}

		// GoAlpha255 adds half the frame time per frame, so sec 0.5 takes about one second; the
		// callback then settles the background at z 0 and alpha 0.8.
		StartCoroutine(GoAlpha255(Bg, 0.5f, () => {
			Bg.transform.localPosition = new Vector3(Bg.transform.localPosition.x,Bg.transform.localPosition.y,0);
			Bg.color = new Color(Bg.color.r, Bg.color.g, Bg.color.b, 0.8f);

			Type2.SetActive(true);
			StartCoroutine("Type2Start");

		}));
	}

	void Update(){
        
		if(TimerFlg){

			// The digits are read from the float's string form: at 37.2 the string is "37.2", so
			// Substring(0,1) gives the tens digit 3 and Substring(1,1) the ones digit 7.
			CountTimer -= Time.deltaTime;
			string GetCount = CountTimer.ToString();
			string Count12 = GetCount.Substring(1,1);
			string Count22 = GetCount.Substring(0,1);

			// Below 10 the first character is the ones digit and the tens sprite is forced to
			// zero, so 7.34 shows 0 and 7.
			if(CountTimer<=10 && CountTimer >= 1){
				Count22 = GetCount.Substring(0,1);
				 Count1.SetSprite ("count" + Count22);
				 Count2.SetSprite ("count0");
            }else if(CountTimer <= 99 && CountTimer >= 10){
                Count12 = GetCount.Substring(1,1);
                Count22 = GetCount.Substring(0,1);
				Count1.SetSprite ("count" + Count12);
				Count2.SetSprite ("count" + Count22);
            }else if(CountTimer < 1){
				Count1.SetSprite ("count0");
				Count2.SetSprite ("count0");
            }

			// Clamped at zero with TimerFlg cleared, so ResultStart runs once.
			if(CountTimer <= 0){
				CountTimer = 0;
				TimerFlg = false;
				ResultStart();
			}

        }

    	//クリックを飛ばす
    	if (Input.GetMouseButtonDown(0) && RayEnd==false) {

	    // Taps are handled only while RayEnd is false; the ray reaches 1000 units, and anything
	    // not named as one of the three bubbles is ignored.
	    RaycastHit hit = new RaycastHit();
	    Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
	    if(Physics.Raycast(ray, out hit,1000)){

		if(hit.collider.gameObject.name != "FeverEnemy001" && hit.collider.gameObject.name != "FeverEnemy002"  && hit.collider.gameObject.name != "FeverEnemy003")
		{
		    Debug.Log("何か別のに当たったから無視する");
		    return;
		}

		SoundManager.Instance.PlaySE  ("awa_break");


		tk2dSprite EnemySprite = hit.collider.gameObject.GetComponent<tk2dSprite>();
              
              

            
              
		Debug.Log(hit.collider.gameObject);

		if(hit.collider.gameObject.name == "FeverEnemy001" || hit.collider.gameObject.name == "FeverEnemy002" || hit.collider.gameObject.name == "FeverEnemy003"){
			EnemySprite.SetSprite("fever_sister_break");
			// Disabling the collider at once keeps a second tap on the same bubble from counting
			// while it fades.
			EnemySprite.collider.enabled = false;
		}

		// Spawns the score popup 20 units below the bubble's local position at z -11 and later
		// parents it to the bubble, so the popup is destroyed together with it.
		GameObject ScoreColonObject = Instantiate(Resources.Load("plus"),new Vector3(EnemySprite.transform.localPosition.x,EnemySprite.transform.localPosition.y - 20,-11),Quaternion.identity) as GameObject;
		tk2dSprite ScoreColonSprite = ScoreColonObject.GetComponent<tk2dSprite>();

		tk2dSprite AddScore = ScoreColonObject.transform.Find("AddScore").GetComponent<tk2dSprite>();

		if(!DataManager.HomelessFeverFlg){
			// The popup shows the multiplier that GetExpDisp later applies, chosen by
			// HomelessFeverFlg.
			AddScore.SetSprite("score"+DataManager.EnemyFeverExp);
			
		}else{
			AddScore.SetSprite("score"+DataManager.HomelessEnemyFeverExp);
			
		}
	
		StartCoroutine(EnemyGoAlpha0(AddScore, 0.6f, null));
        
		StartCoroutine (EnemyGoAlpha0 (ScoreColonSprite, 0.6f, null));


		ScoreColonObject.transform.parent = hit.collider.gameObject.transform;

		// The name suffix picks the tally slot: 001 is 0, 002 is 1, 003 is 2.
		if(hit.collider.gameObject.name == "FeverEnemy001"){
			EnemyType = 0;
		}else if(hit.collider.gameObject.name == "FeverEnemy002"){
			EnemyType = 1;
		}else if(hit.collider.gameObject.name == "FeverEnemy003"){
			EnemyType = 2;
		}

		// With EnemyExp 1, three taps on FeverEnemy002 leave FerverEnemyGetExp[1] at 3.
		FerverEnemyGetExp[EnemyType] = FerverEnemyGetExp[EnemyType] +DataManager.EnemyExp ;




		// The bubble fades over about one second and is then destroyed; until then it keeps its
		// tag, so EnemyCreate still counts it.
		StartCoroutine (EnemyGoAlpha0 (EnemySprite, 0.5f, () => {
			if (hit.collider.gameObject != null) {
				Destroy (hit.collider.gameObject);
			}
		}));

		       
	    }

    	}
	}

	/// <summary>
	/// Plays the intro. The character and the Danboru sprite fade in, and the bath drops from y
	/// 1749 to 358. The character swaps sprites, shrinks and spins away, and the splash animation
	/// starts before control passes to Type1Start.
	/// </summary>
	public IEnumerator Type2Start(){

		HomelessAnimation.wrapMode = WrapMode.Loop;
		HomelessAnimation.Play("FeverHomeless");

		tk2dSprite DanboruSprite = Danboru.GetComponent<tk2dSprite>();

	// The bath sprites are made fully opaque at once rather than faded.
	for(int i=0;i<=BathSprite.Length -1;i++){
			BathSprite [i].color = new Color (BathSprite [i].color.r, BathSprite [i].color.g, BathSprite [i].color.b, 1);

		}

		StartCoroutine (GoAlpha255 (HomelessCharacter, 0.5f, null));

		StartCoroutine (GoAlpha255 (DanboruSprite, 0.5f, () => {


		}));

		// The bath starts far above the view and is tweened down to y 358 after the two-second
		// wait.
		Bath.transform.localPosition = new Vector3 (328,1749,Bath.transform.localPosition.z);

		yield return new WaitForSeconds (2.0f);

		Go.to(HomelessCharacter.transform,0.5f,new GoTweenConfig()
			.localPosition(new Vector3(75, -306,HomelessCharacter.transform.localPosition.z), false)
			.onComplete(c => {
				// After the drop the character is snapped to y -210 and z -5, so the later tweens
				// start from there.
				HomelessCharacter.transform.localPosition = new Vector3(75, -210, -5);
				HomelessCharacter.SetSprite("fever_usagi2");
				HomelessAnimation.Stop();
			}));

		Go.to(Danboru.transform,0.5f,new GoTweenConfig()
	.localPosition(new Vector3(520,194,Danboru.transform.localPosition.z), false));
                  

                    Go.to(Bath.transform,0.5f,new GoTweenConfig()
	.localPosition(new Vector3(Bath.transform.localPosition.x, 358, Bath.transform.localPosition.z),false));

		yield return new WaitForSeconds(1.4f);

		HomelessCharacter.SetSprite("fever_usagi3");
		yield return new WaitForSeconds(0.2f);
		HomelessCharacter.SetSprite("fever_usagi4");

		// These tweens read the current transform when called, 1.6 seconds later. The character's
		// target is therefore computed from (75, -210): it moves to (-25, -110, -1) while
		// shrinking by 0.5 per axis and turning 100 degrees.
		Go.to(Danboru.transform,0.4f,new GoTweenConfig()
			.localPosition(new Vector3(Danboru.transform.localPosition.x+500,Danboru.transform.localPosition.y,Danboru.transform.localPosition.z), false));

		Go.to(HomelessCharacter.transform,0.2f,new GoTweenConfig()
			.localEulerAngles(new Vector3(HomelessCharacter.transform.localEulerAngles.x,HomelessCharacter.transform.localEulerAngles.y,HomelessCharacter.transform.localEulerAngles.z+100)));

		Go.to(HomelessCharacter.transform,0.2f,new GoTweenConfig()
			.scale(new Vector3(HomelessCharacter.transform.localScale.x-0.5f, HomelessCharacter.transform.localScale.y-0.5f,HomelessCharacter.transform.localScale.z), false));

		Go.to(HomelessCharacter.transform,0.2f,new GoTweenConfig()
			.localPosition(new Vector3(HomelessCharacter.transform.localPosition.x-100, HomelessCharacter.transform.localPosition.y+100, -1), false)
			.onComplete (c => {

				tk2dSpriteAnimator ThisSpriteAnime = MizusibukiObj.GetComponent<tk2dSpriteAnimator>();
				MizusibukiObj.SetActive(true);
				// The handler removes the splash and hides the character when the clip's endpoint
				// frame fires.
				ThisSpriteAnime.AnimationEventTriggered = HandleAnimationEvent;
				ThisSpriteAnime.Play();

				Type1.SetActive(true);
				// Switching to Type1 here starts the next stage while the splash is still playing.
				Type2.SetActive(false);

				StartCoroutine("Type1Start");

			}));


	}
	/// <summary>
	/// Reacts only to the "endpoint" event of the "mizushibuki" clip; other events from the same
	/// animator are ignored.
	/// </summary>
	void HandleAnimationEvent(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip, int frameNo){

		tk2dSpriteAnimationFrame frame = clip.GetFrame(frameNo);

		if(clip.name=="mizushibuki" && frame.eventInfo == "endpoint"){

			Destroy (MizusibukiObj);
			HomelessCharacter.renderer.enabled=false;

		}


	}


	/// <summary>
	/// Runs the second intro stage as timed tweens. The lights and shower appear, Body rises 270
	/// units, and Body1 and both Ashite parts rotate and drop 270. Wash then slides to (308, 755),
	/// and its completion starts the round.
	/// </summary>
	public IEnumerator Type1Start(){

		yield return new WaitForSeconds (0.1f);

		// Pins the bath at the y that Type2Start tweened it toward.
		Bath.transform.localPosition = new Vector3 (Bath.transform.localPosition.x,358 , Bath.transform.localPosition.z);

		Light.SetActive(true);

		yield return new WaitForSeconds (0.3f);

		showerHead.SetActive(true);

		shower.SetActive(true);






		Go.to(Body.transform,0.3f,new GoTweenConfig()
			.localPosition(new Vector3(Body.transform.localPosition.x,Body.transform.localPosition.y + 270 ,Body.transform.localPosition.z), false)
			.onComplete (c => {

			}));
 
		yield return new WaitForSeconds (0.8f);

		Go.to(Body1.transform,0.6f,new GoTweenConfig()
			.localEulerAngles(new Vector3(Body1.transform.localEulerAngles.x,Body1.transform.localEulerAngles.y,Body1.transform.localEulerAngles.z-60)));

		Go.to(Body1.transform,0.6f,new GoTweenConfig()
			.localPosition(new Vector3(Body1.transform.localPosition.x,Body1.transform.localPosition.y - 270, Body1.transform.localPosition.z), false));

		Go.to(Ashiteoku.transform,0.6f,new GoTweenConfig()
			.localEulerAngles(new Vector3(Ashiteoku.transform.localEulerAngles.x,Ashiteoku.transform.localEulerAngles.y,Ashiteoku.transform.localEulerAngles.z-60)));

		yield return new WaitForSeconds (0.8f);

		// Rotation offsets build on the current angle: -60 followed by +120 leaves Ashiteoku 60
		// degrees from where it began.
		Go.to(Ashiteoku.transform,0.6f,new GoTweenConfig()
			.localEulerAngles(new Vector3(Ashiteoku.transform.localEulerAngles.x,Ashiteoku.transform.localEulerAngles.y,Ashiteoku.transform.localEulerAngles.z+120)));
		Go.to(Ashiteoku.transform,0.6f,new GoTweenConfig()
			.localPosition(new Vector3(Ashiteoku.transform.localPosition.x,Ashiteoku.transform.localPosition.y - 270 ,Ashiteoku.transform.localPosition.z), false));

		Go.to(Ashitemae.transform,0.6f,new GoTweenConfig()
			.localEulerAngles(new Vector3(Ashitemae.transform.localEulerAngles.x,Ashitemae.transform.localEulerAngles.y,Ashitemae.transform.localEulerAngles.z+120)));
		Go.to(Ashitemae.transform,0.6f,new GoTweenConfig()
			.localPosition(new Vector3(Ashitemae.transform.localPosition.x,Ashitemae.transform.localPosition.y - 270 ,Ashitemae.transform.localPosition.z), false));

		yield return new WaitForSeconds (0.3f);

		Go.to(Wash.transform,0.4f,new GoTweenConfig()
			.localPosition(new Vector3(308 , 755 ,Wash.transform.localPosition.z), false)
			.onComplete (c => {

			// The round begins only when the Wash tween finishes, about 2.7 seconds into
			// Type1Start (waits of 0.1, 0.3, 0.8, 0.8 and 0.3 plus the 0.4 tween).
			StartFeverTime();

			}));
	}



	/// <summary>
	/// Opens the round: taps start counting, and the timer shows and counts down in Update.
	/// EnemyCreate runs at once and then every FeverEnemyPop seconds until ResultStart cancels it.
	/// </summary>
	void StartFeverTime(){



		RayEnd = false;

		Timer.SetActive(true);

		TimerFlg = true;

		InvokeRepeating("EnemyCreate", 0, FeverEnemyPop);



	}


	

	public void EnemyCreate(){

        // Random.Range with ints excludes the maximum, so X is 60 to 569 and Y is 500 to 899.
        int GetX = UnityEngine.Random.Range(60,570);
        int GetY = UnityEngine.Random.Range(500, 900);

        FeverRemainEnemyType1 =  GameObject.FindGameObjectsWithTag("FeverEnemyType001");
		FeverRemainEnemyType2 =  GameObject.FindGameObjectsWithTag("FeverEnemyType002");
		FeverRemainEnemyType3 =  GameObject.FindGameObjectsWithTag("FeverEnemyType003");
        // Each count is one more than the bubbles on screen, so the total is the on-screen count
        // plus 3. With EnemyFeverMaxNum 10, a bubble is added only while 7 or fewer exist.
        FeverRemainEnemyNum1 = FeverRemainEnemyType1.Length + 1;
		FeverRemainEnemyNum2 = FeverRemainEnemyType2.Length + 1;
		FeverRemainEnemyNum3 = FeverRemainEnemyType3.Length + 1;


        int TotalRemainEnemyNum = FeverRemainEnemyNum1 + FeverRemainEnemyNum2 + FeverRemainEnemyNum3;
       
        if(TotalRemainEnemyNum<= DataManager.EnemyFeverMaxNum){

            int ID;

		// Spawns the type with the fewest bubbles, and ties go to the lower index, so counts of 3,
		// 2 and 2 pick ID 1.
		if(FeverRemainEnemyNum1<=FeverRemainEnemyNum2&&FeverRemainEnemyNum1<=FeverRemainEnemyNum3){
			ID = 0;
		}else if(FeverRemainEnemyNum2<=FeverRemainEnemyNum1&&FeverRemainEnemyNum2<=FeverRemainEnemyNum3){
			ID = 1;
		}else if(FeverRemainEnemyNum3<=FeverRemainEnemyNum1&&FeverRemainEnemyNum3<=FeverRemainEnemyNum2){
			ID = 2;
		}else{
			ID = 0;
		}



		// The spawn position is in world space, and assigning transform.parent keeps that world
		// position. The prefab path and the name set below both come from
		// DataManager.EnemyType[ID].
		FeverEnemyObject= Instantiate (Resources.Load ("FeverEnemy" + DataManager.EnemyType [ID]), new Vector3 (GetX, GetY, -5), Quaternion.identity) as GameObject; 
		FeverEnemyObject.transform.parent = FeverEnemyEmpty.transform;

		// The bubble grows from 0.1 to 0.8 scale. Its collider is enabled only when the grow
		// finishes, so it cannot be tapped mid-grow. The callback keeps this bubble, since the
		// field holds a newer one by then.
		FeverEnemyObject.transform.localScale = new Vector3(0.1f,0.1f,FeverEnemyObject.transform.localScale.z);

		GameObject EnemyObject = FeverEnemyObject;
		Go.to(FeverEnemyObject.transform,0.4f,new GoTweenConfig()
			.scale(new Vector3(0.8f, 0.8f, FeverEnemyObject.transform.localScale.z), false)
			.onComplete(c => {
				EnemyObject.collider.enabled = true;
			}));

		// Renaming drops the "(Clone)" suffix that Instantiate appends. Update accepts taps only
		// on FeverEnemy001 to 003, so a bubble with any other name is never counted.
		FeverEnemyObject.name = "FeverEnemy" + DataManager.EnemyType[ID];
           
                  }
    	}

	/// <summary>
	/// Ends the round. It stops spawning, hides the ad icons and frames, blocks taps and slides the
	/// end message in, then chains the ad, result digits, result panel and cleanup through tween
	/// callbacks.
	/// </summary>
	void ResultStart(){

		//ゲームオブジェクト生成をやめる
		CancelInvoke("EnemyCreate");
		MainController.nendAdIconHide();

		if(PlayerPrefs.GetInt("IconAdMode") == 1){

			//imobile hide
			MainController.ChangeImobileiconHide();
		}else if(PlayerPrefs.GetInt("IconAdMode") == 2){

			//webview hide
			MainController.ChangeWebViewiconHide();
		}
		GameObject.Find("Frame_icn1Fever").renderer.enabled=false;
		GameObject.Find("Frame_icn2Fever").renderer.enabled=false;
		GameObject.Find("Frame_icn3Fever").renderer.enabled=false;
		MainController.nendAdIconFeverHide();
		UIController.iconFrameHidden();
		// Set before the message tween, so taps during the result sequence are ignored.
		RayEnd=true;

		//最後の敵倒したメッセージ表示
		Go.to(EndMess.transform,0.8f,new GoTweenConfig()
			.localPosition(new Vector3(328, 500, EndMess.transform.localPosition.z), false)
			.onComplete (c => {

			// Mode 1 shows an interstitial; modes 0 and 2 show the big view after BigBanaWait's
			// delay.
			if(PlayerPrefs.GetInt("FeverAdMode") == 1){
				Debug.Log("imobile === InterstitialShow");
				MainController.InterstitialShow();

			}else if(PlayerPrefs.GetInt("FeverAdMode") == 0 || PlayerPrefs.GetInt("FeverAdMode") == 2){
				Debug.Log("nend === 300 250 show");

				StartCoroutine ("BigBanaWait");

			}

			// The result digits are filled before the panel slides in to (236, 670).
			GetExpDisp();

				StartCoroutine(EndMessWaite(() => {

					Go.to(FeverResult.transform,1.0f,new GoTweenConfig()
						.localPosition(new Vector3(236, 670, FeverResult.transform.localPosition.z), false)
						.onComplete (d => {
				
							Type1.SetActive(false);
							Bath.SetActive(false);

							Timer.SetActive(false);

						//EndMessフェードアウト


						StartCoroutine (EnemyGoAlpha0 (EndMess, 0.5f, () => {



							// These arrays are the snapshot from the last EnemyCreate call, taken
							// before it spawned, so they can miss the newest bubble.
							foreach(GameObject obj in FeverRemainEnemyType1){
								Destroy(obj.gameObject);
							}

							foreach(GameObject obj in FeverRemainEnemyType2){
								Destroy(obj.gameObject);
							}

							foreach(GameObject obj in FeverRemainEnemyType3){
								Destroy(obj.gameObject);
							}

							// Destroy takes effect only at the end of the frame, so this fresh
							// lookup still finds the bubbles just destroyed, plus any the snapshot
							// missed. Hiding them and disabling their colliders makes them all
							// disappear at once.
							FeverRemainEnemyType1 =  GameObject.FindGameObjectsWithTag("FeverEnemyType001");
							FeverRemainEnemyType2 =  GameObject.FindGameObjectsWithTag("FeverEnemyType002");
							FeverRemainEnemyType3 =  GameObject.FindGameObjectsWithTag("FeverEnemyType003");

							foreach(GameObject obj in FeverRemainEnemyType1){
								obj.renderer.enabled = false;
								obj.collider.enabled = false; 

							}

							foreach(GameObject obj in FeverRemainEnemyType2){
								obj.renderer.enabled = false;
								obj.collider.enabled = false ;

							}

							foreach(GameObject obj in FeverRemainEnemyType3){

								obj.renderer.enabled = false;
								obj.collider.enabled = false;

							}

							StartCoroutine("WaiteCloseBtn");

							// Stops the Wash animation once the result is showing.
							tk2dSpriteAnimator Type1SpriteAnime = Wash.GetComponent<tk2dSpriteAnimator>();
							Type1SpriteAnime.Stop();


						}));


					}));

				}));
			}));

	}


	/// <summary>
	/// Waits the delay stored under "BigBanasec" (zero when the key is unset), brings AdViewBig
	/// forward to z -30, shows the ad for the current FeverAdMode and then enables its close button
	/// collider.
	/// </summary>
	public IEnumerator BigBanaWait(){		
		float getBigBanasec = PlayerPrefs.GetFloat("BigBanasec");
		Debug.Log("getBigBanasec" + getBigBanasec);
		yield return new WaitForSeconds (getBigBanasec);
		AdViewBig.transform.localPosition = new Vector3(AdViewBig.transform.localPosition.x,AdViewBig.transform.localPosition.y,-30);

                  
		if(PlayerPrefs.GetInt("FeverAdMode") == 2){
			MainController.FeverAdViewShow();
		}else if(PlayerPrefs.GetInt("FeverAdMode") == 0){
                  		MainController.Bigbanner2Show();
                  }

		AdViewBigCloseBtn.collider.enabled = true;
              }

              //閉じるボタンの待ち時間
              public IEnumerator WaiteCloseBtn(){
		// The close button becomes tappable two seconds after the cleanup starts this coroutine.
		yield return new WaitForSeconds (2.0f);
		FeverCloseBtn.collider.enabled = true;
	}

	/// <summary>
	/// Hides whichever big ad FeverAdMode selected and deactivates AdViewBig.
	/// </summary>
	private void CloseAdBigView(){
		if(PlayerPrefs.GetInt("FeverAdMode") == 2){
			MainController.FeverAdViewHide();
              }else if(PlayerPrefs.GetInt("FeverAdMode") == 0){
                  		MainController.Bigbanner2Hide();
                  }
		AdViewBig.SetActive(false);
	}

	/// <summary>
	/// Gives the end message 0.8 seconds on screen before running the callback; a null callback is
	/// allowed.
	/// </summary>
	public IEnumerator EndMessWaite(Action cb){

		yield return new WaitForSeconds (0.8f);

		if (cb != null) {
			cb ();
		}

		yield return 0;

	}

	/// <summary>
	/// After 0.8 seconds it restores the banners, icons and the UI objects hidden in FeverBoot,
	/// reboots DataManager, records the play time and adds each tally as experience. It then
	/// destroys this controller's object, which also ends its coroutines.
	/// </summary>
	public IEnumerator ResultClose(){

		yield return new WaitForSeconds (0.8f);

		MainController.nendAdBannerShow();
		MainController.nendAdBanner2Hide();

		MainController.nendAdIconShow();

		if(PlayerPrefs.GetInt("IconAdMode") == 1){

			//imobile show
			MainController.ChangeImobileiconShow();
		}else if(PlayerPrefs.GetInt("IconAdMode") == 2){

			//webview show
			MainController.ChangeWebViewiconShow();
		}

		UIController.iconFrameShow();

		UIController.feverEndDestroy();
		Character.renderer.enabled = true;

		UIBottom.SetActive(true);
		Bar.SetActive(true);
		Heart.SetActive(true);

		DataManager.Boot();

		// Stored as DateTime.Now.ToString(), that is local time in the current culture's format.
		PlayerPrefs.SetString("LastFeverPlayTime", System.DateTime.Now.ToString());
		// Each type's tally goes to ExpAdd with its index 0 to 2, the same order Update uses.
		DataManager.ExpAdd(0,FerverEnemyGetExp[0],true);
		DataManager.ExpAdd(1,FerverEnemyGetExp[1],true);
		DataManager.ExpAdd(2,FerverEnemyGetExp[2],true);
		UIController.NowPlay = true;

		GameObject ChildAttack = Character.transform.FindChild("attack").gameObject;
		ChildAttack.collider.enabled = true;

		Destroy(gameObject);

	}


	//背景透明度を0にするやつ
	public IEnumerator GoAlpha0(tk2dSprite sprite, float sec, Action cb ) {

		// Runs for about twice sec seconds, since aTime advances by half the frame time, and then
		// calls cb.
		float aTime = 0;

		while ( aTime < sec ) {

			aTime += Time.deltaTime/2;

			if(aTime<=0.02f)
			{

				sprite.color = new Color (sprite.color.r, sprite.color.g, sprite.color.b, sec-aTime);

			}
			yield return 0;

		}

		if (cb != null) {
			cb ();
		}

		yield return 0;
	}
	//透明度１００
	public IEnumerator GoAlpha255(tk2dSprite sprite, float sec, Action cb ) {

		// Alpha rises as aTime/sec while aTime grows by half the frame time, so sec 0.5 fades in
		// over about one second; cb runs after the loop.
		float aTime = 0;

		while ( aTime < sec ) {

			aTime += Time.deltaTime/2;


			sprite.color = new Color (sprite.color.r, sprite.color.g, sprite.color.b, aTime/sec);

			yield return 0;

		}

		if (cb != null) {
			cb ();
		}

		yield return 0;
	}
	/// <summary>
	/// Alpha falls from about 1 to 0; with sec 0.6 it fades out over about 1.2 seconds. The fade
	/// ends early once the sprite is destroyed (a popup goes with its bubble). The callback runs
	/// after the last step.
	/// </summary>
	public IEnumerator EnemyGoAlpha0(tk2dSprite sprite, float sec, Action cb ) {

		float aTime = 0;

		while ( aTime < sec && sprite != null ) {

			aTime += Time.deltaTime/2;

		
			sprite.color = new Color (sprite.color.r, sprite.color.g, sprite.color.b, 1-aTime/sec);

			
			yield return 0;

		}

		// cb also runs when the loop stopped because the sprite was destroyed, which is why
		// Update's callback checks its target before Destroy.
		if (cb != null) {
			cb ();
		}

		yield return 0;
	}




	/// <summary>
	/// Writes each type's tally, and that tally times the multiplier, as three digit sprites. It
	/// then writes the multiplier sprites and a four-digit grand total. Values above 999, or above
	/// 9999 for the total, match no branch and leave those sprites unchanged.
	/// </summary>
	void GetExpDisp(){

		string GetCountString = FerverEnemyGetExp[0].ToString();
		string NumberS,NumberF,Number;

		// Digits are taken from the decimal string and padded on the left with zero sprites: a
		// tally of 42 gives "42", so the sprites read 0, 4, 2.
		if(FerverEnemyGetExp[0] <= 9){
			Number = GetCountString.Substring(0,1);

			Type1CountSprite[0].SetSprite("sisterscore_1_0");
			Type1CountSprite[1].SetSprite("sisterscore_1_0");
			Type1CountSprite[2].SetSprite("sisterscore_1_" + Number);

		}else if(FerverEnemyGetExp[0] <= 99 && FerverEnemyGetExp[0] >= 10){
			Number = GetCountString.Substring(1,1);
			NumberS = GetCountString.Substring(0,1);

			Type1CountSprite[0].SetSprite("sisterscore_1_0");
			Type1CountSprite[1].SetSprite("sisterscore_1_" + NumberS);
			Type1CountSprite[2].SetSprite("sisterscore_1_" + Number);
		}else if(FerverEnemyGetExp[0] <= 999 && FerverEnemyGetExp[0] >= 100){
			Number = GetCountString.Substring(2,1);
			NumberS = GetCountString.Substring(1,1);
			NumberF = GetCountString.Substring(0,1);

			Type1CountSprite[0].SetSprite("sisterscore_1_" + NumberF);
			Type1CountSprite[1].SetSprite("sisterscore_1_" + NumberS);
			Type1CountSprite[2].SetSprite("sisterscore_1_" + Number);
		}

		string GetCountType1;


		if(!DataManager.HomelessFeverFlg){
			// A tally of 42 with multiplier 3 gives 126, shown as 1, 2, 6.
			GetCountType1 = (FerverEnemyGetExp[0] * DataManager.EnemyFeverExp).ToString();

		}else{
			GetCountType1 = (FerverEnemyGetExp[0] * DataManager.HomelessEnemyFeverExp).ToString();

		}
		string GetCountTypeString1;

		GetCountString = GetCountTypeString1 = GetCountType1;

		if(int.Parse(GetCountType1) <= 9){
			Number = GetCountTypeString1.Substring(0,1);

			Type1Score[0].SetSprite("sisterscore_1_0");
			Type1Score[1].SetSprite("sisterscore_1_0");
			Type1Score[2].SetSprite("sisterscore_1_" + Number);

		}else if(int.Parse(GetCountType1) <= 99 && int.Parse(GetCountType1) >= 10){
			Number = GetCountTypeString1.Substring(1,1);
			NumberS = GetCountTypeString1.Substring(0,1);

			Type1Score[0].SetSprite("sisterscore_1_0");
			Type1Score[1].SetSprite("sisterscore_1_" + NumberS);
			Type1Score[2].SetSprite("sisterscore_1_" + Number);
		}else if(int.Parse(GetCountType1) <= 999 && int.Parse(GetCountType1) >= 100){
			Number = GetCountTypeString1.Substring(2,1);
			NumberS = GetCountTypeString1.Substring(1,1);
			NumberF = GetCountTypeString1.Substring(0,1);

			Type1Score[0].SetSprite("sisterscore_1_" + NumberF);
			Type1Score[1].SetSprite("sisterscore_1_" + NumberS);
			Type1Score[2].SetSprite("sisterscore_1_" + Number);
		}

		// Type 2 repeats the same layout with the sisterscore_2_ sprites.
		string GetCountTypeString2 = FerverEnemyGetExp[1].ToString();
		GetCountString = FerverEnemyGetExp[1].ToString();
		string NumberT;

		if(FerverEnemyGetExp[1] <= 9){
			NumberT = GetCountTypeString2.Substring(0,1);

			Type2CountSprite[0].SetSprite("sisterscore_2_0");
			Type2CountSprite[1].SetSprite("sisterscore_2_0");
			Type2CountSprite[2].SetSprite("sisterscore_2_" + NumberT);

		}else if(FerverEnemyGetExp[1] <= 99 && FerverEnemyGetExp[1] >= 10){
			NumberT = GetCountTypeString2.Substring(1,1);
			NumberS = GetCountTypeString2.Substring(0,1);

			Type2CountSprite[0].SetSprite("sisterscore_2_0");
			Type2CountSprite[1].SetSprite("sisterscore_2_" + NumberS);
			Type2CountSprite[2].SetSprite("sisterscore_2_" + NumberT);
		}else if(FerverEnemyGetExp[1] <= 999 && FerverEnemyGetExp[1] >= 100){
			NumberT = GetCountTypeString2.Substring(2,1);
			NumberS = GetCountTypeString2.Substring(1,1);
			NumberF = GetCountTypeString2.Substring(0,1);

			Type2CountSprite[0].SetSprite("sisterscore_2_" + NumberF);
			Type2CountSprite[1].SetSprite("sisterscore_2_" + NumberS);
			Type2CountSprite[2].SetSprite("sisterscore_2_" + NumberT);
		}

		string GetCountType2;

		if(!DataManager.HomelessFeverFlg){
			GetCountType2 = (FerverEnemyGetExp[1] * DataManager.EnemyFeverExp).ToString();

		}else{
			GetCountType2 = (FerverEnemyGetExp[1] * DataManager.HomelessEnemyFeverExp).ToString();

		}
		string GetCountTypeString3;

		GetCountString = GetCountTypeString3 = GetCountType2;

		if(int.Parse(GetCountType2) <= 9){
			NumberT = GetCountTypeString3.Substring(0,1);

			Type2Score[0].SetSprite("sisterscore_2_0");
			Type2Score[1].SetSprite("sisterscore_2_0");
			Type2Score[2].SetSprite("sisterscore_2_" + NumberT);

		}else if(int.Parse(GetCountType2) <= 99 && int.Parse(GetCountType2) >= 10){
			NumberT = GetCountTypeString3.Substring(1,1);
			NumberS = GetCountTypeString3.Substring(0,1);

			Type2Score[0].SetSprite("sisterscore_2_0");
			Type2Score[1].SetSprite("sisterscore_2_" + NumberS);
			Type2Score[2].SetSprite("sisterscore_2_" + NumberT);
		}else if(int.Parse(GetCountType2) <= 999 && int.Parse(GetCountType2) >= 100){
			NumberT = GetCountTypeString3.Substring(2,1);
			NumberS = GetCountTypeString3.Substring(1,1);
			NumberF = GetCountTypeString3.Substring(0,1);

			Type2Score[0].SetSprite("sisterscore_2_" + NumberF);
			Type2Score[1].SetSprite("sisterscore_2_" + NumberS);
			Type2Score[2].SetSprite("sisterscore_2_" + NumberT);
		}

		// Type 3 repeats it with the sisterscore_3_ sprites.
		string GetCountTypeString4 = FerverEnemyGetExp[2].ToString();
		Debug.Log("GetCountTypeString3 === " + GetCountTypeString4);
		GetCountString = FerverEnemyGetExp[2].ToString();

		if(FerverEnemyGetExp[2] <= 9){
			NumberT = GetCountTypeString4.Substring(0,1);

			Type3CountSprite[0].SetSprite("sisterscore_3_0");
			Type3CountSprite[1].SetSprite("sisterscore_3_0");
			Type3CountSprite[2].SetSprite("sisterscore_3_" + NumberT);
			Debug.Log("Score1111");

		}else if(FerverEnemyGetExp[2] <= 99 && FerverEnemyGetExp[2] >= 10){
			NumberT = GetCountTypeString4.Substring(1,1);
			NumberS = GetCountTypeString4.Substring(0,1);

			Type3CountSprite[0].SetSprite("sisterscore_3_0");
			Type3CountSprite[1].SetSprite("sisterscore_3_" + NumberS);
			Type3CountSprite[2].SetSprite("sisterscore_3_" + NumberT);

			Debug.Log("Score2222");

		}else if(FerverEnemyGetExp[2] <= 999 && FerverEnemyGetExp[2] >= 100){
			NumberT = GetCountTypeString4.Substring(2,1);
			NumberS = GetCountTypeString4.Substring(1,1);
			NumberF = GetCountTypeString4.Substring(0,1);

			Type3CountSprite[0].SetSprite("sisterscore_3_" + NumberF);
			Type3CountSprite[1].SetSprite("sisterscore_3_" + NumberS);
			Type3CountSprite[2].SetSprite("sisterscore_3_" + NumberT);
			Debug.Log("Score3333");
		}

		Debug.Log("GetCountTypeString3 === " + GetCountTypeString4);

		string GetCountType3;

		if(!DataManager.HomelessFeverFlg){
			GetCountType3 = (FerverEnemyGetExp[2] * DataManager.EnemyFeverExp).ToString();

		}else{
			GetCountType3 = (FerverEnemyGetExp[2] * DataManager.HomelessEnemyFeverExp).ToString();

		}
		string GetCountTypeString5;
		GetCountString = GetCountTypeString5 = GetCountType3;

		if(int.Parse(GetCountType3) <= 9){
			NumberT = GetCountTypeString5.Substring(0,1);

			Type3Score[0].SetSprite("sisterscore_3_0");
			Type3Score[1].SetSprite("sisterscore_3_0");
			Type3Score[2].SetSprite("sisterscore_3_" + NumberT);

		}else if(int.Parse(GetCountType3) <= 99 && int.Parse(GetCountType3) >= 10){
			NumberT = GetCountTypeString5.Substring(1,1);
			NumberS = GetCountTypeString5.Substring(0,1);

			Type3Score[0].SetSprite("sisterscore_3_0");
			Type3Score[1].SetSprite("sisterscore_3_" + NumberS);
			Type3Score[2].SetSprite("sisterscore_3_" + NumberT);
		}else if(int.Parse(GetCountType3) <= 999 && int.Parse(GetCountType3) >= 100){
			NumberT = GetCountTypeString5.Substring(2,1);
			NumberS = GetCountTypeString5.Substring(1,1);
			NumberF = GetCountTypeString5.Substring(0,1);

			Type3Score[0].SetSprite("sisterscore_3_" + NumberF);
			Type3Score[1].SetSprite("sisterscore_3_" + NumberS);
			Type3Score[2].SetSprite("sisterscore_3_" + NumberT);
		}


		//倍率　
			for(int i = 0; i <= FerverEnemyGetExp.Length-1; i++){


			// Every multiplier sprite shows the same value, one per tally slot, so Bairitsu must
			// be at least as long as FerverEnemyGetExp.
			if(!DataManager.HomelessFeverFlg){
				Bairitsu[i].SetSprite("score"+DataManager.EnemyFeverExp);

			}else{
				Bairitsu[i].SetSprite("score"+DataManager.HomelessEnemyFeverExp);
			}
		}

		if(!DataManager.HomelessFeverFlg){
			// The total is the summed tallies times the multiplier: (42 + 10 + 5) * 3 = 171, shown
			// by the four sprites as 0, 1, 7, 1.
			AllTypeScore = (FerverEnemyGetExp[0] + FerverEnemyGetExp[1] + FerverEnemyGetExp[2]) * DataManager.EnemyFeverExp;
		}else{
			AllTypeScore = (FerverEnemyGetExp[0] + FerverEnemyGetExp[1] + FerverEnemyGetExp[2]) * DataManager.HomelessEnemyFeverExp;
		}
		string AllTypeScoreString = AllTypeScore.ToString();

		Debug.Log("AllTypeScoreString" + AllTypeScoreString);

		if(AllTypeScore <= 9){
			Number = AllTypeScoreString.Substring(0,1);

			AllTypeScoreSprite[0].SetSprite("resultscore0");
			AllTypeScoreSprite[1].SetSprite("resultscore0");
			AllTypeScoreSprite[2].SetSprite("resultscore0");
			AllTypeScoreSprite[3].SetSprite("resultscore" +  Number);

		}else if(AllTypeScore <= 99 && AllTypeScore >= 10){
			Number = AllTypeScoreString.Substring(1,1);
			NumberS = AllTypeScoreString.Substring(0,1);

			AllTypeScoreSprite[0].SetSprite("resultscore0");
			AllTypeScoreSprite[1].SetSprite("resultscore0");
			AllTypeScoreSprite[2].SetSprite("resultscore" +  NumberS);
			AllTypeScoreSprite[3].SetSprite("resultscore" +  Number);
		}else if(AllTypeScore <= 999 && AllTypeScore >= 100){
			Number = AllTypeScoreString.Substring(2,1);
			NumberS = AllTypeScoreString.Substring(1,1);
			NumberF = AllTypeScoreString.Substring(0,1);

			AllTypeScoreSprite[0].SetSprite("resultscore0");
			AllTypeScoreSprite[1].SetSprite("resultscore" + NumberF);
			AllTypeScoreSprite[2].SetSprite("resultscore" + NumberS);
			AllTypeScoreSprite[3].SetSprite("resultscore" + Number);	




		}else if(AllTypeScore <= 9999 && AllTypeScore >= 1000){
			Number = AllTypeScoreString.Substring(3,1);
			NumberS = AllTypeScoreString.Substring(2,1);
			NumberF = AllTypeScoreString.Substring(1,1);
			string NumberT1 = AllTypeScoreString.Substring(0,1);

			AllTypeScoreSprite[0].SetSprite("resultscore" + NumberT1);
			AllTypeScoreSprite[1].SetSprite("resultscore" + NumberF);
			AllTypeScoreSprite[2].SetSprite("resultscore" + NumberS);
			AllTypeScoreSprite[3].SetSprite("resultscore" + Number);	


		}

		}
}

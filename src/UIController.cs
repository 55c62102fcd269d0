/*
 * Drives the game's UI by button name. Awake restores the BGM mute and pins the top and bottom UI
 * roots to the screen edges. UIBtnPush opens fever, menu, share, collection, help and sound
 * actions, and each of these shows or hides ad views through MainController. CloseView undoes the
 * menu and share windows after a delay, and it is the only place NowPlay is set back to true. The
 * collection pages load EvolutionType flags from PlayerPrefs into DataManager.EvolutionID_Array to
 * unlock icons. PushIconBtn, NextSerifTap, SerifBtnTap and SyousaiBtnTap share SerifStringFix and
 * seriftapnum to pick line sprites and voices.
 */
using UnityEngine;
using System.Collections;

public class UIController : MonoBehaviour {
	public MainController MainController;
	public DataManager DataManager;
	
	GameObject Character;
	
	/// <summary>
	/// Set false by the Fever, Menu, Twitter, Zukan and ZukanClose branches of UIBtnPush; only
	/// CloseView's "menu" and "twitter" branches set it true again.
	/// </summary>
	public bool NowPlay = true;
	public GameObject UI;
	public GameObject ADUI;
	public GameObject UIBottom;
	
	public tk2dSprite[] UIBtn;
	/// <summary>
	/// Indices in use: 0 opened by "Menu", 1 by "Twitter", 2 by "Zukan", 3 closed by "DetailClose",
	/// 4 opened by ZukanEvoListView; the array needs at least five entries.
	/// </summary>
	public GameObject[] UIWindow;
	public bool[] UIWindowFlg;
	
	public GameObject Frame_icn1;
	public GameObject Frame_icn2;
	
	public GameObject FeverObj;
	
//ZUKAN
	public tk2dSprite[] DetailIconList;
	public tk2dSprite[] DetailIconList2;
	
	public GameObject[] DetailListPage;
	public GameObject ZukanDetail;
	public tk2dSprite SerifBtn;
	public tk2dSprite SyousaiBtn;
	public GameObject SerifNextObj;
	public GameObject SerifWaku;
	
	float IconRatio;
	
	Vector3 UIpos;
	Vector3 UIposBottom;
	
	public bool DetailPageClose = false;
	public tk2dSpriteAnimation[] DetailAnimationList;
	public tk2dSpriteAnimator anim;
	
	public tk2dSprite SerifSprite;
	/// <summary>
	/// Icon number padded to three digits by PushIconBtn, e.g. 7 gives "007" and 12 gives "012";
	/// sprite and voice names append a, b or c to it.
	/// </summary>
	public string SerifStringFix;
	
	/// <summary>
	/// Read in Awake; PlayerPrefs.GetFloat returns 0 when the key is absent, so CloseView then
	/// waits no time.
	/// </summary>
	float ActiveClosesec;
	/// <summary>
	/// Counts taps on the line box in NextSerifTap, cycling 1, 2, then back to 0.
	/// </summary>
	int seriftapnum = 0;
	
	public GameObject[] DetailParts;
	
	public GameObject Imobileicon;
		
	/// <summary>
	/// True means BGM is muted; it is saved as BgmSetting 2 (muted) or 1 in OnDestroy.
	/// </summary>
	bool SoundSetting = false;
	
	public GameObject[] FerverIconFrame;
	public GameObject AdsImobileWall;
	public GameFeatObserver GameFeatObserver;
	
	public GameObject[] LockObj;
	// Use this for initialization
	void Awake () {
		ActiveClosesec = PlayerPrefs.GetFloat("ActiveClosesec");
		// Only the stored value 2 restores mute; any other value, including an absent key (0),
		// leaves sound on.
		if(PlayerPrefs.GetInt("BgmSetting") == 2){
			SoundSetting = true;
			Singleton<SoundManager>.Instance.bgm_mute = SoundSetting ? true : false;
		}
			// World positions of the screen's top centre and bottom centre; only their x and y are
			// copied to the UI roots below.
			UIpos = Camera.main.ScreenToWorldPoint(new Vector2(Screen.width*0.5f,Screen.height));
			UIposBottom = Camera.main.ScreenToWorldPoint(new Vector2(Screen.width*0.5f,0));
			
			UI.transform.position = new Vector3(UIpos.x,UIpos.y,UI.transform.localPosition.z);
			ADUI.transform.position = new Vector3(UIpos.x,UIpos.y,UI.transform.localPosition.z);
			UIBottom.transform.position = new Vector3(UIposBottom.x,UIposBottom.y,UIBottom.transform.position.z);
	}
	
	void Start() {
		Character = GameObject.Find("Character");
		
		Debug.Log("DpiRatio === " +  PlayerPrefs.GetFloat("DpiRatio"));
		
		// Clears every flag so no window counts as open when play begins.
		for(int i = 0; i <= UIWindowFlg.Length -1 ; i++){
			UIWindowFlg[i] = false;
		}
		MainController.nendAdIconShow();
		MainController.nendAdBannerShow();
	}
	
	
	// Update is called once per frame
	void Update () {
		
	}
	
	/// <summary>
	/// Runs the action for a button name, and names it does not match do nothing. The icon ad to
	/// hide or show is picked by IconAdMode: 1 and 2 each call their own method, and any other
	/// value calls neither.
	/// </summary>
	void UIBtnPush (string arg_name){
		
		if(arg_name == "Fever"){
			
		// FeverCnt counts fever starts and persists across sessions.
		int push_cnt = PlayerPrefs.GetInt("FeverCnt");
		PlayerPrefs.SetInt("FeverCnt",push_cnt+1);
		
			Character = GameObject.Find("Character");
		
		NowPlay = false;
		
		DataManager.EnemyDel();
		Character.renderer.enabled = false;
		// Throws if the character has no child named "attack"; its collider is turned off with the
		// renderer so the hidden character cannot hit during fever.
		GameObject ChildAttack = Character.transform.FindChild("attack").gameObject;
		ChildAttack.collider.enabled = false;
		
		FeverObj = Instantiate(Resources.Load("Fever"),new Vector3(0,0,0), Quaternion.identity) as GameObject;
		// The fixed name lets feverEndDestroy find this object with GameObject.Find.
		FeverObj.name = "Fever";
		FeverObj.SendMessage("FeverBoot");
		
		// Starting a fever consumes the bonus flag.
		if(DataManager.TwitterBonus){
			DataManager.TwitterBonus = false;

		}

MainController.nendAdBannerHide();
MainController.nendAdBanner2Show();

MainController.nendAdIconFeverShow();
// FerverIconFrame must hold at least three entries.
FerverIconFrame[0].renderer.enabled = true;
FerverIconFrame[1].renderer.enabled = true;
FerverIconFrame[2].renderer.enabled = true;
    Singleton<SoundManager>.Instance.PlayBGM("Fever",true);
	}else if(arg_name == "Menu"){
		
		UIBottom.SetActive(false);
		NowPlay = false;
		
		UIWindow[0].SetActive(true);
MainController.Bigbanner1Show();

MainController.nendAdIconHide();
if(PlayerPrefs.GetInt("IconAdMode") == 1){
MainController.ChangeImobileiconHide();
}else if(PlayerPrefs.GetInt("IconAdMode") == 2){
MainController.ChangeWebViewiconHide();
}
	}else if(arg_name == "Twitter"){
		
		UIBottom.SetActive(false);
		NowPlay = false;

		UIWindowFlg[1] = true;
		UIWindow[1].SetActive(true);
MainController.nendAdBanner1Show();
MainController.nendAdBanner2Show();

MainController.nendAdIconHide();
if(PlayerPrefs.GetInt("IconAdMode") == 1){
MainController.ChangeImobileiconHide();
}else if(PlayerPrefs.GetInt("IconAdMode") == 2){
MainController.ChangeWebViewiconHide();
}
	}else if(arg_name == "Zukan"){
		UIBottom.SetActive(false);
		NowPlay = false;
		// Icons are refreshed before the collection window is shown, and the menu window is closed
		// in its place.
		ZukanListView();
		UIWindow[0].SetActive(false);
		UIWindow[2].SetActive(true);
				
MainController.Bigbanner1Hide();

MainController.nendAdIconHide();
if(PlayerPrefs.GetInt("IconAdMode") == 1){
MainController.ChangeImobileiconHide();
}else if(PlayerPrefs.GetInt("IconAdMode") == 2){
MainController.ChangeWebViewiconHide();
}

	}else if(arg_name == "ZukanClose"){
		NowPlay = false;
		UIWindow[2].SetActive(false);
	// Returns to the menu by rerunning the "Menu" branch, which hides the bottom bar and reopens
	// window 0.
	UIBtnPush("Menu");
	}else if(arg_name == "CPIView"){
	// CpiAdMode picks the wall to show: 0 makes a static call through AndroidJavaClass, which
	// works only on Android; 1 sends WallShow to AdsImobileWall; 2 calls GameFeatObserver.loadGF;
	// any other value does nothing.
	if(PlayerPrefs.GetInt("CpiAdMode") == 0){
		AndroidJavaClass test = new AndroidJavaClass("com.app.ralbedor.shinrun.AdcropsCustomizeDemoActivity");
		test.CallStatic("adcrops");
		}else if(PlayerPrefs.GetInt("CpiAdMode") == 1){
			AdsImobileWall.SendMessage("WallShow");
		}else if(PlayerPrefs.GetInt("CpiAdMode") == 2){
			GameFeatObserver.loadGF();
		}
	}else if(arg_name == "Help"){
		MainController.Bigbanner1Hide();
		
		// Help destroys the icon ad instead of hiding it, because the Tutorial scene then replaces
		// this one.
		MainController.nendAdIconDestroy();
		if(PlayerPrefs.GetInt("IconAdMode") == 1){
		MainController.ChangeImobileiconHide();
		}else if(PlayerPrefs.GetInt("IconAdMode") == 2){
		MainController.ChangeWebViewiconHide();
		}
		
		Application.LoadLevel("Tutorial");
	}else if(arg_name == "bgm"){
		// The mute applies at once but is written to PlayerPrefs only in OnDestroy.
		SoundSetting =!SoundSetting;
		
		Singleton<SoundManager>.Instance.bgm_mute = SoundSetting ? true : false;
	}
	
	}
	
	/// <summary>
	/// Saving here lets Awake restore the mute in the next load of the scene.
	/// </summary>
	void OnDestroy (){
		if(SoundSetting){
			PlayerPrefs.SetInt("BgmSetting",2);
		}else{
			PlayerPrefs.SetInt("BgmSetting",1);
		}
		
	}
	
	/// <summary>
	/// Must be run with StartCoroutine. Only "menu" and "twitter" wait ActiveClosesec, and other
	/// names act at once. Names are lower case, unlike UIBtnPush's.
	/// </summary>
	public IEnumerator CloseView (string arg_name){
		Debug.Log(ActiveClosesec);
			if(arg_name == "menu"){
				yield return new WaitForSeconds(ActiveClosesec);
				UIWindow[0].SetActive(false);
MainController.Bigbanner1Hide();

MainController.nendAdIconShow();
if(PlayerPrefs.GetInt("IconAdMode") == 1){
MainController.ChangeImobileiconShow();
}else if(PlayerPrefs.GetInt("IconAdMode") == 2){
MainController.ChangeWebViewiconShow();
}
				NowPlay = true;
			UIBottom.SetActive(true);
			}else if(arg_name == "twitter"){
				yield return new WaitForSeconds(ActiveClosesec);
				
MainController.nendAdBanner1Hide();
MainController.nendAdBanner2Hide();
MainController.nendAdIconShow();
if(PlayerPrefs.GetInt("IconAdMode") == 1){
MainController.ChangeImobileiconShow();
}else if(PlayerPrefs.GetInt("IconAdMode") == 2){
MainController.ChangeWebViewiconShow();
}
				UIWindow[1].SetActive(false);
				NowPlay = true;
			UIBottom.SetActive(true);
			}else if(arg_name == "DetailList1"){
				DetailListPage[0].SetActive(false);
			UIWindow[0].SetActive(true);

MainController.Bigbanner1Show();
			}else if(arg_name == "DetailList2"){
				DetailListPage[1].SetActive(false);
			UIWindow[0].SetActive(true);

MainController.Bigbanner1Show();
			}else if(arg_name == "DetailClose") {
			Singleton<SoundManager>.Instance.StopAllSE();
			seriftapnum = 0;
				UIWindow[3].SetActive(false);
				// DetailPageClose, set in PushIconBtn, picks the list page the icon came from:
				// false for icons 1–9 (page 0), true for later icons (page 1).
				if(!DetailPageClose){
					DetailListPage[0].SetActive(true);
				}else{
					DetailListPage[1].SetActive(true);
				}	
			}else if(arg_name == "EvoClose"){
				// Goes back from the evolution list (window 4) to the collection window (2).
				UIWindow[4].SetActive(false);
				UIWindow[2].SetActive(true);
			}else if(arg_name == "ZukanMovie"){
				DetailListPage[2].SetActive(false);
			UIWindow[0].SetActive(true);
			
MainController.Bigbanner1Show();	
			}
	}
	
	public void UIActiveChange (bool change){
		UI.SetActive(change);
		UIBottom.SetActive(change);
	}
	
	public void iconFrameShow(){
		Frame_icn1.SetActive(true);
		Frame_icn2.SetActive(true);
	}
	public void iconFrameHidden(){
		Frame_icn1.SetActive(false);
		Frame_icn2.SetActive(false);
	}
	/// <summary>
	/// Looks up the object by the name "Fever" given at creation; if none exists, nothing happens.
	/// </summary>
	public void feverEndDestroy(){
		if(GameObject.Find("Fever") != null){
		Destroy(GameObject.Find("Fever"));
		}
	}
	
	/// <summary>
	/// Turns UIBtn[1] on or off: true shows the "on" sprite and accepts taps, false shows "off" and
	/// turns off its collider.
	/// </summary>
	public void ChangeSprite(bool flg){
		if(flg){
			UIBtn[1].SetSprite("btn_bath_on");
			UIBtn[1].collider.enabled = true;
		}else{
			UIBtn[1].SetSprite("btn_bath_off");
			UIBtn[1].collider.enabled = false;
		}
	}
	
	/// <summary>
	/// Reads EvolutionType2 upward into EvolutionID_Array, leaving indices 0 and 1 untouched. A
	/// stored 1 shows the icon sprite and turns on its tap collider, and other values leave the
	/// icon unchanged. DetailIconList must be at least as long as EvolutionID_Array.
	/// </summary>
	void ZukanListView (){
		DetailListPage[0].SetActive(true);
	
		for(int i = 2 ; i <= (DataManager.EvolutionID_Array.Length-1) ;  i++){
			DataManager.EvolutionID_Array[i] = PlayerPrefs.GetInt("EvolutionType"+i);

			if(DataManager.EvolutionID_Array[i] == 1){
				DetailIconList[i].SetSprite("zukan_icn"+i);
				DetailIconList[i].collider.enabled = true;
			}
			
		}
	}
	
	/// <summary>
	/// Icon 1 shows its introduction only, with the line button hidden and DetailParts left as they
	/// are; every other icon starts on line "a" with its voice.
	/// </summary>
	void PushIconBtn(int iconNo){
		
		SerifNextObj.SetActive(true);
		
		string prefix;
		// E.g. 5 gives "00"+5 = "005" and 15 gives "0"+15 = "015".
		if(iconNo <= 9 && iconNo >= 0){
			prefix = "00";
		}else{
			prefix = "0";
		}
		SerifStringFix = prefix+iconNo;
		
		if(iconNo == 1){
		SerifSprite.SetSprite("introduction_001");
		SerifWaku.collider.enabled = false;
		SyousaiBtn.SetSprite("btn_syousai_on");
		SyousaiBtn.collider.enabled = false;
		
		SerifBtn.renderer.enabled = false;
		SerifBtn.collider.enabled = false;
		
		SerifNextObj.SetActive(false);
		}else{
				SerifWaku.collider.enabled = true;
				SerifNextObj.SetActive(true);
			
			SerifWaku.collider.enabled = true;
		SerifSprite.SetSprite("evolution_serif_"+SerifStringFix+"a");
Singleton<SoundManager>.Instance.PlaySE("evolution_voice_"+SerifStringFix+"a");
		
		SerifBtn.renderer.enabled = true;
		
		SerifBtn.collider.enabled = true;
		
		SyousaiBtn.collider.enabled = true;
		SyousaiBtn.SetSprite("btn_syousai_off");
		}

		
		if(iconNo == 1){
			
		}else{
			for(int i = 0 ; i <= (DetailParts.Length-1) ; i++){
				DetailParts[i].SetActive(true);
			}
		}
		
		
		
		// Converts to a zero-based index for DetailAnimationList. E.g. icon 10 gives index 9,
		// which is past 8, so DetailPageClose becomes true and closing returns to page 1.
		iconNo = iconNo-1;
		
		if(iconNo >= 0 && iconNo <= 8){
			DetailPageClose = false;
		}else{
			DetailPageClose = true;
		}
		
		MainController.Bigbanner1Hide();

ZukanDetail.SetActive(true);
		// All list pages are hidden; CloseView("DetailClose") reopens the one chosen above.
		for(int i = 0 ; i <=(DetailListPage.Length-1) ; i++){
			DetailListPage[i].SetActive(false);
		}
			
		// Swapping the library and then calling Stop before Play restarts the "walk" clip for the
		// new icon.
		anim.Library = DetailAnimationList[iconNo];
		Debug.Log("iconNo ==="+iconNo);
		anim.Stop();
		anim.Play("walk");
		anim.CurrentClip.wrapMode = tk2dSpriteAnimationClip.WrapMode.Loop;	
	}
	
	/// <summary>
	/// Each tap stops playing voices, then shows line b on the first tap, c on the second, and a on
	/// the third, which resets the count to 0.
	/// </summary>
	void NextSerifTap(){
		seriftapnum = seriftapnum+1;
Singleton<SoundManager>.Instance.StopAllSE();
		if(seriftapnum == 1){
		SerifSprite.SetSprite("evolution_serif_"+SerifStringFix+"b");
Singleton<SoundManager>.Instance.PlaySE("evolution_voice_"+SerifStringFix+"b");
		}else if(seriftapnum == 2){
		SerifSprite.SetSprite("evolution_serif_"+SerifStringFix+"c");
Singleton<SoundManager>.Instance.PlaySE("evolution_voice_"+SerifStringFix+"c");		
		}else if(seriftapnum == 3){
		SerifSprite.SetSprite("evolution_serif_"+SerifStringFix+"a");
Singleton<SoundManager>.Instance.PlaySE("evolution_voice_"+SerifStringFix+"a");
		seriftapnum = 0;
		}
	}
	
	/// <summary>
	/// Swaps "walk" for "attack"; any clip other than "walk" switches back to "walk".
	/// </summary>
	void ChangeAnimation(){
		anim.Stop();
		if(anim.CurrentClip.name == "walk"){
			anim.Play("attack");
		}else{
			anim.Play("walk");
		}
		anim.CurrentClip.wrapMode = tk2dSpriteAnimationClip.WrapMode.Loop;	
	}
	
	/// <summary>
	/// Shows line "a" again without its voice. seriftapnum keeps its value here, so the next
	/// NextSerifTap continues from the earlier count.
	/// </summary>
	void SerifBtnTap(){
		SerifBtn.collider.enabled = false;
	SerifBtn.SetSprite("btn_serif_on");
	
	SyousaiBtn.collider.enabled = true;
	
	SyousaiBtn.SetSprite("btn_syousai_off");
	
	SerifSprite.SetSprite("evolution_serif_"+SerifStringFix+"a");
		SerifWaku.collider.enabled = true;
		SerifNextObj.SetActive(true);
	}
	
	/// <summary>
	/// Shows the introduction sprite for the current icon and turns off the line box's collider, so
	/// taps no longer advance lines.
	/// </summary>
	void SyousaiBtnTap(){
		SerifNextObj.SetActive(false);
		SyousaiBtn.collider.enabled = false;
		SyousaiBtn.SetSprite("btn_syousai_on");
		
		SerifBtn.SetSprite("btn_serif_off");
		SerifBtn.collider.enabled = true;
		
		SerifSprite.SetSprite("introduction_"+SerifStringFix);
		
		SerifWaku.collider.enabled = false;
	}
	
	/// <summary>
	/// Moves forward a list page: 1 goes from page 0 to 1, and 2 goes from page 1 to 2. On page 2,
	/// LockObj[0] is hidden when Oitati is 1 and LockObj[1] when PrestigeCnt is non-zero.
	/// </summary>
	void DetailNext(int num){
		if(num == 1){
			DetailListPage[0].SetActive(false);
			DetailListPage[1].SetActive(true);
		}else if(num == 2){
			DetailListPage[1].SetActive(false);
			DetailListPage[2].SetActive(true);
				if(PlayerPrefs.GetInt("Oitati") == 1){
					LockObj[0].SetActive(false);
				}
				if(PlayerPrefs.GetInt("PrestigeCnt") != 0){
					LockObj[1].SetActive(false);
				}
		}
	}
	
	/// <summary>
	/// Reverse of DetailNext: num 1 returns to page 0, num 2 to page 1.
	/// </summary>
	void DetailPrev(int num){
		if(num == 1){
			DetailListPage[0].SetActive(true);
			DetailListPage[1].SetActive(false);
		}else if(num == 2){
			DetailListPage[1].SetActive(true);
			DetailListPage[2].SetActive(false);
			// Going back shows both locks again; DetailNext(2) opens them from the stored progress.
			LockObj[0].SetActive(true);
			LockObj[1].SetActive(true);
		}
	}
	
	/// <summary>
	/// Replaces window 2 with window 4 and shows the unlocked icons in DetailIconList2; unlike
	/// ZukanListView it turns on no colliders.
	/// </summary>
	void ZukanEvoListView (){
MainController.nendAdIconHide();
if(PlayerPrefs.GetInt("IconAdMode") == 1){
MainController.ChangeImobileiconHide();
}else if(PlayerPrefs.GetInt("IconAdMode") == 2){
MainController.ChangeWebViewiconHide();
}
		UIWindow[4].SetActive(true);
		UIWindow[2].SetActive(false);
		for(int i = 2 ; i <= (DataManager.EvolutionID_Array.Length-1) ;  i++){
			DataManager.EvolutionID_Array[i] = PlayerPrefs.GetInt("EvolutionType"+i);

			if(DataManager.EvolutionID_Array[i] == 1){
				DetailIconList2[i].SetSprite("zukan_icn"+i);
			}
			
		}
	}
	
	/// <summary>
	/// Hides the banner ad before loading the scene named by the argument.
	/// </summary>
	void moviePush(string movie_name){

		MainController.nendAdBannerHide();
		Application.LoadLevel(movie_name);
	}
}

/*
 * Plays a character's evolution sequence: a pulsing light, fades to white and black, rising hand
 * lights, a spinning background, a sprite animation, and finally a result panel whose taps cycle
 * dialogue and may leave the scene. Update polls one boolean per stage every frame. Most hand-offs
 * happen in callbacks passed to the fade coroutines GoAlpha0 and GoAlpha255, so each stage begins
 * only when the previous fade has finished. Start finds Character, DataManager and MainController
 * by name, so all three must exist in the scene before this runs.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Drives the evolution scene as a chain of flags set by finished coroutines: scaleaAimation sets
/// LightStart, the white and black fades set HandsFlg, HandsRotationStart sets BgStart, and the
/// animation endpoint opens the result panels.
/// </summary>
public class ChangeController : MonoBehaviour
{

	public GameObject MainControllerObj;
	public MainController MainController;
	public GameObject DataManagerObj;
	public DataManager DataManager;
	private GameObject Character;
	public tk2dSprite LightRotation;
	public tk2dSprite Light;
	public tk2dSprite White;
	public tk2dSprite Black;
	private int cnt=0;
	public GameObject ChangeFast;

	private bool LightStart = false;


	private bool HandsFlg = false;
	public GameObject Hands;
	/// <summary>
	/// handslight turns on once Hands has risen past y 240. handsrotation makes sure
	/// HandsRotationStart and its sound are started only once.
	/// </summary>
	private bool handslight=false;
	private bool handsrotation=false;
	public tk2dSprite[] Handlight;
	public tk2dSprite Bg;
	private bool BgStart=false;
	private bool BgAlphaStart=false;
	private bool LightAlphaStart=false;

	public tk2dSpriteAnimator ChangeAnimation;
	public GameObject ChangeAnimationObj;
	public tk2dSprite ChangeAnimationSprite;
	private GameObject ChangeCharacterObj;
	private tk2dSprite ChangeCharacterSprite;

	public GameObject ChangeResult;
	public tk2dSprite[] ChangeResultparts;

	/// <summary>
	/// Counts dialogue taps in SerifTap. It goes 1, 2, 3 and is then reset to 0.
	/// </summary>
	private int seriftapnum=0;

	void Awake(){
	}

	void Start ()
	{

		// This is the pre-evolution character. It is destroyed in the white-fade callback, and
		// HandleAnimationEvent later finds "Character" again.
		Character = GameObject.Find ("Character");
		DataManagerObj = GameObject.Find ("DataManager");
		DataManager = DataManagerObj.GetComponent<DataManager> ();
		MainControllerObj = GameObject.Find ("MainController");
		MainController = MainControllerObj.GetComponent<MainController> ();
		// Centres the ChangeFast effect on the character's current local position.
		ChangeFast.transform.localPosition = new Vector3 (Character.transform.localPosition.x, Character.transform.localPosition.y, Character.transform.localPosition.z);
		StartCoroutine ("scaleaAimation");

	}

	void Update ()
	{
		// This block runs every frame while LightStart is true, until the black fade's callback
		// clears it.
		if (LightStart) {
			// Turns 2 degrees and grows 0.1 per frame, so speed depends on frame rate. At 60 fps
			// that is 120 degrees and 6 scale units per second.
			LightRotation.transform.eulerAngles = new Vector3(LightRotation.transform.eulerAngles.x,LightRotation.transform.eulerAngles.y,LightRotation.transform.eulerAngles.z+2);
			Light.transform.localScale = new Vector3 (Light.transform.localScale.x+0.1f,Light.transform.localScale.y+0.1f,Light.transform.localScale.z);
			LightRotation.transform.localScale = new Vector3 (LightRotation.transform.localScale.x+0.1f,LightRotation.transform.localScale.y+0.1f,LightRotation.transform.localScale.z);
			// LightAlphaStart makes the fades start once, though this block runs every frame.
			if(!LightAlphaStart){
				LightAlphaStart=true;
				StartCoroutine (GoAlpha0 (LightRotation, 1.0f, null));
				StartCoroutine (GoAlpha0 (Light, 0.8f , null));
				// White fades in over about 1 s. The character is destroyed only after that, while
				// the screen is covered, and then Black fades in. Its callback ends the light
				// stage and starts the hands stage.
				StartCoroutine (GoAlpha255 (White, 0.5f , () =>{ 
					Destroy(Character);
					StartCoroutine(GoAlpha255(Black,0.5f , () =>{
						LightStart =false;
						LightRotation.renderer.enabled=false;
						Light.renderer.enabled=false;
						White.renderer.enabled=false;
						HandsFlg=true;}));
				}));
			}
		}

		if (HandsFlg) {
			// When EndingStat is 1, the hands stage is skipped and the scene changes at once. The
			// return skips the rest of this frame's Update.
			if(PlayerPrefs.GetInt("EndingStat")==1){
				     MainController.nendAdBannerHide();
				Application.LoadLevel("Ending");
				return;
			}else{
				// Rises 20 per frame while y is at most 240. Starting from 0, y reaches 260 after
				// 13 frames, and handslight turns on the next frame.
				if(Hands.transform.localPosition.y <= 240){
					Hands.transform.localPosition = new Vector3(Hands.transform.localPosition.x,Hands.transform.localPosition.y + 20,Hands.transform.localPosition.z);
				}else{
					handslight=true;
				}
				if(handslight){
					// Each hand light turns 4 degrees per frame for as long as this stage runs.
					for(int i=0;i<=Handlight.Length-1;i++){
						Handlight[i].transform.eulerAngles = new Vector3(Handlight[i].transform.eulerAngles.x,Handlight[i].transform.eulerAngles.y,Handlight[i].transform.eulerAngles.z+4);
					}
					if(!handsrotation){
						handsrotation=true;
						StartCoroutine("HandsRotationStart");
						SoundManager.Instance.PlaySE("change_hand_up");
					}
				}
			}
		}


		if (BgStart) {
			Bg.transform.eulerAngles = new Vector3(Bg.transform.eulerAngles.x,Bg.transform.eulerAngles.y,Bg.transform.eulerAngles.z+2);

			if(!BgAlphaStart){
				BgAlphaStart=true;
				// Once Bg is fully faded in, Hands is hidden and the animation is shown. The event
				// handler is attached before Play, so the clip's endpoint event reaches
				// HandleAnimationEvent.
				StartCoroutine (GoAlpha255 (Bg, 0.5f , () =>{ 
					Hands.SetActive(false);
					ChangeAnimationObj.SetActive(true);
					ChangeAnimation.AnimationEventTriggered = HandleAnimationEvent;
					ChangeAnimation.Play();
				}));
			}
		}

	}




	/// <summary>
	/// Reacts only to the "endpoint" event of the "Change" clip. It fades the animation sprite out,
	/// finds the object now named Character, fades that sprite in, and then starts ChangeFixView.
	/// </summary>
	void HandleAnimationEvent(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip, int frameNo) {
		tk2dSpriteAnimationFrame curframe = clip.GetFrame(frameNo);
		if (clip.name == "Change") {

			if(curframe.eventInfo == "endpoint") {
				StartCoroutine (GoAlpha0 (ChangeAnimationSprite, 0.5f , () =>{ 
					ChangeCharacterObj= GameObject.Find("Character");
					ChangeCharacterSprite = ChangeCharacterObj.GetComponent<tk2dSprite>();
					SoundManager.Instance.PlaySE("change_after");
					StartCoroutine (GoAlpha255 (ChangeCharacterSprite, 0.5f , () =>{
						StartCoroutine("ChangeFixView");
					}));
					
				}));
			} 
		}
	}


	/// <summary>
	/// Parts 0, 1, 2, 4 and 5 start fading in together. Part 0's callback enables its collider and
	/// tweens the new character to scale 1. After that, part 3 fades in and only then are the
	/// colliders of parts 1, 2 and 4 enabled. ChangeResultparts needs at least six entries.
	/// </summary>
	public IEnumerator ChangeFixView() {

		ChangeFast.SetActive(false);
		StartCoroutine (GoAlpha255 (ChangeResultparts[0], 0.5f , () =>{ 
			ChangeResultparts[0].collider.enabled=true;
			Go.to(ChangeCharacterSprite.transform,0.5f,new GoTweenConfig().scale(new Vector3(1f,1f,1f)).onComplete((c) => { //animasyon
				StartCoroutine (GoAlpha255 (ChangeResultparts[3], 0.5f , () =>{ 
					ChangeResultparts[1].collider.enabled=true;
					ChangeResultparts[2].collider.enabled=true;
					ChangeResultparts[4].collider.enabled=true;
				}));
				SoundManager.Instance.BGMVolumeChange("ChangeCharacter", 0.30f);
				// Plays the "a" voice to match the first dialogue. SerifTap then moves on to "b"
				// and "c".
				SoundManager.Instance.PlaySE("evolution_voice_" + DataManager.CharaSerifArrayID + "a");
				
			})); 
		}));
		StartCoroutine (GoAlpha255 (ChangeResultparts[1], 0.5f , null));
		StartCoroutine (GoAlpha255 (ChangeResultparts[2], 0.5f , null));
		StartCoroutine (GoAlpha255 (ChangeResultparts[4], 0.5f , null));
		StartCoroutine (GoAlpha255 (ChangeResultparts[5], 0.5f , null));
		yield return new WaitForSeconds (0.3f);
	}

	/// <summary>
	/// Reports to DataManager first. SendMessage runs ChangeFix before returning, so GetLv below
	/// sees any change ChangeFix made. At level 3 with Oitati 0, or at level 6 or 11, ads are torn
	/// down and another scene is loaded. At any other level the scene stays.
	/// </summary>
	void ChangeCloseBtn() {
		Debug.Log ("4Exp === "+PlayerPrefs.GetInt ("Exp"));
		Debug.Log ("4TotalExp === "+PlayerPrefs.GetInt ("TotalExp"));
		SoundManager.Instance.StopAllSE ();
		SoundManager.Instance.PlayBGM("BGM9",true);
		DataManager.SendMessage("ChangeFix");
		if(DataManager.GetLv == 3 && PlayerPrefs.GetInt("Oitati") == 0 ){
			MainController.nendAdBannerDestroy();
			MainController.nendAdIconDestroy();
			// An IconAdMode of 1 or 2 chooses which icon teardown to call. Any other value skips
			// both.
			if(PlayerPrefs.GetInt("IconAdMode") == 1){
				MainController.ChangeImobileiconDestroy();
				}else if(PlayerPrefs.GetInt("IconAdMode")==2){
					MainController.ChangeWebViewiconDestroy();
			}
			Application.LoadLevel ("Oitach"); 
		}else if(DataManager.GetLv == 6 || DataManager.GetLv == 11) {
			MainController.nendAdBannerDestroy();
			MainController.nendAdIconDestroy();
			if(PlayerPrefs.GetInt("IconAdMode") == 1){
				MainController.ChangeImobileiconDestroy();
			}else if(PlayerPrefs.GetInt("IconAdMode")==2){
				MainController.ChangeWebViewiconDestroy();
			}
			MainController.nendAdBannerHide();
			Application.LoadLevel ("endingMiddle");
		}
	}

	/// <summary>
	/// Stops any playing voice, then advances the dialogue. Tap 1 shows "b", tap 2 shows "c", and
	/// tap 3 goes back to "a" and resets the count, so the cycle repeats.
	/// </summary>
	private void SerifTap() {
		SoundManager.Instance.StopAllSE ();
		seriftapnum++;
		if (seriftapnum == 1) {
			ChangeResultparts[3].SetSprite("evolution_serif_" + DataManager.CharaSerifArrayID + "b");
			SoundManager.Instance.PlaySE("evolution_voice_" + DataManager.CharaSerifArrayID + "b");
		}else if(seriftapnum==2){
			ChangeResultparts[3].SetSprite("evolution_serif_" + DataManager.CharaSerifArrayID + "c");
			SoundManager.Instance.PlaySE("evolution_voice_" + DataManager.CharaSerifArrayID + "c");
		}else if(seriftapnum==3){
			ChangeResultparts[3].SetSprite("evolution_serif_" + DataManager.CharaSerifArrayID + "a");
			SoundManager.Instance.PlaySE("evolution_voice_" + DataManager.CharaSerifArrayID + "a");
			seriftapnum=0;
		}

	}

	/// <summary>
	/// Fades in five hand lights 0.3 s apart, so the fifth starts 1.2 s after the first. BgStart is
	/// set as soon as the fifth fade starts, not when it ends. Handlight needs at least five
	/// entries.
	/// </summary>
	public IEnumerator HandsRotationStart() {

		StartCoroutine (GoAlpha255 (Handlight[0], 0.5f , null));
		yield return new WaitForSeconds (.30f);
		StartCoroutine (GoAlpha255 (Handlight[1], 0.5f , null));
		yield return new WaitForSeconds (.30f);
		StartCoroutine (GoAlpha255 (Handlight[2], 0.5f , null));
		yield return new WaitForSeconds (.30f);
		StartCoroutine (GoAlpha255 (Handlight[3], 0.5f , null));
		yield return new WaitForSeconds (.30f);
		StartCoroutine (GoAlpha255 (Handlight[4], 0.5f , null));
		BgStart = true;


	}



	/// <summary>
	/// The scale changes add up to x +1.8 and y +1.4, so Light ends larger than it began; after
	/// that, LightStart begins the growth in Update.
	/// </summary>
	public IEnumerator scaleaAimation(){
		Light.transform.localScale = new Vector3 (Light.transform.localScale.x + 0.5f,Light.transform.localScale.y + 0.5f,Light.transform.localScale.z);
		yield return new WaitForSeconds (0.5f);
		Light.transform.localScale = new Vector3 (Light.transform.localScale.x - 0.5f,Light.transform.localScale.y - 0.5f,Light.transform.localScale.z);
		yield return new WaitForSeconds (0.5f);
		Light.transform.localScale = new Vector3 (Light.transform.localScale.x + 0.7f,Light.transform.localScale.y + 0.7f,Light.transform.localScale.z);
		yield return new WaitForSeconds (0.3f);
		Light.transform.localScale = new Vector3 (Light.transform.localScale.x - 0.5f,Light.transform.localScale.y - 0.5f,Light.transform.localScale.z);
		yield return new WaitForSeconds (0.3f);
		Light.transform.localScale = new Vector3 (Light.transform.localScale.x + 0.8f,Light.transform.localScale.y + 1f,Light.transform.localScale.z);
		yield return new WaitForSeconds (0.3f);
		Light.transform.localScale = new Vector3 (Light.transform.localScale.x - 0.5f,Light.transform.localScale.y - 0.3f,Light.transform.localScale.z);
		yield return new WaitForSeconds (0.3f);
		Light.transform.localScale = new Vector3 (Light.transform.localScale.x + 1f,Light.transform.localScale.y - 0.3f,Light.transform.localScale.z);
		// Set right after the last change, 2.2 s after the coroutine began (0.5 + 0.5 + 4 × 0.3).
		LightStart = true;
	}

	void CharacterFadeIn(tk2dSprite sprite){
		// Fades the sprite in with an empty callback, so nothing follows the fade.
		StartCoroutine (GoAlpha255 (sprite, 0.5f,()=>{}));
	}
	
	/// <summary>
	/// Time is advanced by half of deltaTime, so a fade takes about twice sec in real time; with
	/// sec 0.5 that is about 1 s. Alpha goes from about 1 down to 0.
	/// </summary>
	public IEnumerator GoAlpha0(tk2dSprite sprite, float sec, System.Action cb){
		float aTime = 0;
		// aTime can pass sec on the last step, so the final alpha written can be slightly below 0.
		// The loop ends after that frame.
		while(aTime < sec){
			aTime += Time.deltaTime / 2f;
			sprite.color = new Color(
				sprite.color.r,
				sprite.color.g,
				sprite.color.b,
				(1 - aTime / sec)
				);
			yield return 0;
		}
		// The callback runs one frame after the last alpha step. A null callback is allowed.
		if(cb != null) cb();
		yield return 0;
	}
	
	/// <summary>
	/// The fade starts at alpha 0 whatever the sprite's current alpha is, and rises to about 1.
	/// With sec 0.5 it takes about 1 s of real time. The last step can leave alpha slightly above
	/// 1.
	/// </summary>
	public IEnumerator GoAlpha255(tk2dSprite sprite, float sec, System.Action cb){
		float aTime = 0;
		while(aTime < sec){
			aTime += Time.deltaTime / 2f;
			sprite.color = new Color(
				sprite.color.r,
				sprite.color.g,
				sprite.color.b,
				(aTime / sec)
				);
			yield return 0;
		}
		if(cb != null) cb();
		yield return 0;
	}


}

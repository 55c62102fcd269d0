/*
 * Plays a scripted two-part intro cutscene by chaining coroutines, then hands over to a narrated
 * three-page description screen whose next button finally loads another level. Start launches
 * OpeningMovie, which waits on FirstOpening and SecondMovie in turn and then swaps the opening
 * object for the description object. MovieSkip jumps to that same description state by stopping
 * every coroutine on this component and fading through the fade sprite. NextBtn walks the
 * description pages using next_btn_count and next_btn_flag. After each narration line, WaitMethod
 * re-enables the button once that line's sound length has elapsed.
 */
using UnityEngine;
using System.Collections;

public class Opening : MonoBehaviour {
	/// <summary>
	/// Inspector-filled groups of scene objects: first drives FirstOpening, second drives
	/// SecondMovie, and des_scene is the description page that NextBtn and AlphaCange update.
	/// </summary>
	public First first;
	public Second second;
	public DescriptionScene des_scene;

	public GameObject opening;
	public GameObject description;


	/// <summary>
	/// Full-screen overlay whose alpha Fade animates; MovieSkip activates it before fading.
	/// </summary>
	public tk2dSprite fade;


	public GameObject skipbtn;
	public tk2dSprite nextbtn;


	/// <summary>
	/// Unit z step; FirstOpening shifts show_bg by -2 of it, moving it closer to the camera at z
	/// -10.
	/// </summary>
	Vector3 z_vec = new Vector3(0, 0, 1);

	/// <summary>
	/// Number of NextBtn presses that changed the page; it selects narration2 at 0 and narration3
	/// at 1.
	/// </summary>
	int next_btn_count = 0;

	/// <summary>
	/// Set once the last page is shown, so the following press leaves the scene instead of changing
	/// the page.
	/// </summary>
	bool next_btn_flag = false;


	void Start() {
		StartCoroutine("OpeningMovie");
	}

	/// <summary>
	/// Stopping sound and all coroutines here halts OpeningMovie and whatever child coroutine it is
	/// waiting on, so the cutscene cannot keep changing objects after the skip.
	/// </summary>
	void MovieSkip () {
		Singleton<SoundManager>.Instance.StopAllSE();
		StopAllCoroutines();

		fade.gameObject.SetActive(true);

		// Disabling the skip collider keeps a second press from restarting the fade while this one
		// runs.
		skipbtn.collider.enabled = false;
		StartCoroutine(Fade(0.5f,() => {
			// Runs while the overlay is at full alpha, so the scene swap and camera reset happen
			// behind it.
			opening.SetActive(false);
			description.SetActive(true);

			// Undoes the 1.5 zoom and (105, 190) position set by FirstOpening, matching the camera
			// state SecondMovie leaves when the movie is not skipped.
			Camera.main.GetComponent<tk2dCamera>().ZoomFactor = 1.0f;
			Camera.main.transform.position = new Vector3(0, 0, -10);
		},() => {
			// Once the overlay clears, the first narration plays and the next button unlocks after
			// its clip length, the same ending OpeningMovie uses.
			Singleton<SoundManager>.Instance.PlaySE("op2_narration1");
			float interval = Singleton<SoundManager>.Instance.GetSELength("op2_narration1", 0.2f);
			StartCoroutine(WaitMethod(interval,() => {
				nextbtn.color = Color.white;
				nextbtn.collider.enabled = true;
			}));
		}));
	}

	/// <summary>
	/// Each press before the flag is set greys out and disables the button, swaps text and
	/// illustration, plays the voice whose key equals the new text sprite's name, and re-enables
	/// the button after that clip's length. Press one shows page 2, press two shows page 3 and sets
	/// the flag, press three loads a level.
	/// </summary>
	void NextBtn () {
		float interval = 0;

		if (!next_btn_flag) {
			nextbtn.color = Color.gray;
			nextbtn.collider.enabled = false;

			if (next_btn_count == 0) {
				des_scene.text.SetSprite ("op2_narration2");

				// Alpha is zeroed before the sprite swap so AlphaCange fades the new illustration
				// in from transparent instead of showing it at full opacity at once.
				des_scene.logo.color = new Color(
					des_scene.logo.color.r,
					des_scene.logo.color.g,
					des_scene.logo.color.b,
					0
				);
				des_scene.logo.SetSprite ("op2_sashie2");

				StartCoroutine(AlphaCange(0.5f));

			} else if (next_btn_count == 1) {
				des_scene.text.SetSprite ("op2_narration3");

				des_scene.logo.color = new Color(
					des_scene.logo.color.r,
					des_scene.logo.color.g,
					des_scene.logo.color.b,
					0
				);
				des_scene.logo.SetSprite ("op2_sashie3");

				StartCoroutine(AlphaCange(0.5f));

				// From here the next press takes the else branch and loads a level.
				next_btn_flag = true;

			}


			// The sound key is read back from the sprite just set, so each narration sprite needs
			// a voice clip of the same name.
			string text_name = des_scene.text.GetCurrentSpriteDef ().name;
			Singleton<SoundManager>.Instance.PlaySE (text_name);
			interval = Singleton<SoundManager>.Instance.GetSELength (text_name, 0.2f);

			next_btn_count++;


			StartCoroutine(WaitMethod(interval,() => {
				nextbtn.color = Color.white;
				nextbtn.collider.enabled = true;
			}));


		} else {
			// PlayerPrefs.GetInt returns 0 for a missing key, so the first completed viewing
			// records 1 and goes to Title; later viewings go to MainGame.
			if (PlayerPrefs.GetInt ("opening") == 0) {
				PlayerPrefs.SetInt ("opening", 1);
				Application.LoadLevel ("Title");
			} else {
				Application.LoadLevel ("MainGame");
			}
		}
	}

	/// <summary>
	/// yield return StartCoroutine waits for the child to finish, so the two movies run strictly in
	/// order before the 2 second pause and the switch to the description page.
	/// </summary>
	IEnumerator OpeningMovie() {
		yield return StartCoroutine(FirstOpening());
		yield return StartCoroutine(SecondMovie());


		yield return new WaitForSeconds(2);
		opening.SetActive(false);
		description.SetActive(true);

		Singleton<SoundManager>.Instance.PlaySE ("op2_narration1");
		float interval = Singleton<SoundManager>.Instance.GetSELength ("op2_narration1", 0.2f);
		StartCoroutine (WaitMethod (interval, () => {
			nextbtn.color = Color.white;
			nextbtn.collider.enabled = true;
		}));
	}

	/// <summary>
	/// Raises the overlay alpha from 0 to 1 over arg_time, runs arg_action1 at the peak, lowers it
	/// back to 0, then runs arg_action2 if given. Alpha is computed before time advances: with
	/// arg_time 0.5 and 0.1 s frames the values are 0, 0.2, 0.4, 0.6, 0.8, 1.0 and the loop exits
	/// at time 0.6; with uneven frames the last value can stay just under 1.
	/// </summary>
	IEnumerator Fade(float arg_time, System.Action arg_action1, System.Action arg_action2 = null) {
		float time = 0;
		float alpha = 0;

		while (time <= arg_time) {
			alpha = Mathf.Lerp(0, 1, time / arg_time);
			time += Time.deltaTime;

			fade.color = new Color(fade.color.r, fade.color.g, fade.color.b, alpha);

			yield return null;
		}

		arg_action1();

		time = 0;
		while (time <= arg_time) {
			alpha = Mathf.Lerp(1, 0, time / arg_time);
			time += Time.deltaTime;

			fade.color = new Color(fade.color.r, fade.color.g, fade.color.b, alpha);

			yield return null;
		}

		if (arg_action2 != null) {
			arg_action2();
		}
	}

	/// <summary>
	/// Delays arg_action by arg_time seconds of scaled time; used to unlock the next button when a
	/// narration clip ends.
	/// </summary>
	IEnumerator WaitMethod (float arg_time, System.Action arg_action) {
		yield return new WaitForSeconds (arg_time);

		arg_action ();
	}

	/// <summary>
	/// Fades des_scene.logo from alpha 0 to 1 over arg_time with the same per-frame timing as Fade,
	/// keeping the logo's current RGB.
	/// </summary>
	IEnumerator AlphaCange (float arg_time) {
		float time = 0;
		float alpha = 0;


		while (time <= arg_time) {
			alpha = Mathf.Lerp(0, 1, time / arg_time);
			time += Time.deltaTime;

			des_scene.logo.color = new Color(
				des_scene.logo.color.r, 
				des_scene.logo.color.g, 
				des_scene.logo.color.b, 
				alpha);

			yield return null;
		}
	}

	/// <summary>
	/// Plays the first cutscene as a fixed script of timed waits, sound-length waits and per-frame
	/// movement loops on the objects in first.
	/// </summary>
	IEnumerator FirstOpening() {
		//開場
		Camera.main.GetComponent<tk2dCamera>().ZoomFactor = 1.5f;
		Camera.main.transform.position = new Vector3(105, 190, -10);

		yield return new WaitForSeconds(2);


		//A  ウサギが台所を見る
		first.serif.renderer.enabled = true;

		Singleton<SoundManager>.Instance.PlaySE ("op_narration1");
		yield return new WaitForSeconds(Singleton<SoundManager>.Instance.GetSELength("op_narration1", 0.5f));


		//B	手がウサギを気にして、窓を交差して「フライパン」を見る
		Vector3 hand_temp = first.hand.transform.position;
		// A MoveTowards step of distance × deltaTime × 5 eases out: each frame covers about
		// 5·deltaTime of what remains (at 60 fps, 500 units become about 458), so the hand never
		// lands exactly and the loop stops within 100 units instead.
		while (Vector3.Distance(first.hand.transform.position, first.target.position) >= 100.0f) {
			Vector3 move = Vector3.MoveTowards(first.hand.transform.position, first.target.position, Vector3.Distance(first.hand.transform.position, first.target.position) * Time.deltaTime * 5.0f);
			first.hand.transform.position = move;

			yield return null;
		}
		yield return new WaitForSeconds(0.2f);
		first.hand.SetSprite("op1_hand2");
		first.show.Sprite.SetSprite("op1_bg2");
		yield return new WaitForSeconds(0.4f);
		// Same easing on the way back but with a tighter 10-unit stop, so the hand ends close to
		// hand_temp.
		while (Vector3.Distance(first.hand.transform.position, hand_temp) >= 10.0f) {
			Vector3 move = Vector3.MoveTowards(first.hand.transform.position, hand_temp, Vector3.Distance(first.hand.transform.position, hand_temp) * Time.deltaTime * 5.0f);
			first.hand.transform.position = move;
			yield return null;
		}

		first.serif.renderer.enabled = false;

		yield return new WaitForSeconds(0.5f);


		//C	手はフライパンの図を見て、コンロから「フライパン」を外す
		first.show.Sprite.SetSprite("op2_bg1");
		// Original local position of show; cut D restores it and later cuts place show relative to
		// it.
		Vector3 show_temp = first.show.transform.localPosition;
		first.show.Play("Fryingpan");

		first.show.transform.localPosition = new Vector3(show_temp.x, 75, show_temp.z);
		first.hand.transform.localPosition = new Vector3(-170, -150, 1);
		first.hand.transform.Rotate(0, 0, 10);
		// rotation.z is the quaternion component sin(angle/2), not degrees: after the 10 degree
		// turn it is about 0.087. Each frame Rotate adds z − deltaTime×100 degrees (about −1.6 at
		// 60 fps), so the hand swings back until z drops below zero.
		while(first.hand.transform.rotation.z >= 0.0f) {
			first.hand.transform.Rotate(0, 0, first.hand.transform.rotation.z - Time.deltaTime * 100);
			yield return null;
		}
		first.hand.transform.Rotate(0, 0, 0);

		first.serif.renderer.enabled = true;

		first.serif.SetSprite("op_narration2");
		Singleton<SoundManager>.Instance.PlaySE ("op_narration2");

		first.effect_eeg.renderer.enabled = true;

		yield return new WaitForSeconds(0.05f);

		first.effect_eeg.renderer.enabled = false;

		// Swings forward until the quaternion z passes 0.1 (about 11.5 degrees), then back below
		// zero; the identity assignment afterwards clears any leftover tilt.
		while(first.hand.transform.rotation.z <= 0.1f) {
			first.hand.transform.Rotate(0, 0, first.hand.transform.rotation.z + Time.deltaTime * 100);
			yield return null;
		}
		while(first.hand.transform.rotation.z >= 0.0f) {
			first.hand.transform.Rotate(0, 0, first.hand.transform.rotation.z - Time.deltaTime * 100);
			yield return null;
		}
		first.hand.transform.rotation = Quaternion.identity;

		first.serif.renderer.enabled = false;

		first.effect_eeg.renderer.enabled = true;

		yield return new WaitForSeconds(0.2f);

		first.effect_eeg.renderer.enabled = false;


		//D	フライパンがウサギに向って投げて、宙に舞含む
		yield return new WaitForSeconds(0.5f);
		first.serif.renderer.enabled = true;

		first.serif.SetSprite("op_narration3");
		Singleton<SoundManager>.Instance.PlaySE ("op_narration3");

		first.hand.renderer.enabled = false;

		first.show_bg.renderer.enabled = true;
		first.small_usagi.renderer.enabled = true;

		first.show.Stop();

		for (int i = 0; i < first.both_hand.Length; i++) {
			first.both_hand [i].renderer.enabled = true;
		}

		first.show.transform.localPosition = show_temp;

		// Local position before the fall; cut F later places the rabbit at the mirror of this y.
		Vector3 small_usagi_temp = first.small_usagi.transform.localPosition;
		// Hands turn in opposite directions until both_hand[1]'s quaternion z passes 0.2 (about 23
		// degrees) while small_usagi falls at 250 units per second.
		while(first.both_hand[1].transform.rotation.z <= 0.2f) {
			first.both_hand[0].transform.Rotate(0, 0, first.both_hand[0].transform.rotation.z - Time.deltaTime * 30);
			first.both_hand[1].transform.Rotate(0, 0, first.both_hand[1].transform.rotation.z + Time.deltaTime * 30);

			first.small_usagi.transform.position += Vector3.down * 250 * Time.deltaTime;
			yield return null;
		}


		//E	ウサギが驚きを見せる
		first.serif.SetSprite("op_narration4");
		Singleton<SoundManager>.Instance.PlaySE ("op_narration4");

		// The fall continues until the rabbit's world y is below 0.
		while(first.small_usagi.transform.position.y >= 0) {
			first.small_usagi.transform.position += Vector3.down * 250 * Time.deltaTime;
			yield return null;
		}

		yield return new WaitForSeconds(0.2f);

		for (int i = 0; i < first.both_hand.Length; i++) {
			first.both_hand [i].renderer.enabled = false;
		}

		first.show_bg.renderer.enabled = false;



		//F	フライパンがウサギに怒りを見せる(テキスト変更)
		first.serif.SetSprite("op_narration5");

		first.show.Sprite.SetSprite("op4_bg1");
		first.show.Play("FallSmallUsagiBg");

		// Adding down × 2y flips the saved y about 0: a saved local y of 40 becomes −40.
		first.small_usagi.transform.localPosition = small_usagi_temp + Vector3.down * (small_usagi_temp.y * 2);
		first.small_usagi.Sprite.SetSprite("op3_usagi2");
		first.small_usagi.Play("FallSmallusagi");
		Singleton<SoundManager>.Instance.PlaySE ("op_narration5");
		yield return new WaitForSeconds(Singleton<SoundManager>.Instance.GetSELength("op_narration5", 0));


		//G	手がウサギを気にして、自分のフライパンを「りんご」に持って
		Vector3 usagi_to_hand = new Vector3(-30, 270, 1);
		first.hand.transform.localPosition = usagi_to_hand;
		first.hand.SetSprite("op5_hand1");

		first.small_usagi.transform.position += Vector3.up * 300;

		first.serif.renderer.enabled = false;

		first.show.transform.localPosition = show_temp + Vector3.down * 94;
		first.show.Stop();
		first.show.Sprite.SetSprite("op2_bg1");
		first.show.Play("Fryingpan");

		first.effect_smoke.renderer.enabled = true;
		first.effect_smoke.Play();

		// Bounce loop: count goes 1, 2 and resets, so a new narration from 6 to 9 appears on every
		// second bounce; after narration 9 the loop ends with that bounce, giving eight bounces
		// for four lines.
		int count = 0;
		int serif_number = 6;

		while (serif_number < 10) {
			count++;

			if (count % 2 == 0) {
				first.serif.renderer.enabled = true;
				count = 0;

				first.serif.SetSprite ("op_narration" + serif_number);
				Singleton<SoundManager>.Instance.PlaySE ("op_narration" + serif_number);
				serif_number++;
			}

			// A full bounce between local y −30 and 50 covers 160 units at 250 per second, about
			// 0.64 s; the pan effect hides once the rabbit passes 25 and reappears at the bottom.
			while(first.small_usagi.transform.localPosition.y <= 50) {
				first.small_usagi.transform.localPosition += Vector3.up * Time.deltaTime * 250;

				if(first.small_usagi.transform.localPosition.y >= 25) {
					first.effect_fryingpan.renderer.enabled = false;
				}

				yield return null;
			}
			while(first.small_usagi.transform.localPosition.y >= -30) {
				first.small_usagi.transform.localPosition += Vector3.down * Time.deltaTime * 250;
				yield return null;
			}
			first.effect_fryingpan.renderer.enabled = true;
		}
		first.effect_fryingpan.renderer.enabled = false;


		//H	立ち去る
		first.hand.renderer.enabled = true;
		// The hand closes in at twice the earlier easing rate and stops within 100 units, after
		// which the rabbit is hidden and stopped and the hand sprite is swapped.
		while (Vector3.Distance(first.hand.transform.position, first.small_usagi.transform.position) >= 100.0f) {
			Vector3 move = Vector3.MoveTowards(first.hand.transform.position, first.small_usagi.transform.position, Vector3.Distance(first.hand.transform.position, first.small_usagi.transform.position) * Time.deltaTime * 10.0f);
			first.hand.transform.position = move;

			yield return null;
		}
		first.small_usagi.renderer.enabled = false;
		first.small_usagi.Stop();
		first.small_usagi.Sprite.SetSprite("op6_usagi1");
		first.hand.SetSprite("op5_hand2");
		yield return new WaitForSeconds(0.8f);
		// Local-space return to usagi_to_hand, stopping within 1 unit.
		while (Vector3.Distance(first.hand.transform.localPosition, usagi_to_hand) >= 1.0f) {
			Vector3 move = Vector3.MoveTowards(first.hand.transform.localPosition, usagi_to_hand, Vector3.Distance(first.hand.transform.localPosition, usagi_to_hand) * Time.deltaTime * 5.0f);
			first.hand.transform.localPosition = move;

			yield return null;
		}
		yield return new WaitForSeconds(1);

		// show_bg alpha is zeroed here so the later fade-in starts from transparent.
		first.show_bg.color = new Color (first.show_bg.color.r, first.show_bg.color.g, first.show_bg.color.b, 0);
		first.hand.transform.position = hand_temp;
		first.serif.renderer.enabled = false;
		first.effect_smoke.Stop ();
		first.effect_smoke.renderer.enabled = false;

		first.show.transform.localPosition = new Vector3(show_temp.x, -180, show_temp.z);
		first.show.Stop();
		first.show.Sprite.SetSprite("bg");

		//I	ウサギが治療中をみせる
		first.small_usagi.transform.localPosition = new Vector3(-20, -30, 1);
		first.small_usagi.renderer.enabled = true;
		first.small_usagi.Play ("TreatmentSmallUsagi");

		yield return new WaitForSeconds (1.5f);


		//カット６
		first.serif.SetSprite ("op_narration10");
		first.serif.renderer.enabled = true;

		Singleton<SoundManager>.Instance.PlaySE ("op_narration10");
		yield return new WaitForSeconds (Singleton<SoundManager>.Instance.GetSELength ("op_narration10", 0.5f));

		//カット７
		first.serif.SetSprite ("op_narration11");

		Singleton<SoundManager>.Instance.PlaySE ("op_narration11");
		yield return new WaitForSeconds (Singleton<SoundManager>.Instance.GetSELength ("op_narration11", 0.5f));

		//カット８
		first.serif.SetSprite ("op_narration12");

		Singleton<SoundManager>.Instance.PlaySE ("op_narration12");
		yield return new WaitForSeconds (Singleton<SoundManager>.Instance.GetSELength ("op_narration12", 0.5f));

		//カット９
		first.serif.SetSprite ("op_narration13");

		Singleton<SoundManager>.Instance.PlaySE ("op_narration13");
		yield return new WaitForSeconds (Singleton<SoundManager>.Instance.GetSELength ("op_narration13", 0.5f));

		//カット１０
		first.serif.SetSprite ("op_narration14");

		Singleton<SoundManager>.Instance.PlaySE ("op_narration14");
		yield return new WaitForSeconds (Singleton<SoundManager>.Instance.GetSELength ("op_narration14", 0.5f));

		//カット１１
		first.serif.SetSprite ("op_narration15");

		Singleton<SoundManager>.Instance.PlaySE ("op_narration15");

		first.hand.SetSprite ("op6_biglight");
		first.hand.scale = Vector3.one;
		first.hand.renderer.enabled = true;

		yield return new WaitForSeconds(1.5f);

		//カット１２
		Vector3 target = first.hand.transform.position + (Vector3.up + Vector3.right).normalized * 160;
		while (Vector3.Distance(first.hand.transform.position, target) >= 10.0f) {
			Vector3 move = Vector3.MoveTowards(first.hand.transform.position, target, Vector3.Distance(first.hand.transform.position, target) * Time.deltaTime * 5.0f);
			first.hand.transform.position = move;

			yield return null;
		}

		yield return new WaitForSeconds (0.5f);
		first.effect_light.renderer.enabled = true;

		yield return new WaitForSeconds (0.5f);
		first.effect_light.Play ();

		//カット１３
		yield return new WaitForSeconds (0.5f);
		first.small_usagi.Play ("SmalToBigUsagi");

		//カット１４
		yield return new WaitForSeconds (1f);

		//背景がでる
		first.show_bg.transform.position += z_vec * -2;
		first.show_bg.renderer.enabled = true;
		Color show_bg_color = first.show_bg.color;
		// Alpha rises by deltaTime each frame, so the fade-in takes about 1 s and ends once alpha
		// passes 1; RGB comes from the copy saved before the loop.
		while(first.show_bg.color.a <= 1.0f) {
			first.show_bg.color = new Color (show_bg_color.r, show_bg_color.g, show_bg_color.b, first.show_bg.color.a + Time.deltaTime);
			yield return null;
		}

		//少しずつ効果が消えてきて、小ウサギとてが消える
		first.serif.renderer.enabled = false;
		// These swaps happen while show_bg is opaque, so hiding the small rabbit and effects and
		// activating big_usagi are covered, then revealed as alpha falls by deltaTime per frame
		// below 0.
		first.hand.renderer.enabled = false;

		first.hand.transform.position = hand_temp;
		first.effect_light.Stop ();
		first.effect_light.renderer.enabled = false;

		first.small_usagi.Stop ();
		first.small_usagi.renderer.enabled = false;

		//カット１５では大ウサギを移動
		first.big_usagi.gameObject.SetActive (true);
		while(first.show_bg.color.a >= 0.0f) {
			first.show_bg.color = new Color (show_bg_color.r, show_bg_color.g, show_bg_color.b, first.show_bg.color.a - Time.deltaTime);
			yield return null;
		}

		yield return new WaitForSeconds (1.5f);

		//カット１６
		first.serif.SetSprite ("op_narration16");
		first.serif.renderer.enabled = true;

		Singleton<SoundManager>.Instance.PlaySE ("op_narration16");
		yield return new WaitForSeconds (Singleton<SoundManager>.Instance.GetSELength ("op_narration16", 0.5f));

		//カット１７
		first.serif.SetSprite ("op_narration17");

		Singleton<SoundManager>.Instance.PlaySE ("op_narration17");
		yield return new WaitForSeconds (Singleton<SoundManager>.Instance.GetSELength ("op_narration17", 1));
	}

	/// <summary>
	/// Resets the camera left by FirstOpening, then plays four lines with a flapping mouth and a
	/// fifth with a blush fade-in, each timed to its sound length.
	/// </summary>
	IEnumerator SecondMovie() {
		float interval = 0;

		//カメラ位置(元に戻す)
		first.first.SetActive (false);

		Camera.main.GetComponent<tk2dCamera>().ZoomFactor = 1.0f;
		Camera.main.transform.position = new Vector3(0, 0, -10);

		second.background.Play ("SecondBg1");

		yield return new WaitForSeconds(1.5f);


		//** 背景、ウサギ口と効果音　**
		second.serif.renderer.enabled = true;
		Singleton<SoundManager>.Instance.PlaySE ("op_angry1");
		interval = Singleton<SoundManager>.Instance.GetSELength ("op_angry1", 0);

		// Each cycle shows the mouth 0.13333 s and hides it 0.13333 s, and elapsed time is checked
		// only between cycles, so flapping can overrun the clip by up to one cycle: a 1.0 s clip
		// gives cycles starting at 0, 0.27, 0.53 and 0.8, ending near 1.07. A length of 0 still
		// yields one cycle because 0 <= 0.
		float time = Time.timeSinceLevelLoad;
		while (Time.timeSinceLevelLoad - time <= interval) {
			second.mouth.renderer.enabled = true;

			yield return new WaitForSeconds (0.13333f);
			second.mouth.renderer.enabled = false;

			yield return new WaitForSeconds (0.13333f);
		}
		// The mouth is left visible during the pause between lines.
		second.mouth.renderer.enabled = true;

		yield return new WaitForSeconds(0.5f);


		//***
		second.serif.SetSprite ("op_angry2");
		Singleton<SoundManager>.Instance.PlaySE ("op_angry2");
		interval = Singleton<SoundManager>.Instance.GetSELength ("op_angry2", 0);

		time = Time.timeSinceLevelLoad;
		while (Time.timeSinceLevelLoad - time <= interval) {
			second.mouth.renderer.enabled = true;

			yield return new WaitForSeconds (0.13333f);
			second.mouth.renderer.enabled = false;

			yield return new WaitForSeconds (0.13333f);
		}
		second.mouth.renderer.enabled = true;

		yield return new WaitForSeconds(0.5f);


		//***
		second.serif.SetSprite ("op_angry3");
		Singleton<SoundManager>.Instance.PlaySE ("op_angry3");
		interval = Singleton<SoundManager>.Instance.GetSELength ("op_angry3", 0);

		time = Time.timeSinceLevelLoad;
		while (Time.timeSinceLevelLoad - time <= interval) {
			second.mouth.renderer.enabled = true;
			yield return new WaitForSeconds (0.13333f);

			second.mouth.renderer.enabled = false;
			yield return new WaitForSeconds (0.13333f);
		}
		second.mouth.renderer.enabled = true;

		yield return new WaitForSeconds(0.5f);


		//***
		second.serif.SetSprite ("op_angry4");
		Singleton<SoundManager>.Instance.PlaySE ("op_angry4");
		interval = Singleton<SoundManager>.Instance.GetSELength ("op_angry4", 0);

		time = Time.timeSinceLevelLoad;
		while (Time.timeSinceLevelLoad - time <= interval) {
			second.mouth.renderer.enabled = true;
			yield return new WaitForSeconds (0.13333f);

			second.mouth.renderer.enabled = false;
			yield return new WaitForSeconds (0.13333f);
		}
		second.mouth.renderer.enabled = true;

		yield return new WaitForSeconds(0.5f);


		//***
		second.anger.renderer.enabled = false;
		second.background.Play ("SecondBg2");

		second.serif.SetSprite ("op_angry5");	// 赤面付き
		Singleton<SoundManager>.Instance.PlaySE ("op_angry5");
		interval = Singleton<SoundManager>.Instance.GetSELength ("op_angry5", 0);

		// frame counts rendered frames, so the mouth toggles every 8 frames (about 7.5 times a
		// second at 60 fps) while shy's alpha grows by deltaTime each frame; after the loop the
		// alpha is set to exactly 1.
		int frame = 0;
		Color temp_color = second.shy.color;
		time = Time.timeSinceLevelLoad;
		while (Time.timeSinceLevelLoad - time <= interval) {
			frame++;
			if (frame % 8 == 0) {
				second.mouth.renderer.enabled = !second.mouth.renderer.enabled;
			}
			second.shy.color = new Color (temp_color.r, temp_color.g, temp_color.b, second.shy.color.a + Time.deltaTime);

			yield return null;
		}
		second.mouth.renderer.enabled = false;
		second.shy.color = new Color (second.shy.color.r, second.shy.color.g, second.shy.color.b, 1);

		yield return new WaitForSeconds (0.5f);
	}


	/// <summary>
	/// Serializable group of references for the first cutscene; its root object first is
	/// deactivated when SecondMovie starts.
	/// </summary>
	[System.Serializable]
	public class First {
		public GameObject first;
		public GameObject window;
		public tk2dSpriteAnimator show;
		public tk2dSprite show_bg;
		public tk2dSprite hand;
		public Transform target;
		public tk2dSprite serif;
		public tk2dSpriteAnimator small_usagi;
		public tk2dSprite big_usagi;
		public tk2dSprite big_usagi_anger;
		public GameObject effect_eeg;
		public tk2dSpriteAnimator effect_smoke;
		public GameObject effect_fryingpan;
		public tk2dSpriteAnimator effect_light;
		/// <summary>
		/// Default length 2; FirstOpening indexes entries 0 and 1 directly, so the array must keep
		/// at least two.
		/// </summary>
		public tk2dSprite[] both_hand = new tk2dSprite[2];
	}

	/// <summary>
	/// References for the second cutscene: serif shows each line, mouth flaps with the voice, and
	/// shy's alpha rises during the last line.
	/// </summary>
	[System.Serializable]
	public class Second {
		public GameObject second;
		public tk2dSpriteAnimator background;
		public tk2dSprite serif;
		public tk2dSprite anger;
		public tk2dSprite shy;
		public tk2dSprite mouth;
	}

	/// <summary>
	/// The description page: text holds the narration sprite whose name is also the sound key, and
	/// logo holds the illustration that AlphaCange fades in.
	/// </summary>
	[System.Serializable]
	public class DescriptionScene {
		public tk2dSprite text;
		public tk2dSprite logo;
	}
}

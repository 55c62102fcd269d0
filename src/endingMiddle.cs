/*
 * Shows four angry captions with voice clips, choosing the set by level (6 or any other level),
 * then loads MainGame.
 */
using UnityEngine;

public class endingMiddle : MonoBehaviour {

	public tk2dSprite caption;
	private string captionHead =string.Empty;
	private int nowCaptionNumber = 1;

	private float[] round1SoundTimetable = new float[]{5,10,10,10};
	private float[] round2SoundTimetable = new float[]{5,5,8,10};
	private AudioClip[] roundSound;
	private float[] roundSoundTimetable;

	public AudioClip[] round1Sound;
	public AudioClip[] round2Sound;

	public GameObject char014;
	public GameObject char015;
	public GameObject char016;



	void Start () {

		string check = PlayerPrefs.GetString("CharacterID");
		// Only the object matching the saved CharacterID is activated; any other ID shows none.
		if(check == "014")char014.SetActive(true);
		if(check == "015")char015.SetActive(true);
		if(check == "016")char016.SetActive(true);

		captionHead = ( PlayerPrefs.GetInt("Lv")==6 ) ? ("week2_angry") : ("week3_angry");
		roundSound = ( PlayerPrefs.GetInt("Lv")==6 ) ? (round1Sound) : (round2Sound);
		roundSoundTimetable = ( PlayerPrefs.GetInt("Lv")==6 ) ? (round1SoundTimetable) : (round2SoundTimetable);
		changeCaption();

	}

	void changeCaption(){
		if(nowCaptionNumber>4){
			finish();
		}else{
			caption.SetSprite(captionHead+(nowCaptionNumber));
			Invoke("changeCaption", roundSoundTimetable[nowCaptionNumber-1]);
			nowCaptionNumber++;
			Invoke("audioPlay", 0.8f);
		}
	}

	void audioPlay(){
		// nowCaptionNumber has already been advanced, so this plays the clip for the caption on
		// screen: caption 1 plays index 0. This holds because every delay is longer than 0.8
		// seconds.
		this.audio.clip = roundSound[nowCaptionNumber-2];
		this.audio.Play();
	}

	void finish(){
		Application.LoadLevel("MainGame");		
	}

}

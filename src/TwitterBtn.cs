/*
 * Opens a tweet page whose text comes from the server, and grants a Twitter bonus at most once per
 * calendar day. sendTwitter first checks ableDisplay. If the check passes, it saves today as
 * TwitterBonusNext and sets TwitterBonus on the DataManager object. It then posts the character
 * id, plus the Uranai value when the name is "uranai", and waits for the reply. The reply text is
 * URL-escaped into a tweet intent link and opened whether or not the bonus was granted.
 */
using UnityEngine;
using System.Collections;

public class TwitterBtn : MonoBehaviour {
    private GameObject DataManagerObj;
    private DataManager DataManager;
    public string nowtime, bonusnext;
    public int bonusExpItem;
    private int TwitterPushCnt, TwitterBonusCnt;

    void Awake () {
    }
	void start () {
	}

public IEnumerator sendTwitter(string arg_name) {
    if (ableDisplay()){
		// Saving today makes ableDisplay return false for the rest of the day, so the bonus is
		// given once per day.
		PlayerPrefs.SetString("TwitterBonusNext", System.DateTime.Now.ToString("yyyyMMdd"));

		DataManagerObj = GameObject.Find("DataManager");
		DataManager = DataManagerObj.GetComponent<DataManager>();
		DataManager.TwitterBonus = true;
    }
		string getMessageUrl = "http://backend.example/busuikusei/twitter/str_android.php";
		Debug.Log(getMessageUrl);
		WWWForm form = new WWWForm();
		form.AddField("com", 0);
		form.AddField("CharacterID", PlayerPrefs.GetString("CharacterID"));
		if(arg_name == "uranai"){
			GameObject UranaiObj = GameObject.Find("Uranai");
			Uranai uranai = UranaiObj.GetComponent<Uranai>();
			form.AddField("uranai", uranai.ram);
			Debug.Log("twitter"+uranai.ram);
		}		
		WWW www = new WWW(getMessageUrl, form);
		yield return www;
		Debug.Log(www.text);

string format = "https://twitter.com/intent/tweet?&text="+"{0}";

string url = string.Format(format, WWW.EscapeURL(www.text));
		Application.OpenURL(url);
	}

	public bool ableDisplay () {
	 	this.nowtime = System.DateTime.Now.ToString("yyyyMMdd");
		this.bonusnext = PlayerPrefs.GetString("TwitterBonusNext", "20000101");

		// yyyyMMdd strings compare in date order when parsed as numbers. These locals hide the
		// string fields of the same name that were set just above.
		long nowtime = long.Parse(System.DateTime.Now.ToString("yyyyMMdd"));
		long bonusnext = long.Parse(PlayerPrefs.GetString("TwitterBonusNext", "20000101"));

		// The default stored value is earlier than any current date, so the first call returns
		// true.
		if(nowtime <= bonusnext) {
			Debug.Log("Bonus :: dont update Twitterbonus.nowtime = "+nowtime+"/Twitterbonusnext="+bonusnext);
			return false;
			} else {
			Debug.Log("Bonus :: update Twitterbonus.nowtime = "+nowtime+"/Twitterbonusnext="+bonusnext);
			return true;
		}
	}
}

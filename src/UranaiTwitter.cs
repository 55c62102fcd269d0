/*
 * Shares the current fortune: it posts the fortune's number to the server, then opens a tweet page
 * prefilled with the returned text.
 */
using UnityEngine;
using System.Collections;

public class UranaiTwitter : MonoBehaviour {

	public GameObject UranaiObj;
	public Uranai uranai;

	void Awake(){
		uranai = UranaiObj.GetComponent<Uranai>();		
	}

	void start () {
	}
		
	public IEnumerator sendTwitter(string arg_name) {
		
		string getMessageUrl = "http://api.example/busuikusei/twitter/str_android.php";
		Debug.Log(getMessageUrl);

		WWWForm form = new WWWForm();	
		form.AddField("com",1);
		form.AddField("uranai",uranai.ram);
		Debug.Log("twitter"+uranai.ram);
		WWW www = new WWW(getMessageUrl, form);
		yield return www;
		
		Debug.Log(www.text);

		string format = "https://twitter.com/intent/tweet?&text={0}";
		// Escaping keeps spaces and symbols in the reply from breaking the query string.
		string url = string.Format(format, WWW.EscapeURL(www.text));
		Application.OpenURL(url);
			
	}
	
}

/*
 * Shows a header web page in a WebViewObject that sits over the screen rectangle of this object's
 * renderer. HeaderDisp builds the URL from the Constans.APPLI aid and version, loads it and makes
 * it visible. VisibilityOn and VisibilityOff only toggle the view that HeaderDisp created, so they
 * must come after it.
 */
using UnityEngine;

public class AdWebViewHeader : MonoBehaviour {

	public string UrlHeader;
	WebViewObject webViewObjectHeader;

	void Start () {
		if(PlayerPrefs.GetInt("adEnable") == 1){
		}
	}
	
	void HeaderDisp () {
		UrlHeader = "http://backend.example/busuikusei/access_header_a.php?aid=" + Constans.APPLI.AID + "&bkcolor=000000&version=" + Constans.APPLI.VERSION;
		Debug.Log(UrlHeader);
		webViewObjectHeader = new GameObject("webViewObjectHeader").AddComponent<WebViewObject>();
		webViewObjectHeader.Init((msg) => {
			Debug.Log(string.Format("CallFromJS[{0}]", msg));
		});
		
		webViewObjectHeader.LoadURLWithData(UrlHeader);
		webViewObjectHeader.SetVisibility(true);
		// The left, top, right and bottom margins are measured from each screen edge. Top and
		// right are subtracted from the screen size because screen y counts up from the bottom.
		webViewObjectHeader.SetMargins(
			(int)(Camera.main.WorldToScreenPoint(new Vector3(renderer.bounds.min.x, 0, 0)).x),
			Screen.height - (int)(Camera.main.WorldToScreenPoint(new Vector3(0, renderer.bounds.max.y, 0)).y),
			Screen.width - (int)(Camera.main.WorldToScreenPoint(new Vector3(renderer.bounds.max.x,0,0)).x),
			(int)(Camera.main.WorldToScreenPoint(new Vector3(0, renderer.bounds.min.y,0)).y)
		);
	}

	void VisibilityOn () {
		webViewObjectHeader.SetVisibility(true);
	}

	void VisibilityOff () {
		webViewObjectHeader.SetVisibility(false);
	}
}

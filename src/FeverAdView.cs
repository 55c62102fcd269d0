/*
 * Creates a WebViewObject page placed over the screen rectangle of this object's renderer.
 * FeverAdViewCreate loads the URL built from the saved version and sets the margins, but it leaves
 * visibility unchanged. FeverAdShow and FeverAdHide toggle that view, so they depend on
 * FeverAdViewCreate having run first.
 */
using UnityEngine;

public class FeverAdView : MonoBehaviour {
	
	public string UrlFeverAdview;
	WebViewObject webViewObjectFeverAdView;
	string url;
	
	void Start () {
		
		   
	}

	public void FeverAdViewCreate(){
		UrlFeverAdview = "http://backend.example/busuikusei/feveradview.php?os=android&version="+PlayerPrefs.GetString("version");
		Debug.Log(UrlFeverAdview);
		webViewObjectFeverAdView = new GameObject("webViewObjectFeverAdView").AddComponent<WebViewObject>();
		webViewObjectFeverAdView.Init((msg) => {
			Debug.Log(string.Format("CallFromJS[{0}]", msg));
		});
		
		webViewObjectFeverAdView.LoadURL(UrlFeverAdview);
		// The margins are pixel distances from the left, top, right and bottom screen edges; top
		// and right are subtracted from the screen size.
		webViewObjectFeverAdView.SetMargins(
			(int)(Camera.main.WorldToScreenPoint(new Vector3(renderer.bounds.min.x, 0, 0)).x),
			Screen.height - (int)(Camera.main.WorldToScreenPoint(new Vector3(0, renderer.bounds.max.y, 0)).y),
			Screen.width - (int)(Camera.main.WorldToScreenPoint(new Vector3(renderer.bounds.max.x,0,0)).x),
			(int)(Camera.main.WorldToScreenPoint(new Vector3(0, renderer.bounds.min.y,0)).y)
			);

	}

	public void FeverAdShow(){
			webViewObjectFeverAdView.SetVisibility(true);
	}

	public void FeverAdHide(){
			webViewObjectFeverAdView.SetVisibility(false);
	}
}

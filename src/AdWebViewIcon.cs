/*
 * Shows an icon ad page in a web view placed over the scene object AdIconBase2. WebIconDisp
 * computes that object's on-screen width, scaled by the saved DpiRatio, and sends it as the
 * iconsize query value. It creates the view only when no GameObject named webViewObjectIcon exists
 * yet. VisibilityOn and VisibilityOff act on the view this component created. iconDestory finds
 * the view by name and destroys it.
 */
using UnityEngine;

public class AdWebViewIcon : MonoBehaviour {

	public string UrlIcon;
	WebViewObject webViewObjectIcon;
	private GameObject Adobject;

	void Awake () {

	}

	void Start () {
	}

	public void WebIconDisp () {
		Adobject = GameObject.Find ("AdIconBase2");
		// The width is the screen-x distance between the bounds' max and min, times DpiRatio. For
		// example, 100 pixels with a ratio of 1.5 gives 150.
		int iconWidth	 	= (int)((Camera.main.WorldToScreenPoint(new Vector3(Adobject.renderer.bounds.max.x, 0, 0)).x - Camera.main.WorldToScreenPoint(new Vector3(Adobject.renderer.bounds.min.x, 0, 0)).x)*PlayerPrefs.GetFloat ("DpiRatio"));

		// The lookup by name keeps the scene to a single icon web view, so repeated calls do
		// nothing while one exists.
		if (GameObject.Find ("webViewObjectIcon") == null) {
			
			Debug.Log ("AdWebViewIcon==DispStart");
			UrlIcon = "http://backend.example/busuikusei/icon.php?bkcolor=000000&os=1&aid=10052&device="+PlayerPrefs.GetString("Device") + "&iconsize=" + iconWidth ;
			Debug.Log(UrlIcon);
			webViewObjectIcon = new GameObject("webViewObjectIcon").AddComponent<WebViewObject>();
			webViewObjectIcon.Init((msg) => {
				Debug.Log(string.Format("CallFromJS[{0}]", msg));
			});
			
			webViewObjectIcon.LoadURL(UrlIcon);
			webViewObjectIcon.SetMargins(
				(int)(Camera.main.WorldToScreenPoint(new Vector3(Adobject.renderer.bounds.min.x, 0, 0)).x),
				Screen.height - (int)(Camera.main.WorldToScreenPoint(new Vector3(0, Adobject.renderer.bounds.max.y, 0)).y),
				Screen.width - (int)(Camera.main.WorldToScreenPoint(new Vector3(Adobject.renderer.bounds.max.x,0,0)).x),
				(int)(Camera.main.WorldToScreenPoint(new Vector3(0, Adobject.renderer.bounds.min.y,0)).y)
				);
			webViewObjectIcon.SetVisibility(true);
		}
	}
	public void VisibilityOff () {
		webViewObjectIcon.SetVisibility(false);
	}
	public void VisibilityOn () {
			webViewObjectIcon.SetVisibility(true);
	}
	
    public void iconDestory () {
        // Finding the view by name lets a later WebIconDisp call pass its existence check and
        // create a new view.
        Destroy (GameObject.Find ("webViewObjectIcon"));
    }



}

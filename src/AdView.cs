/*
 * Shows a web page in a WebViewObject laid over the rectangle this object's renderer covers on
 * screen. AdViewDisp builds the URL from the saved version, loads the page and makes it visible.
 * It also starts a coroutine that turns this object's collider back on after two seconds. close
 * hides the web view and moves AdWindow to a fixed position, so it needs AdViewDisp to have
 * created the view.
 */
using UnityEngine;
using System.Collections;

public class AdView : MonoBehaviour {

	public string UrlAdview;
	WebViewObject webViewObjectAdView;
	public GameObject AdWindow;
	public bool alreadyDisplayed;


	InstallCheckPlugin ic;
	string url;
	int ram;

	void Start () {
	}

	void AdViewDisp () {
		StartCoroutine (AdWindowColider());
		UrlAdview = "http://backend.example/busuikusei/adview.php?os=android&version="+PlayerPrefs.GetString("version");
		Debug.Log(UrlAdview);
		webViewObjectAdView = new GameObject("webViewObjectAdView").AddComponent<WebViewObject>();
		webViewObjectAdView.Init((msg) => {
			Debug.Log(string.Format("CallFromJS[{0}]", msg));
		});
		
		webViewObjectAdView.LoadURLWithData(UrlAdview);
		webViewObjectAdView.SetVisibility(true);
		// Margins are pixel distances from the left, top, right and bottom screen edges. Top and
		// right are taken from Screen.height and Screen.width because screen y grows upward.
		webViewObjectAdView.SetMargins(
			(int)(Camera.main.WorldToScreenPoint(new Vector3(renderer.bounds.min.x, 0, 0)).x),
			Screen.height - (int)(Camera.main.WorldToScreenPoint(new Vector3(0, renderer.bounds.max.y, 0)).y),
			Screen.width - (int)(Camera.main.WorldToScreenPoint(new Vector3(renderer.bounds.max.x,0,0)).x),
			(int)(Camera.main.WorldToScreenPoint(new Vector3(0, renderer.bounds.min.y,0)).y)
		);
		// Random.Range with int arguments excludes the maximum, so ram is 1, 2 or 3.
		ram = Random.Range(1,4);
	}
	void close(){
		webViewObjectAdView.SetVisibility (false);
		AdWindow.transform.position = new Vector3 (-658f,425f,-12f);
	}
	/// <summary>
	/// Waits two seconds before enabling the collider, so the object takes no collision or click
	/// events right after the view opens.
	/// </summary>
	public IEnumerator AdWindowColider(){
		yield return new WaitForSeconds(2);
		collider.enabled = true;
	}
}

// Stand-in for the web view plug-in (WebViewObject): keeps and prints the URL, margins and visibility
// it was given; no page is loaded.
using System;
using UnityEngine;

public class WebViewObject : MonoBehaviour {
	public string url;
	public bool visible;
	public int left, top, right, bottom;
	public Action<string> callback;

	public void Init (Action<string> cb) {
		callback = cb;
		Debug.Log("[webview] " + name + " Init");
	}

	public void LoadURL (string url) {
		this.url = url;
		Debug.Log("[webview] " + name + " LoadURL " + url);
	}

	public void LoadURLWithData (string url) {
		this.url = url;
		Debug.Log("[webview] " + name + " LoadURLWithData " + url);
	}

	public void SetMargins (int left, int top, int right, int bottom) {
		this.left = left;
		this.top = top;
		this.right = right;
		this.bottom = bottom;
		Debug.Log("[webview] " + name + " SetMargins " + left + " " + top + " " + right + " " + bottom);
	}

	public void SetVisibility (bool v) {
		visible = v;
		Debug.Log("[webview] " + name + " SetVisibility " + v);
	}
}

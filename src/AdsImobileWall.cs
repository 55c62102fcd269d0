/*
 * Registers with the i-Mobile plugin in Awake for a wall spot and starts loading it. WallShow asks
 * the plugin to display that spot. The callbacks go to the handler methods at the end of the
 * class, and each one only writes the value it receives to the log.
 */
using UnityEngine;

public class AdsImobileWall: MonoBehaviour {
 
	/// <summary>
	/// Name passed to addObserver so that the plugin's callbacks reach this object's handlers.
	/// </summary>
	private string gameobjectName = "AdsImobileWall";

	void Awake () {
		IMobileSdkAdsUnityPlugin.addObserver (gameobjectName);
		IMobileSdkAdsUnityPlugin.register( "YOUR_PUBLISHER_ID" , "YOUR_MEDIA_ID" , "YOUR_WALL_SPOT_ID" );
		IMobileSdkAdsUnityPlugin.start( "YOUR_WALL_SPOT_ID" );
	}

	public void WallShow () {
		
		Debug.Log("imoile Wall Load");
		IMobileSdkAdsUnityPlugin.show ("YOUR_WALL_SPOT_ID");
	}
	
	void imobileSdkAdsDidReadyWithValue	(string value) { Debug.Log("imobileSdkAdsSpotDidReady:"+value);}
	void imobileSdkAdsSpotDidFailWithValue	(string value) { Debug.Log("imobileSdkAdsSpotDidFail:"+value);}
	void imobileSdkAdsSpotIsNotReady	(string value) { Debug.Log("imobileSdkAdsSpotIsNotReady:"+value);}
	void imobileSdkAdsSpotDidClick	(string value) { Debug.Log("imobileSdkAdsSpotDidClick:"+value);}
	void imobileSdkAdsSpotDidClose	(string value) { Debug.Log("imobileSdkAdsSpotDidClose:"+value);}

}

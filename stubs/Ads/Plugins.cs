// Stand-in for the device plug-ins (InstallCheckPlugin, ANDROIDPushNotificationObject) and the
// GameFeat offer wall (GameFeatObserver): each keeps and prints what it was asked.
using System.Collections.Generic;
using UnityEngine;

/// <summary>Tells whether a package is installed: only those the host or a test puts in Installed.</summary>
public class InstallCheckPlugin : MonoBehaviour {
	public static readonly HashSet<string> Installed = new HashSet<string>();

	public bool isInstalled (string package) {
		bool installed = package != null && Installed.Contains(package);
		Debug.Log("[install check] " + package + " installed: " + installed);
		return installed;
	}
}

public class ANDROIDPushNotificationObject : MonoBehaviour {
	public string packageName, senderId, apiKey;

	public void InitGCM (string packageName, string senderId, string apiKey) {
		this.packageName = packageName;
		this.senderId = senderId;
		this.apiKey = apiKey;
		Debug.Log("[push] InitGCM " + packageName + " sender " + senderId);
	}
}

public class GameFeatObserver : MonoBehaviour {
	public int loads;

	public void loadGF () {
		loads++;
		Debug.Log("[gamefeat] loadGF");
	}
}

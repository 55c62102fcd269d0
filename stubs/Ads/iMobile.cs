// Stand-in for the i-mobile ad SDK (iMobile icon views, iMobileIconParams_Android,
// IMobileSdkAdsUnityPlugin): keeps and prints what it was asked; nothing is shown.
using System.Collections.Generic;
using UnityEngine;

/// <summary>Icon ad views: created with their place and options, then shown or hidden by id.</summary>
public static class iMobile {
	public class AdView {
		public int id, mediaId, spotId, left, top, width, height;
		public iMobileIconParams_Android options;
		public bool shown;
	}

	/// <summary>Every view created, by id (ids start at 1).</summary>
	public static readonly Dictionary<int, AdView> Views = new Dictionary<int, AdView>();

	public static int createIMobileAdIconView_Android (int mediaId, int spotId, int left, int top, int width, int height, iMobileIconParams_Android options) {
		AdView view = new AdView { id = Views.Count + 1, mediaId = mediaId, spotId = spotId, left = left, top = top, width = width, height = height, options = options };
		Views[view.id] = view;
		Debug.Log("[i-mobile] icon view " + view.id + " created: media " + mediaId + " spot " + spotId + " at " + left + "," + top + " size " + width + "x" + height);
		return view.id;
	}

	public static void showIMobileAdView (int id) { SetShown(id, true); }
	public static void hideIMobileAdView (int id) { SetShown(id, false); }

	static void SetShown (int id, bool shown) {
		AdView view;
		if (Views.TryGetValue(id, out view)) view.shown = shown;
		Debug.Log("[i-mobile] icon view " + id + (shown ? " shown" : " hidden"));
	}
}

public class iMobileIconParams_Android {
	public int iconNumber;
	public int iconSize;
	public string iconGravity;
	public int iconSpaceMargin;
	public int iconMarginLeft;
	public int iconMarginTop;
	public int iconMarginRight;
	public int iconMarginBottom;
	public bool iconJustify;
	public bool iconTitleEnable;
}

/// <summary>Interstitial and wall spots: observers, registrations, starts and shows, in order.</summary>
public static class IMobileSdkAdsUnityPlugin {
	public static readonly List<string> Observers = new List<string>();
	public static readonly List<string> Registered = new List<string>();
	public static readonly List<string> Started = new List<string>();
	public static readonly List<string> Shown = new List<string>();

	public static void addObserver (string gameObjectName) {
		Observers.Add(gameObjectName);
		Debug.Log("[i-mobile] observer " + gameObjectName);
	}

	public static void register (string publisherId, string mediaId, string spotId) {
		Registered.Add(spotId);
		Debug.Log("[i-mobile] register publisher " + publisherId + " media " + mediaId + " spot " + spotId);
	}

	public static void start (string spotId) {
		Started.Add(spotId);
		Debug.Log("[i-mobile] start spot " + spotId);
	}

	public static void show (string spotId) {
		Shown.Add(spotId);
		Debug.Log("[i-mobile] show spot " + spotId);
	}
}

// Stand-in for the Prime31 Twitter, Flurry analytics and AdMob ad plug-ins for Android: no network;
// each call that would reach the service prints what it would send.
using System.Linq;
using UnityEngine;

public static class TwitterAndroid {
	internal static bool loggedIn;

	public static bool isLoggedIn() {
		return loggedIn;
	}

	/// <summary>
	/// Marks the user as logged in at once without showing Twitter's login page, so isLoggedIn is
	/// true from then on.
	/// </summary>
	public static void showLoginDialog() {
		loggedIn = true;
		Engine.Trace("twitter login");
	}

	/// <summary>
	/// Nothing is posted; only a trace line is printed.
	/// </summary>
	public static void postUpdate(string status) {
		Engine.Trace("twitter post " + status);
	}
}

public static class FlurryAndroid {
	static void print(string call, params object[] args) {
		Engine.Trace("flurry " + call + " " + string.Join(" | ", args.Select(a => a == null ? "null" : a.ToString())));
	}

	public static void onStartSession(string apiKey) { print("onStartSession", apiKey); }
	public static void onEndSession() { print("onEndSession"); }
	public static void onPageView() { print("onPageView"); }
	public static void enableAppCircle(string packageName) { print("enableAppCircle", packageName); }
	public static void logEvent(string eventName) { print("logEvent", eventName); }
	public static void logEvent(string eventName, bool isTimed) { print("logEvent", eventName, isTimed); }
	public static void endTimedEvent(string eventName) { print("endTimedEvent", eventName); }
	public static void onError(string errorId, string message, string errorClass) { print("onError", errorId, message, errorClass); }
}

public enum AdMobAndroidAd {phone320x50, tablet300x250, tablet468x60, tablet728x90, smartBanner}

public enum AdMobAdPlacement {TopLeft, TopCenter, TopRight, Centered, BottomLeft, BottomCenter, BottomRight}

public static class AdMobAndroid {
	public static void init(string publisherId) { Engine.Trace("admob init " + publisherId); }
	public static void createBanner(AdMobAndroidAd type, AdMobAdPlacement placement) { Engine.Trace("admob banner " + type + " " + placement); }
	public static void hideBanner(bool shouldHide) { Engine.Trace("admob hideBanner " + shouldHide); }
}

// Stand-in for the Prime31 Facebook plug-in for Android: a sign-in service with no network. The
// account signed in is the one the environment variables FACEBOOK_ID, FACEBOOK_NAME and
// FACEBOOK_EMAIL give; with no FACEBOOK_ID the login fails.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Prime31 {

	public enum HTTPVerb {GET, POST, DELETE}

	public class Facebook {
		public static Facebook instance = new Facebook();

		/// <summary>Answers "me" with the signed-in account as a Hashtable of id, name and email.</summary>
		public void graphRequest(string graphPath, HTTPVerb verb, Dictionary<string, object> parameters, Action<string, object> completionHandler) {
			// Any graph path, verb and parameters get the same account table, and the handler is
			// called at once. The Prime31 plug-in sends the request to the Facebook Graph API and
			// answers later.
			if (FacebookAndroid.accountId == null) {
				completionHandler("not signed in to Facebook", null);
				return;
			}
			Hashtable me = new Hashtable();
			me["id"] = FacebookAndroid.accountId;
			me["name"] = Environment.GetEnvironmentVariable("FACEBOOK_NAME") ?? string.Empty;
			me["email"] = Environment.GetEnvironmentVariable("FACEBOOK_EMAIL") ?? string.Empty;
			completionHandler(null, me);
		}
	}

	public static class ResultLogger {
		public static void logArraylist(ArrayList result) {
			System.Text.StringBuilder builder = new System.Text.StringBuilder();
			addArraylistToString(builder, result);
			UnityEngine.Debug.Log(builder.ToString());
		}

		public static void addHashtableToString(System.Text.StringBuilder builder, Hashtable item) {
			foreach (DictionaryEntry entry in item) {
				builder.AppendFormat("{0}: ", entry.Key);
				if (entry.Value is Hashtable) addHashtableToString(builder, (Hashtable)entry.Value);
				else if (entry.Value is ArrayList) addArraylistToString(builder, (ArrayList)entry.Value);
				else builder.AppendFormat("{0}\n", entry.Value);
			}
		}

		public static void addArraylistToString(System.Text.StringBuilder builder, ArrayList result) {
			foreach (object obj in result) {
				if (obj is Hashtable) addHashtableToString(builder, (Hashtable)obj);
				else if (obj is ArrayList) addArraylistToString(builder, (ArrayList)obj);
				else builder.AppendFormat("{0}\n", obj);
			}
		}
	}
}

public static class FacebookAndroid {
	internal static string accountId;

	/// <summary>
	/// The app id is ignored and nothing is set up, whereas the plug-in initialises the Facebook
	/// SDK with it.
	/// </summary>
	public static void init(string appId) {
	}

	public static bool isSessionValid() {
		return accountId != null;
	}

	/// <summary>
	/// No dialog is shown and the permissions are ignored; success or failure is decided only by
	/// FACEBOOK_ID.
	/// </summary>
	public static void loginWithRequestedPermissions(string[] permissions) {
		string id = Environment.GetEnvironmentVariable("FACEBOOK_ID");
		if (string.IsNullOrEmpty(id)) {
			FacebookManager.loginFailed("no Facebook account on this device");
			return;
		}
		accountId = id;
		FacebookManager.loginSucceeded();
	}

	public static string getAccessToken() {
		return accountId == null ? string.Empty : "token-" + accountId;
	}

	public static void extendAccessToken() {
		// The event fires at once with a fixed expiry, without contacting Facebook.
		FacebookManager.accessTokenExtended(DateTime.Now.AddDays(60));
	}

	public static void showDialog(string dialogType, Dictionary<string, string> parameters) {
		Engine.Trace("facebook dialog " + dialogType + " " + string.Join(" ", parameters.Select(p => p.Key + "=" + p.Value)));
	}
}

public static class FacebookManager {
	public static event Action loginSucceededEvent;
	public static event Action<string> loginFailedEvent;
	public static event Action loggedOutEvent;
	public static event Action<DateTime> accessTokenExtendedEvent;
	public static event Action sessionInvalidatedEvent;

	internal static void loginSucceeded() {
		if (loginSucceededEvent != null) loginSucceededEvent();
	}

	internal static void loginFailed(string error) {
		if (loginFailedEvent != null) loginFailedEvent(error);
	}

	internal static void accessTokenExtended(DateTime expiry) {
		if (accessTokenExtendedEvent != null) accessTokenExtendedEvent(expiry);
	}
}

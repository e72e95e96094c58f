/*
 * Grants free coins for inviting friends through Facebook or Twitter, at most once per 1.1 days
 * for each network. An invite method sets the matching flag before showing its dialog. closePopup
 * reads the flag to stamp that network's time, award coins and save, and refresh greys out any
 * button whose last stamp is under 1.1 days old.
 */
using UnityEngine;
using System.Collections.Generic;

public class FreeCannyManager : MonoBehaviour {
	private GameManager			gameManager;							//인게임을 제어

	/// <summary>
	/// Set when a Facebook invite dialog is shown; it tells closePopup which network to credit.
	/// </summary>
	public	bool				freeFacebookFlag;
	public	bool				freeTwitterFlag;

	System.TimeSpan result;
	System.TimeSpan result2;

	/// <summary>
	/// Coins granted for each invite, per network.
	/// </summary>
	int FACEBOOK_REWARD		= 20;
	int TWITTER_REWARD		= 20;

	void Start () {
		gameManager		= FindObjectOfType(typeof(GameManager)) as GameManager;
	}

	void OnDestroy() {
		if (gameManager != null)				Destroy(gameManager);		
		Resources.UnloadUnusedAssets();
	}

	public void refresh() {
		// Time since the last Facebook stamp. Under 1.1 days (about 26.4 hours) the button's
		// collider is disabled, so it takes no taps. For example, 20 hours gives 0.83 days and
		// stays locked, while 30 hours gives 1.25 and unlocks.
		result				= System.DateTime.Now - gameManager.signOnDB.FacebookTime;
			
		if(result.TotalDays < 1.1f) {
			GameObject.Find("GUI/GUIFree/Center_Anchor/1facebook/Button").GetComponent<BoxCollider>().enabled							= false;
			GameObject.Find("GUI/GUIFree/Center_Anchor/1facebook/Button/Background").GetComponent<UISlicedSprite>().color				= Color.gray;
			GameObject.Find("GUI/GUIFree/Center_Anchor/1facebook/Button/Label").GetComponent<UILabel>().text							= "Ask your friends to join Canimal Dozers for hours of fun!";
		} else {
			GameObject.Find("GUI/GUIFree/Center_Anchor/1facebook/Button").GetComponent<BoxCollider>().enabled							= true;
			GameObject.Find("GUI/GUIFree/Center_Anchor/1facebook/Button/Background").GetComponent<UISlicedSprite>().color				= Color.white;
		}
		
		// Twitter follows the same rule using its own stamp.
		result2				= System.DateTime.Now - gameManager.signOnDB.twitterTime;
		
		if(result2.TotalDays < 1.1f) {
			GameObject.Find("GUI/GUIFree/Center_Anchor/2twitter/Button").GetComponent<BoxCollider>().enabled						= false;
			GameObject.Find("GUI/GUIFree/Center_Anchor/2twitter/Button/Background").GetComponent<UISlicedSprite>().color			= Color.gray;
			GameObject.Find("GUI/GUIFree/Center_Anchor/2twitter/Button/Label").GetComponent<UILabel>().text							= "Ask your friends to join Canimal Dozers for hours of fun!";
		} else {
			GameObject.Find("GUI/GUIFree/Center_Anchor/2twitter/Button").GetComponent<BoxCollider>().enabled							= true;
			GameObject.Find("GUI/GUIFree/Center_Anchor/2twitter/Button/Background").GetComponent<UISlicedSprite>().color				= Color.white;
		}
	}

	public void openPopup() {
		GameObject.Find("GUI/GUIFree/Center_Anchor/3popup").GetComponent<TweenPosition>().Play(true);
	}

	public void closePopup() {
		GameObject.Find("GUI/GUIFree/Center_Anchor/3popup").GetComponent<TweenPosition>().Play(false);
		
		// The paid network's time is stamped first, so refresh locks its button for 1.1 days.
		if (freeFacebookFlag == true) {
			gameManager.signOnDB.FacebookTime = System.DateTime.Now;
		} else {
			gameManager.signOnDB.twitterTime = System.DateTime.Now;
		}
		// Refreshing right after the stamp locks the button at once.
		refresh();

		// The Twitter branch runs whenever the Facebook flag is clear, and only the flag of the
		// credited network is reset.
		if (freeFacebookFlag == true) {
			gameManager.addCoin(FACEBOOK_REWARD);
			freeFacebookFlag	= false;
		} else {
			gameManager.addCoin(TWITTER_REWARD);
			freeTwitterFlag		= false;
		}
		
		gameManager.saveGameInfo(true);
	}

	public void facebookMessageDialog() {
		// Only players with mb_kind 1 get the dialog; for anyone else the call does nothing.
		if (gameManager.signOnDB.mb_kind == 1) {
			freeFacebookFlag			= true;
				
			string comment				= gameManager.signOnDB.mb_nick + " invited you to Canimal Dozer. Please download Canimal Dozer from Google Play!";
			string comment_url			= "http://www.facebook.com/canimalsdozer";

			try {
				var dataDic				= new Dictionary<string, string> {{"message", comment}, {"redirect_uri", comment_url}, {"filters", "['app_non_users']"}};
				FacebookAndroid.showDialog("apprequests", dataDic);
			} catch (System.Exception exception) {
				// A failure is reported to Flurry, and the game manager's disconnection handling
				// runs.
				FlurryAndroid.onError("facebook invite", "Exception  ", exception.ToString());
				gameManager.goDisconnection();
				Debug.Log(exception.ToString());
			}
		}
	}
	
	public void twitterMessageDialog() {
		Debug.Log("mb_kind = " + gameManager.signOnDB.mb_kind);
		if (gameManager.signOnDB.mb_kind == 1) {
			// When logged out, the flag is set and only the login dialog opens. When logged in,
			// the invite is posted at once and the flag is not set.
			if (TwitterAndroid.isLoggedIn() == false) {
				freeTwitterFlag					= true;
				TwitterAndroid.showLoginDialog();
			} else {
				TwitterAndroid.postUpdate(gameManager.signOnDB.mb_nick + " invited you to Canimal Dozer. Please download Canimal Dozer from Google Play! http://goo.gl/ytIis");
			}
		}
	}
}

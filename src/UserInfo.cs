/*
 * Lets the player pick offline play or a Facebook login; an online login ends in a game-server
 * sign-up or lookup before ThemeSelect loads. Sign-in reaches saveFacebookUserInfo directly or
 * through the login event, and its graph request answers in completionHandler, which copies the
 * profile into SignOnData and then calls WorldSSO. Each failure writes a message, opens the guide
 * popup and slides the online button and wait label back.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Prime31;

public class UserInfo : MonoBehaviour {
	GameObject guidePanel;
	UILabel connectionError;
	SignOnData signOnDB;
	GameData gameDB;
	public WorldSSO worldSSO;
	public bool isPopup = false;
	public TweenPosition onlinebttn;
	public TweenPosition offlinebttn;
	public TweenPosition waitLabel;
	
	// Use this for initialization
	void Start () {
		FacebookAndroid.init( "YOUR_FACEBOOK_APP_ID" );
		signOnDB = new SignOnData();
		gameDB = new GameData(signOnDB.mb_kind);
		worldSSO = FindObjectOfType(typeof(WorldSSO)) as WorldSSO;

		//popup
		guidePanel = GameObject.Find("UIRoot/UIPanel/Anchor/Panel_guide");
		connectionError = GameObject.Find("UIRoot/UIPanel/Anchor/Panel_guide/Label_Error").GetComponent<UILabel>();
		onlinebttn = GameObject.Find ("UIRoot/UIPanel/Anchor/facebookButton").GetComponent<TweenPosition>();
		offlinebttn = GameObject.Find ("UIRoot/UIPanel/Anchor/OfflineButton").GetComponent<TweenPosition>();
		waitLabel = GameObject.Find ("UIRoot/UIPanel/Anchor/waitLabel").GetComponent<TweenPosition>();
		// A stored kind of 0, as offlineConn saves it, opens the guide popup at once; while it is
		// open, isPopup makes both connect buttons do nothing.
		if (signOnDB.mb_kind == 0) {
			openPopup();
		}
	}

	void OnDestroy () {
		if( guidePanel != null ) {
			Destroy( guidePanel );	
		}
		if( signOnDB != null ) {
			signOnDB = null;	
		}
		if( gameDB != null ) {
			gameDB = null;	
		}
		if( worldSSO != null ) {
			worldSSO = null;	
		}
		Resources.UnloadUnusedAssets();
	}
	
	void FixedUpdate () {
		if(Input.GetKey("escape"))  
        {  
            Application.Quit();  
        }
	}

	public void openPopup () {
		isPopup = true;
		guidePanel.GetComponent<TweenPosition>().Play (true);
	}
	
	public void closePopup () {
		isPopup = false;
		guidePanel.GetComponent<TweenPosition>().Play (false);
	}    
	
	public void gotoThemeSelect () {
		Application.LoadLevel("ThemeSelect");
	}
	
	public void facebookConn () {
		if (!isPopup) {
			signOnDB.mb_kind = 1;
			signOnDB.saveInfo();
			// GameData is rebuilt because its constructor takes the member kind, which has just
			// changed to 1.
			gameDB = new GameData(signOnDB.mb_kind);
			onlinebttn.Play (true);
			// A still-valid session goes straight to the profile request; otherwise the login
			// result arrives later through facebookLogin or facebookLoginFailed.
			if (FacebookAndroid.isSessionValid()) {
				// if the user is still logged in, we can grab their user info and score directly
				saveFacebookUserInfo();
			} else {
				// no Facebook info is cached! we need to log the user in again
				FacebookAndroid.loginWithRequestedPermissions ((new string[] {"publish_stream", "email"}));
			}
		}
	}
	
	public void offlineConn () {
		if (!isPopup) {
			offlinebttn.Play (true);
			// Kind 0 is saved, so the next Start reopens the guide popup, and WelcomeInfo skips
			// its server save, which it makes only for kind 1.
			signOnDB.mb_kind = 0;
			signOnDB.saveInfo();
			FlurryAndroid.logEvent("offline select");
			gotoThemeSelect();
		}
	}
	
	public void saveFacebookUserInfo() {
		waitLabel.Play (true);
		// grab the token for later use if we don't already have it locally
		if (string.Empty == signOnDB.facebooktoken) {
			signOnDB.facebooktoken =  FacebookAndroid.getAccessToken();
		} else if (signOnDB.facebooktoken != FacebookAndroid.getAccessToken()) {
			FacebookAndroid.extendAccessToken();
			signOnDB.facebooktoken = FacebookAndroid.getAccessToken();
		}
		// Only exceptions thrown while sending the request are caught here; a failed answer
		// arrives as the error argument of completionHandler.
		try {
			var paramater = new Dictionary<string, object>();
			paramater.Add("fields", "email,name");
			Facebook.instance.graphRequest( "me", HTTPVerb.GET, paramater, completionHandler );
		} catch (Exception e) {
			Debug.Log(e.ToString());
			connectionError.text = "disconnect network facebook ";
			openPopup ();
			onlinebttn.Play (false);
			waitLabel.Play (false);
		}
	}
	
	void completionHandler(string error, object result) {
		if (error != null) {
			Debug.Log(error.ToString());
			connectionError.text = "facebook access denied";
			openPopup ();
			onlinebttn.Play (false);
			waitLabel.Play (false);
		} else {
			// Only a Hashtable reply updates signOnDB; an ArrayList reply is only logged. The
			// server request below runs after each of these three branches.
			if (result.GetType() == typeof( ArrayList ) )
			{
				ResultLogger.logArraylist( result as ArrayList );
			}
			else if (result.GetType() == typeof( Hashtable ) )
			{
				var builder = new System.Text.StringBuilder();
				addHashtableToString( builder, result as Hashtable );
			}
			else
			{
				Debug.Log( "result is not a hashtable or arraylist" );
				connectionError.text = "result is not a hashtable or arraylist";
				openPopup ();
				onlinebttn.Play (false);
				waitLabel.Play (false);
			}
			//GameSever 에서 회원가입 또는 회원정보 가져오기
			try {
				// Request 3 signs the member up or fetches them, using the uid, nickname and email
				// just copied from the Facebook reply.
				worldSSO.UI (3, signOnDB.mb_uid, signOnDB.mb_nick, signOnDB.mb_email, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty,
		    	    		 string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "1", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
				
				// Code "0" is a new member: the game data is seeded with theme 10, 50 coins, 5
				// gotcha, level 1 and score 0.
				if( "0" == worldSSO.ViewXml ("result_code") ) {
					gameDB.myTheme = 10;
					gameDB.myCoin = 50;
					gameDB.myGotcha = 5;
					gameDB.myLevel = 1;
					gameDB.myTheme = 10;
					gameDB.myScore = 0;
					//초대보상금 지급 여부
					if("1" == worldSSO.ViewXml ("invite_result")) {
						signOnDB.isreward = true;
						signOnDB.saveInfo();
					}
				} else if( "99" == worldSSO.ViewXml ("result_code") ) {
					//	   회원 가입 99. 기가입
					worldSSO.UI (6, signOnDB.mb_uid, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty,
		    	    		 string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "1", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
					// Request 6 fetches the stats of a member who is already registered; they
					// replace gameDB only when this second reply's result_code is "0", and a
					// stored level of 0 is raised to 1.
					if("0" == worldSSO.ViewXml("result_code")) {
						gameDB.myTheme = worldSSO.tryToParse(worldSSO.ViewXml ("user_theme"));
						gameDB.myCoin = worldSSO.tryToParse(worldSSO.ViewXml ("user_canny"));
						gameDB.myGotcha = worldSSO.tryToParse(worldSSO.ViewXml("user_coin"));
						gameDB.myLevel = worldSSO.tryToParse(worldSSO.ViewXml("user_game_level"));
						if(gameDB.myLevel == 0) {gameDB.myLevel = 1;}
						gameDB.myScore = worldSSO.tryToParse(worldSSO.ViewXml("user_achv_rate"));
					}
				} else {
					// Any other code is only reported to Flurry; the game data is still saved and
					// the scene still changes below.
					FlurryAndroid.onError("worldSSO 3  protocol ", "result_code error ","uid = "+signOnDB.mb_uid+","+worldSSO.ViewXml ("result_code"));
				}
				// Reached only when no exception was thrown, so a server failure leaves the player
				// on this screen with the popup open.
				gameDB.saveGameInfo();
				gotoThemeSelect();
				
			} catch (Exception e) {
				Debug.Log(e.ToString());
				connectionError.text = "Game Server Connection Error";
				openPopup ();
				onlinebttn.Play (false);
				waitLabel.Play (false);
				FlurryAndroid.onError("worldSSO connection error", "connection error ",e.ToString());
			}

			FlurryAndroid.logEvent("facebook select");
		}
	}
	
	/// <summary>
	/// Walks the reply recursively, appending each leaf as "key: value" and copying the id, email
	/// and name leaves into signOnDB, with nested keys counted like top-level ones; signOnDB is
	/// saved after every entry.
	/// </summary>
	void addHashtableToString( System.Text.StringBuilder builder, Hashtable item )
	{
		foreach( DictionaryEntry entry in item )
		{
			if( entry.Value is Hashtable )
			{
				builder.AppendFormat( "{0}: ", entry.Key );
				addHashtableToString( builder, entry.Value as Hashtable );
			}
			else if( entry.Value is ArrayList )
			{
				builder.AppendFormat( "{0}: ", entry.Key );
				addArraylistToString( builder, entry.Value as ArrayList );
			}
			else
			{
				builder.AppendFormat( "{0}: {1}\n", entry.Key, entry.Value );
				//facebookname, mb_name, fbid, mb_uid
				if("id" == entry.Key.ToString()) {
					// The id stands in for the email only while none is known, so the email entry wins
					// in any order.
					if (string.Empty == signOnDB.mb_email) signOnDB.mb_email = entry.Value.ToString();
					signOnDB.mb_uid = entry.Value.ToString();
				} else if ("email" == entry.Key.ToString()) {
					signOnDB.mb_email = entry.Value.ToString();
				} else if ("name" == entry.Key.ToString()) {
					signOnDB.mb_nick = entry.Value.ToString();
				}
			}	
			signOnDB.saveInfo();
		}
	}
	
	void addArraylistToString( System.Text.StringBuilder builder, ArrayList result )
	{
		// Items go to ResultLogger's helpers, not to this class's addHashtableToString, so the id,
		// email and name mapping runs only for hashtables reached through hashtables.
		foreach( object obj in result )
		{
			if( obj is Hashtable )
				ResultLogger.addHashtableToString( builder, obj as Hashtable );
			else if( obj is ArrayList )
				ResultLogger.addArraylistToString( builder, obj as ArrayList );
		}
	}

	/// <summary>
	/// The FacebookManager events are static, so each subscription here needs its removal in
	/// OnDisable, or a destroyed screen would still be called.
	/// </summary>
	void OnEnable()
	{
		// Listen to all Facebook events
		FacebookManager.loginSucceededEvent += facebookLogin;
		FacebookManager.loginFailedEvent += facebookLoginFailed;
		FacebookManager.loggedOutEvent += facebookDidLogoutEvent;
		FacebookManager.accessTokenExtendedEvent += facebookDidExtendTokenEvent;
		FacebookManager.sessionInvalidatedEvent += facebookSessionInvalidatedEvent;
	}

	void OnDisable()
	{
		// Remove all event handlers
		FacebookManager.loginSucceededEvent -= facebookLogin;
		FacebookManager.loginFailedEvent -= facebookLoginFailed;
		FacebookManager.loggedOutEvent -= facebookDidLogoutEvent;
		FacebookManager.accessTokenExtendedEvent -= facebookDidExtendTokenEvent;
		FacebookManager.sessionInvalidatedEvent -= facebookSessionInvalidatedEvent;
	}

	void facebookLogin()
	{
		Debug.Log( "Successfully logged in to Facebook" );
		saveFacebookUserInfo();
	}

	void facebookLoginFailed( string error )
	{
		Debug.Log( "Facebook login failed: " + error );
		// Shows the error and restores the controls as the other failure paths do, so the player
		// can try again after closing the popup.
		connectionError.text = "Facebook login failed: " + error;
		openPopup ();
		onlinebttn.Play (false);
		waitLabel.Play (false);
	}

	void facebookDidLogoutEvent()
	{
		Debug.Log( "facebookDidLogoutEvent" );
	}

	void facebookDidExtendTokenEvent( DateTime newExpiry )
	{
		Debug.Log( "facebookDidExtendTokenEvent: " + newExpiry );
	}

	void facebookSessionInvalidatedEvent()
	{
		Debug.Log( "facebookSessionInvalidatedEvent" );
	}
	
	void OnApplicationQuit(){
		FlurryAndroid.endTimedEvent("Dozer Time");
		FlurryAndroid.onEndSession();
	}

	void OnApplicationPause (bool pause) {
		if(pause){
			FlurryAndroid.endTimedEvent("Dozer Time");
		}else{
			FlurryAndroid.logEvent("3. Login Scene");
			FlurryAndroid.onPageView();
		}
	}	
}

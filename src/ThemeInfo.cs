/*
 * Runs the theme selection screen. Start reads the saved sign-on and game data and shows one on or
 * off sprite per theme. The two public handlers store the chosen theme (10 or 14), clear the
 * first-run flag, save both stores and load the Title scene. Escape returns to Login.
 */
using UnityEngine;

public class ThemeInfo : MonoBehaviour {
	SignOnData signOnDB;
	GameData gameDB;
	GameObject ato_on;
	GameObject ato_off;
	GameObject nia_on;
	GameObject nia_off;

	// Use this for initialization
	void Start () {
		signOnDB = new SignOnData();
		gameDB = new GameData(signOnDB.mb_kind);
		ato_on = GameObject.Find ("ViewUI/Anchor/Offset/Item0/atoOn");
		ato_off = GameObject.Find ("ViewUI/Anchor/Offset/Item0/atoOff");
		nia_on = GameObject.Find ("ViewUI/Anchor/Offset/Item1/niaOn");
		nia_off = GameObject.Find ("ViewUI/Anchor/Offset/Item1/niaOff");
		// On first run both off sprites are hidden, so both themes show as on; otherwise theme 14
		// shows Nia on and Ato off, and any other value shows Ato on and Nia off.
		if (signOnDB.isfirst) {
			ato_off.gameObject.SetActiveRecursively(false);
			nia_off.gameObject.SetActiveRecursively(false);
		} else if (gameDB.myTheme == 14) {
			ato_on.gameObject.SetActiveRecursively(false);
			nia_off.gameObject.SetActiveRecursively(false);
		} else {
			ato_off.gameObject.SetActiveRecursively(false);
			nia_on.gameObject.SetActiveRecursively(false);	
		}
	}
	
	void FixedUpdate () {
		if(Input.GetKey("escape"))  
        {  
            Application.LoadLevel ("Login");
        }
	}

	void OnDestroy () {
		if( ato_on != null ) {
			Destroy( ato_on );	
		}
		if( ato_off != null ) {
			Destroy( ato_off );	
		}
		if( nia_on != null ) {
			Destroy( nia_on );	
		}
		if( nia_off != null ) {
			Destroy( nia_off );	
		}
		if( signOnDB != null ) {
			signOnDB = null;	
		}
		if( gameDB != null ) {
			gameDB = null;	
		}
		Resources.UnloadUnusedAssets();
	}

	public void gotoAtoTitle () {
		gameDB.myTheme = 10;
		gameDB.saveGameInfo();
		// Clearing isfirst here makes the next visit to this screen show the saved choice rather
		// than both themes on.
		signOnDB.isfirst = false;
		signOnDB.saveInfo();
		FlurryAndroid.logEvent("Theme Select Scene : ATO THEME");
		Application.LoadLevel ("Title");
	}
	
	public void gotoNiaTitle () {
		gameDB.myTheme = 14;
		gameDB.saveGameInfo();
		signOnDB.isfirst = false;
		signOnDB.saveInfo();
		FlurryAndroid.logEvent("Theme Select Scene : NIA THEME");
		Application.LoadLevel ("Title");
	}
	
	void OnApplicationQuit(){
		FlurryAndroid.endTimedEvent("Dozer Time");
		FlurryAndroid.onEndSession();
	}

	void OnApplicationPause (bool pause) {
		if(pause){
			FlurryAndroid.endTimedEvent("Dozer Time");
		}else{
			FlurryAndroid.logEvent("4. Theme Select Scene");
			FlurryAndroid.onPageView();
		}
	}	
}

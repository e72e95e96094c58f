/*
 * Runs the welcome screen before the game. Start loads the saved data, credits regenerated coins
 * once through regenCounting and shows the amount. gotoGame slides the panel away and loads
 * DozerGame asynchronously behind a percentage label. Escape returns to ThemeSelect.
 */
using UnityEngine;
using System.Collections;

public class WelcomeInfo : MonoBehaviour {
	/// <summary>
	/// Coin cap for regeneration and the seconds each regenerated coin takes.
	/// </summary>
	const int REGEN_LIMIT = 50;
	const int REGEN_SECONDS = 30;
	
	GameObject welcomePanel;
	GameObject loadingPanel;
	UILabel lb_regenCount;
	UILabel lb_loading;
	SignOnData signOnDB;
	GameData gameDB;
	WorldSSO worldSSO;
	
	AsyncOperation async = null; // level 비동기 처리
	bool isLoading = false;
	
	// Use this for initialization
	void Start () {
		AdMobAndroid.hideBanner(true);
		welcomePanel = GameObject.Find("UIRoot/Anchor/Panel/WelcomePanel");
		lb_regenCount = GameObject.Find("UIRoot/Anchor/Panel/WelcomePanel/lb_regenCount").GetComponent<UILabel>();	
		loadingPanel = GameObject.Find("UIRoot/Anchor/Panel/LoadingPanel");
		lb_loading = GameObject.Find("UIRoot/Anchor/Panel/LoadingPanel/lb_loading").GetComponent<UILabel>();	
		signOnDB = new SignOnData();
		gameDB = new GameData(signOnDB.mb_kind);		
		worldSSO = FindObjectOfType(typeof(WorldSSO)) as WorldSSO;
		regenCounting();
	}
	
	void regenCounting () {
		int aa = 0;
		int bb = 0;
		// A returning player earns one coin per whole 30 seconds since myLastTime, capped so the
		// balance goes no higher than 50; a first visit gets the full 50.
		if (gameDB.isHowto == true ) {
			System.TimeSpan time = System.DateTime.Now - gameDB.myLastTime;
			// Example: 200 seconds since myLastTime gives 6; with 47 coins the room left is 3, so
			// 3 are added and the balance reaches 50.
			aa = (int)(time.TotalSeconds/REGEN_SECONDS);
			// isWelcome is set from the uncapped count, so it is true even when the balance is
			// already full and nothing is added.
			if(aa >= 1) {gameDB.isWelcome = true;}
			if(gameDB.myCoin < 50) {
				bb = REGEN_LIMIT-gameDB.myCoin;
				if(bb < aa) {aa = bb;}
			} else {
				aa = 0;
			}
		} else {
			aa = REGEN_LIMIT;
			gameDB.isWelcome = true;
		}
		lb_regenCount.text = aa.ToString();//숫자만큼 증가
		// On a first visit the label shows 50 but myCoin is not changed here.
		if (gameDB.isHowto == true ) {
			gameDB.myCoin = gameDB.myCoin + aa;
		}
		//서버에 저장
		if(signOnDB.mb_kind == 1) {
			try {
				worldSSO.UI (10, signOnDB.mb_uid ,string.Empty ,string.Empty ,string.Empty ,string.Empty ,
		     	             gameDB.myTheme.ToString() ,string.Empty ,gameDB.myCoin.ToString() ,string.Empty ,string.Empty,
		     	             gameDB.myGotcha.ToString(), string.Empty ,gameDB.myLevel.ToString() ,"0" ,string.Empty ,"1",
		     	             string.Empty ,string.Empty ,string.Empty ,string.Empty ,string.Empty ,string.Empty ,string.Empty);
			} catch (System.Exception e) {
				Debug.Log(e.ToString());
			}
		}
		gameDB.saveGameInfo();
	}

	void FixedUpdate () {
		if(Input.GetKey("escape"))  
        {  
            Application.LoadLevel ("ThemeSelect");
        }
	}
	
	void OnDestroy () {
		if( welcomePanel != null ) {
			Destroy( welcomePanel );	
		}
		if( loadingPanel != null ) {
			Destroy( loadingPanel );	
		}
		if( lb_regenCount != null ) {
			Destroy( lb_regenCount );	
		}
		if( lb_loading != null ) {
			Destroy( lb_loading );	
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
		if( async != null ) {
			async = null;	
		}
		Resources.UnloadUnusedAssets();
	}
	
	public void gotoGame () {
		welcomePanel.GetComponent<TweenPosition>().Play(false);
		StartCoroutine(loadScene ());
	}
	
	//AysncOperation 사용, DozerGame 씬 로딩 진행률을 보여줌
	IEnumerator loadScene () {
		// WaitForSeconds runs on scaled time, so the scale is reset to 1 first, or a scale of 0
		// would stall the wait.
		Time.timeScale = 1.0f;
		yield return new WaitForSeconds (1.0f);
		loadingPanel.GetComponent<TweenPosition>().Play(true);
		async = Application.LoadLevelAsync ("DozerGame");
		while (!isLoading) {
			if (async.isDone && !isLoading) {
				isLoading = true;
			}
			// Progress is rounded to hundredths of a percent: 0.4567 becomes 4567, shown as
			// 45.67%. The loop makes one more pass after isDone to write the last value.
			lb_loading.text = "Game Loading... " + Mathf.RoundToInt(async.progress*10000)*0.01f+"%";
			yield return null;			
		}
	}

	void OnApplicationQuit(){
		FlurryAndroid.endTimedEvent("Dozer Time");
		FlurryAndroid.onEndSession();
	}

	void OnApplicationPause (bool pause) {
		if(pause){
			FlurryAndroid.endTimedEvent("Dozer Time");
		}else{
			FlurryAndroid.logEvent("5. Welcome Scene");
			FlurryAndroid.onPageView();
		}
	}		
}

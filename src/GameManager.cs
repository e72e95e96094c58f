/*
 * Runs a coin-pusher round in a Unity scene: it loads the saved sign-on, game, item and collection
 * data, finds the scene's managers and factories, and drives play each frame. While the static
 * isGamePlay flag is set, Update ends combos after a quiet spell, refills the drop allowance,
 * ticks coin regeneration and turns taps inside a small window into coin drops. Goal zones call
 * triggerReward, which clears the saved record of the collected piece, saves item data and starts
 * zoneReward to pay score, coins and effects. addScore levels up through addLevel and levelReward.
 * Saving, the server push and pause handling go through saveGameInfo and the static restartGame.
 */
using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// Holds the scene's game state and rules; the two static flags are read by restartGame, so their
/// values outlive this instance.
/// </summary>
public class GameManager : MonoBehaviour {

	// Value to hold gamepause
	public static bool isGamePlay = false;

	// 위치 검사 상수
	private const float maxY = 2.15f;
	/// <summary>
	/// Together with maxY, maxX and minX this bounds the tap window used in Update: a tap counts
	/// only when the camera ray starts strictly between minY and maxY in y and strictly between
	/// minX and maxX in x.
	/// </summary>
	private const float minY = 1.94f;
	private const float maxX = 0.06f;
	private const float minX = -0.06f;
	
	// gameFun 변동
	private const int REGEN_LIMIT = 50;
	/// <summary>
	/// While the player holds fewer than REGEN_LIMIT (50) coins, one coin is regenerated per
	/// REGEN_TIME (30) second cycle; comboCheck also reuses this value as a 30-point score bonus.
	/// </summary>
	private const int REGEN_TIME = 30;
	/// <summary>
	/// Upper bound of dropPossibleCnt; Update stops refill steps once the count reaches it.
	/// </summary>
	private const int DROP_LIMIT = 5;
	/// <summary>
	/// Seconds between refill steps, measured from the last drop or the last refill step, whichever
	/// came later.
	/// </summary>
	private const int DROP_LIMIT_TIME = 1;
	/// <summary>
	/// Used twice: a combo ends after more than 3 seconds without a zone hit, and comboCheck pays
	/// only for counts above 3.
	/// </summary>
	private const int COMBOTIME = 3;
	
	
	// manager declare
	public EffectManager effectmanager;
	/// <summary>
	/// Found by type in Start; OnDestroy removes these components, not their GameObjects.
	/// </summary>
	private ThemeManager thememanager;
	private CoinFactory coinFactory;
	private BallFactory ballFactory;
	public ItemFactory itemFactory;
	public EffectSound effectSound;
	public BackgroundMusic musicSound;
	public MainManager mainManager;
	
	// thisinstance
	private Camera mainCamera;
	/// <summary>
	/// Rebuilt from the mouse position on each tap; only its origin is used, never a raycast hit.
	/// </summary>
	private Ray ray;
	private DozerSlider slider;
	private DozerRing ring;
	private DozerWall wall;
	
	// DB
	public SignOnData signOnDB;
	/// <summary>
	/// Replaced with a fresh instance loaded from the save on every resume in OnApplicationPause.
	/// </summary>
	public GameData gameDB;
	public CollectionData collectionDB;
	public ItemData itemDB;
	
	// WorldSSO
	public WorldSSO worldSSO;
	
	// filesave count
	public int filesaveCnt = 0;
	
	/// <summary>
	/// Set by startGame; restartGame(true) turns isGamePlay on only when this is already true, so
	/// unfreezing before the first start leaves play stopped.
	/// </summary>
	public static bool isTaphere = false;
	
	// gamePercent
	public float myGamePercent = 0.0f;
	
	// 재생성 시간 계산 변수
	private int iOldRegenRestTime;
	/// <summary>
	/// iRegenRestTime is the seconds left in the current regeneration cycle; iOldRegenRestTime is
	/// the last value drawn, so the UI and the coin award react only when the whole-second value
	/// changes.
	/// </summary>
	private int iRegenRestTime; 
	
	// 동전 드롭 시간 계산 변수
	private float dropLimittime;
	/// <summary>
	/// Drops allowed right now; it starts at DROP_LIMIT once the game settles, and dropMyCoin
	/// refuses a drop when it is zero or below.
	/// </summary>
	public int dropPossibleCnt;
	
	// 콤보
	private bool isCombo;
	/// <summary>
	/// comboCount counts zone 1 and 2 hits in the current combo; comboStartTime is the time of the
	/// latest hit, so a combo lasts as long as hits keep arriving within COMBOTIME seconds of each
	/// other.
	/// </summary>
	private int comboCount;
	private float comboStartTime;
	
	// Use this for initialization
	void Start () {
		// Starts the curtain first; its coroutine runs on scaled time, so the 2-second wait only
		// passes after restartGame(true) below has set timeScale to 1.
		StartCoroutine(waitforCurtainAnim());

		// Hide the banner.
		AdMobAndroid.hideBanner(true);
		
		// 화면이 켜져있을 수 있도록 세팅
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		
		// 세이브 데이터 로드
		signOnDB = new SignOnData();
		// Each data object takes mb_kind from signOnDB, so the sign-on data has to be loaded
		// before them.
		gameDB = new GameData(signOnDB.mb_kind);
		itemDB = new ItemData(signOnDB.mb_kind);
		collectionDB = new CollectionData(signOnDB.mb_kind);
		
		// WorldSSO 초기화
		worldSSO = FindObjectOfType(typeof(WorldSSO)) as WorldSSO;
		
		// manager init
		effectmanager = FindObjectOfType(typeof(EffectManager)) as EffectManager;
		thememanager = FindObjectOfType(typeof(ThemeManager)) as ThemeManager;
		coinFactory = FindObjectOfType(typeof(CoinFactory)) as CoinFactory;
		ballFactory = FindObjectOfType(typeof(BallFactory)) as BallFactory;
		itemFactory = FindObjectOfType(typeof(ItemFactory)) as ItemFactory;
		ring = FindObjectOfType(typeof(DozerRing)) as DozerRing;
		slider = FindObjectOfType(typeof(DozerSlider)) as DozerSlider;
		wall = FindObjectOfType(typeof(DozerWall)) as DozerWall;
		mainManager = FindObjectOfType(typeof(MainManager)) as MainManager;
		// Looked up by object name rather than type; Update builds its tap rays from this camera.
		mainCamera = GameObject.Find("Main Camera").GetComponent<Camera>();
		effectSound = FindObjectOfType(typeof(EffectSound)) as EffectSound;
		musicSound = FindObjectOfType(typeof(BackgroundMusic)) as BackgroundMusic;

		// Settings saved as off mute the matching audio source at once.
		if(!signOnDB.issound){
			effectSound.audio.mute = true;
		}
		if(!signOnDB.ismusic){
			musicSound.audio.mute = true;
		}
		
		// Sets timeScale to 1 and enables the effect camera; isGamePlay stays false here unless
		// isTaphere is already set.
		restartGame(true);
		
		// The rest of setup waits a frame in waitforGameSetting.
		StartCoroutine(waitforGameSetting());
	}
	
	// 커튼 올라가는 연출, 2초뒤 정지.
	IEnumerator waitforCurtainAnim(){
		GameObject.Find("Curtain").GetComponent<Animation>().Play();
		yield return new WaitForSeconds(2.0f);
		// Freezes scaled time after the curtain; WaitForSeconds calls and physics stay stalled
		// until something calls restartGame(true) again.
		Time.timeScale = 0;
	}
	
	/// <summary>
	/// Yields one frame before drawing the HUD or using the factories, so the components found in
	/// Start have run their own Start by then.
	/// </summary>
	IEnumerator waitforGameSetting () {
		
		yield return null;
		
		// 게임시작시 동전 드롭 제한 초기화 
		dropPossibleCnt = DROP_LIMIT;
		
		// 콜렉션 아이템 스폰
		itemFactory.getServerCollectionData();
		
		// 게임 진행도 체크 
		myGamePercent = gameDB.myGameScore * 100 / gameDB.levelUpScore();
		
		// 캐니수 
		mainManager.drawCanny(gameDB.myCoin);
		// Pushes the loaded coin, gotcha, level and progress values to the HUD; the progress
		// figure is myGameScore as a percent of levelUpScore, e.g. 150 of 600 gives 25.
		mainManager.drawGotchaCoin(gameDB.myGotcha);
		mainManager.drawLevel(gameDB.myLevel);
		mainManager.drawLvPercent(myGamePercent);
		
		// 게스트의 경우 혹은 오프라인 모드일경우 리더보드 등 온라인 기능 제한. 
		if(signOnDB.mb_kind == 0){
			// Guest accounts (mb_kind 0) get the free-coin, leaderboard and network buttons
			// darkened and rerouted to goLoginPopupOn.
			GameObject.Find("GUIWorld/Center_Anchor/world/Button_freecanny/Background").GetComponent<UISlicedSprite>().color = Color.black;
			GameObject.Find("GUIWorld/Center_Anchor/world/Button_freecanny").GetComponent<UIButtonMessage>().functionName = "goLoginPopupOn"; 
			GameObject.Find("GUIWorld/Center_Anchor/world/Button_leaderboard/Background").GetComponent<UISlicedSprite>().color = Color.black;
			GameObject.Find("GUIWorld/Center_Anchor/world/Button_leaderboard").GetComponent<UIButtonMessage>().functionName = "goLoginPopupOn";
			GameObject.Find("GUIWorld/Center_Anchor/world/Button_network/Background").GetComponent<UISlicedSprite>().color = Color.black;
			GameObject.Find("GUIWorld/Center_Anchor/world/Button_network").GetComponent<UIButtonMessage>().functionName = "goLoginPopupOn";
		}
		
		// 테마 체크 
		if(gameDB.myTheme == 10){
			// Theme 10 maps to ato; any other value, including 14 from zoneReward, maps to nia.
			thememanager.setTheme(ThemeManager.THEME.ato);
		}else{
			thememanager.setTheme(ThemeManager.THEME.nia);
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Nothing below runs while play is stopped, including regeneration and tap handling.
		if(isGamePlay){
			
			// 콤보체크 
			if(isCombo){
				// Once more than 3 seconds pass after the last zone hit, the combo is scored and
				// then cleared.
				if(Time.time - comboStartTime > COMBOTIME){
					comboCheck(comboCount);
					isCombo = false;
					comboCount = 0;
				}
			}
			
			// 동전 드롭 제한 카운트 체크 
			if(dropPossibleCnt < DROP_LIMIT){
				// Each second while below the limit, the refill time is restamped and MainManager
				// is told to refill one step; dropMyCoin also restamps this time, so a refill
				// waits a full second after the latest drop.
				if(Time.time > dropLimittime + DROP_LIMIT_TIME){
					dropLimittime = Time.time;
					mainManager.drawDropCount(true);
				}
			}
			
			// 캐니수 충전 체크 
			if(REGEN_LIMIT > gameDB.myCoin){
				// Below 50 coins the regeneration timer runs; at or above 50 the shown remaining
				// time is held at 30.
				regenTimer();
			}else{
				iRegenRestTime = REGEN_TIME;
			}
			
			
			// 터치 체크
			if(Input.GetButtonDown("Fire1")){
				// Tap positions are taken from the ray origin near the camera, which is why the
				// window constants are so small.
				ray = mainCamera.ScreenPointToRay(Input.mousePosition);
				// Worked example: an origin x of 0.04 passes the checks and becomes a drop at x =
				// 0.04 * 15 + 0.1 = 0.7, with fixed y 1.2 and z -1.3.
				if(ray.origin.y < maxY){
					// 최고 높이 미만 
					if(ray.origin.y > minY){
						// 최저 높이 초과 
						if(ray.origin.x < maxX){
							// 왼쪽 값보다 큼
							if(ray.origin.x > minX){
								// 오른쪽 값보다 작음. 
								dropMyCoin(new Vector3( ray.origin.x * 15 + 0.1f, 1.2f,-1.3f));
							}
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Destroy on a component removes only that component; the data references are dropped, and
	/// unused assets are unloaded afterwards.
	/// </summary>
	void OnDestroy(){
		if(effectmanager != null){
			Destroy(effectmanager);
		}
		if( thememanager != null){
			Destroy(thememanager);
		}
		if(coinFactory != null){
			Destroy(coinFactory);
		}
		if(ballFactory != null){
			Destroy(ballFactory);
		}
		if(itemFactory != null){
			Destroy(itemFactory);
		}
		if( signOnDB != null){
			signOnDB = null;
		}
		if( gameDB != null){
			gameDB = null;
		}
		if( collectionDB != null){
			collectionDB = null;
		}
		if(worldSSO != null){
			Destroy(worldSSO);
		}
		if( slider != null){
			Destroy(slider);
		}
		if( ring != null){
			Destroy(ring);
		}
		if(wall != null){
			Destroy(wall);
		}
		if(mainManager != null){
			Destroy(mainManager);
		}
		if(mainCamera != null){
			Destroy(mainCamera);
		}
		Resources.UnloadUnusedAssets();
	}
	
	/* game start */
	public void startGame(){
		// Sets isTaphere, so later calls to restartGame(true) also resume play.
		ballFactory.fillGotcha(false);			
		isTaphere = true;
		isGamePlay = true;
		ring.isMove = true;
		slider.isPush = false;
		
		/* welcomeReward */
		if(gameDB.isWelcome){
			// The welcome bonus runs only while gameDB.isWelcome is set, and welcomeReward clears
			// it.
			StartCoroutine(welcomeReward());
		}
		/* rewardpopup */
		if(signOnDB.isreward){
			mainManager.rewardPopupOpen();
		}
		
		/* 기타 리젠 */
		StartCoroutine(regenItem());
	}
	
	/// <summary>
	/// Respawns what the save still lists on the table: one collection item per stored count in the
	/// 6x6 grid, and one coin per coin slot whose count is above zero. It yields a frame after each
	/// spawn so spawning is spread over frames, then runs billingCheck 5 seconds later.
	/// </summary>
	IEnumerator regenItem(){
		for (int i = 0; i < 6; i++) {
			for (int j = 0; j < 6; j++) {
				for (int k = 0; k < itemDB.arr_myCollectionItemCount[i,j]; k++) {
					itemFactory.regenItem(i,j);
					yield return null ;
				}
			}
		}
		
		for (int i = 0; i < itemDB.arr_mySilverCoinCount.Length; i++) {
			if(itemDB.arr_mySilverCoinCount[i] > 0){
				coinFactory.bonusDrop(CoinFactory.SORT.SilverCoin, i, 1, true);	
				yield return null ;
				}
		}
		// Big silver and big gold coins share SORT.BigCoin; silver slots pass i+2 and gold slots
		// pass i, so slots 0 and 1 (the ones triggerReward clears) reach bonusDrop as different
		// values.
		for (int i = 0; i < itemDB.arr_myBigSilverCoinCount.Length; i++) {
			if(itemDB.arr_myBigSilverCoinCount[i] > 0){
				coinFactory.bonusDrop(CoinFactory.SORT.BigCoin, i+2, 1, true);
				yield return null ;
				}
		}
		for (int i = 0; i < itemDB.arr_myBigGoldCoinCount.Length; i++) {
			if(itemDB.arr_myBigGoldCoinCount[i] > 0){
				coinFactory.bonusDrop(CoinFactory.SORT.BigCoin, i, 1, true);
				yield return null ;
			}
		}
		for (int i = 0; i < itemDB.arr_myExpCoinCount.Length; i++) {
			if(itemDB.arr_myExpCoinCount[i] > 0){
				coinFactory.bonusDrop(CoinFactory.SORT.ExpCoin, i, 1, true);
				yield return null ;
			}
		}
		for (int i = 0; i < itemDB.arr_myGotchaCoinCount.Length; i++) {
			if(itemDB.arr_myGotchaCoinCount[i] > 0){
				coinFactory.bonusDrop(CoinFactory.SORT.GotchaCoin, i, 1, true);
				yield return null ;
			}
		}
		for (int i = 0; i < itemDB.arr_myCanimalsCoinCount.Length; i++) {
			if(itemDB.arr_myCanimalsCoinCount[i] > 0){
				coinFactory.bonusDrop(CoinFactory.SORT.CanimalsCoin, i, 1, true);
				yield return null ;
			}
		}
		for (int i = 0; i < itemDB.arr_myItemCoinCount.Length; i++) {
			if(itemDB.arr_myItemCoinCount[i] > 0){
				coinFactory.bonusDrop(CoinFactory.SORT.ItemCoin, i, 1, true);	
				yield return null ;
			}
		}
		
		yield return new WaitForSeconds(5);
		billingCheck();
	}
	
	/// <summary>
	/// Asks the server, command 30, about pending purchases for the account uid, or for the stored
	/// OfflineUID when the account is not mb_kind 1. On result_code "0" with a positive totalcount,
	/// the first list entry is shown in a popup; any exception is only logged.
	/// </summary>
	public void billingCheck(){
		string uid = string.Empty;
		try {
			if(signOnDB.mb_kind == 1){
				uid = signOnDB.mb_uid;
			}else{
				uid = PlayerPrefs.GetString("OfflineUID");
			}
			int totalCount = 0;
			worldSSO.UI(30, uid);
			if(worldSSO.ViewXml("result_code") == "0"){
				totalCount = worldSSO.tryToParse(worldSSO.ViewXml("totalcount"));
				if(totalCount > 0){
					// list0 has to hold at least three comma-separated fields; a shorter value
					// throws, lands in the catch and shows no popup.
					string[] xmlValue = worldSSO.ViewXml("list0").Split(',');
					mainManager.billling_resultPopupOpen(xmlValue[0], xmlValue[1], xmlValue[2], totalCount);
				}
			}	
		}catch (Exception e) {
			Debug.Log(e.ToString());
		}
	}
	
	/// <summary>
	/// Runs 2 seconds after start; the cleared isWelcome flag is kept only once gameDB is saved
	/// again.
	/// </summary>
	IEnumerator welcomeReward(){
		yield return new WaitForSeconds(2);
		effectmanager.rewardEffect(4);
		coinFactory.bonusDrop(CoinFactory.SORT.SilverCoin, 10, 1, false);
		coinFactory.bonusDrop(CoinFactory.SORT.ExpCoin, 10, 1, false);
		gameDB.isWelcome = false;
	}
	
	// 연결 끊김.
	public void goDisconnection(){
		mainManager.goDisconnection();
	}
	
	/*  게임 저장 */
	public void saveGameInfo(){
		saveGameInfo(true);
	}
	
	/// <summary>
	/// Saves locally every time. With flag true and an mb_kind 1 account, it also sends theme,
	/// coins, gotcha, level and score with command 10, and a non-"0" result_code or an exception
	/// leads to goDisconnection. Every call, local or not, counts toward the save-count rewards.
	/// </summary>
	public void saveGameInfo(bool flag){
		// OnApplicationPause compares this timestamp with the resume time to decide whether to
		// return to the Title scene.
		gameDB.myLastTime = DateTime.Now;
		
		signOnDB.saveInfo();
		gameDB.saveGameInfo();
		
		if(flag){
			if(signOnDB.mb_kind == 1){
				try {
					worldSSO.UI(10, signOnDB.mb_uid, string.Empty, string.Empty, string.Empty, string.Empty, gameDB.myTheme.ToString(), string.Empty, gameDB.myCoin.ToString(), string.Empty, string.Empty, gameDB.myGotcha.ToString(), string.Empty, gameDB.myLevel.ToString(), gameDB.myScore.ToString());
					if(worldSSO.ViewXml("result_code") != "0"){
						FlurryAndroid.onError("worldSSO 10  protocol ", "result_code error ", worldSSO.ViewXml("result_code"));
						goDisconnection();
					}
				}catch (Exception e) {
					FlurryAndroid.onError("worldSSO 10  protocol ", "Exception  ", e.ToString());
					Debug.Log(e.ToString());
					goDisconnection();
				}
			}
		}
		
		// Each save is counted, and the listed counts give a reward.
		filesaveCnt++;
		// Since the count only grows here, each listed reward fires at most once per instance.
		rewardTimeBonus();
	}

	// 저장 횟수에 따라 리워드 주기.
	void rewardTimeBonus(){
		// Rewards fire only on exact counts 10, 30, 50, 75 and 150; any count between them pays
		// nothing.
		switch(filesaveCnt){
		case 10 :
			effectmanager.rewardEffect(3);
			coinFactory.bonusDrop(CoinFactory.SORT.SilverCoin, 10, 2, false);
			break;
		case 30 :
			effectmanager.rewardEffect(3);
			coinFactory.bonusDrop(CoinFactory.SORT.SilverCoin, 10, 1, false);
			coinFactory.bonusDrop(CoinFactory.SORT.ExpCoin, 10, 1, false);
			break;
		case 50 :
			effectmanager.rewardEffect(3);
			for(int i = 0; i < 2; i ++){
				// The integer Range excludes its upper bound, so randomCoin is 0, 1 or 2, and each
				// of the two draws picks one of the three coins.
				int randomCoin = UnityEngine.Random.Range(0, 3);
				switch(randomCoin){
				case 0 :
					coinFactory.bonusDrop(CoinFactory.SORT.ExpCoin, 10, 1, false);	
					break;
				case 1 :
					coinFactory.bonusDrop(CoinFactory.SORT.BigCoin, 10, 1, false);
					break;
				case 2 :
					coinFactory.bonusDrop(CoinFactory.SORT.ItemCoin, 10, 1, false);
					break;
				}
			}
			break;
		case 75 :
			effectmanager.rewardEffect(3);
			coinFactory.bonusDrop(CoinFactory.SORT.ItemCoin, 10, 1, false);
			coinFactory.bonusDrop(CoinFactory.SORT.ExpCoin, 10, 1, false);
			break;
		case 150 :
			effectmanager.rewardEffect(3);
			coinFactory.bonusDrop(CoinFactory.SORT.GotchaCoin, 10, 1, false);
			coinFactory.bonusDrop(CoinFactory.SORT.ItemCoin, 10, 1, false);
			coinFactory.bonusDrop(CoinFactory.SORT.BigCoin, 10, 1, false);
			break;
		}
		
	}
	
	/* Score */
	public void addScore(int iScore){
		// Abs keeps both scores non-negative for negative input: a score of 10 with iScore -30
		// becomes |−20| = 20, not 0.
		gameDB.myScore = Mathf.Abs(gameDB.myScore + iScore);
		gameDB.myGameScore = Mathf.Abs(gameDB.myGameScore + iScore);
		myGamePercent = gameDB.myGameScore * 100 / gameDB.levelUpScore();
		mainManager.drawLvPercent(myGamePercent);
		// One call levels up at most once; if the remainder still meets the new threshold, the
		// next addScore call levels up again.
		if(myGamePercent >= 100){
			addLevel();
		}
	}
	
	/* Drop Coin */
	public void dropMyCoin(Vector3 dropTarget){
		// With no coins the shop button is highlighted, with no drop allowance the limit effect
		// plays, and only otherwise is a coin spent and dropped.
		if(gameDB.myCoin > 0){
			if(dropPossibleCnt > 0){
				gameDB.myCoin--;
				dropLimittime = Time.time;
				mainManager.drawDropCount( false );
				coinFactory.tapCoinDrop(dropTarget);
				mainManager.drawCanny(gameDB.myCoin);
			}else{
				effectmanager.dropLimit();
			}
		}else{
			effectmanager.shopTweenScale();
		}
	}
	
	/* GotchaCoin 사용시 */
	public void spendGotchaCoin(){
		// Ignored while play is stopped or a gotcha animation is running; the removed ball follows
		// the current theme, and the save that follows also pushes the new count to the server.
		if( isGamePlay && !effectmanager.isGotchaAni ){
			if(gameDB.myGotcha > 0){
				gameDB.myGotcha--;
				mainManager.drawGotchaCoin(gameDB.myGotcha);
				if(gameDB.myTheme == 10){
					ballFactory.deleteBall(ThemeManager.THEME.ato);
				}else{
					ballFactory.deleteBall(ThemeManager.THEME.nia);
				}
				
				// 바로 세이브한다.
				saveGameInfo();
				
				FlurryAndroid.logEvent("use gotchacoin");
			}else{
				effectmanager.shopTweenScale();
			}
		}
	}
	
	/* levelup */
	public void addLevel(){

		// The old level's threshold is subtracted before the level goes up, and the progress is
		// then computed against the new level's levelUpScore.
		effectmanager.levelupEffect();
		ballFactory.gochaShakeEffect();
		gameDB.myGameScore = Mathf.Abs(gameDB.myGameScore - gameDB.levelUpScore());
		gameDB.myLevel++;
		myGamePercent = gameDB.myGameScore * 100 / gameDB.levelUpScore();
		mainManager.drawLevel(gameDB.myLevel);
		mainManager.drawLvPercent(myGamePercent);
		StartCoroutine(levelReward());
	}
	
	IEnumerator levelReward(){
		// After 5 seconds it adds 10 coins, then drops bonuses by level tier: below 6, 6–11,
		// 12–17, 18–25, 26–30, 31–40, 41–50, 51–70, 71–99, and 100 or more. The random tiers draw
		// once per loop pass from Range(0, 5) or Range(0, 4), which excludes the upper bound.
		yield return new WaitForSeconds(5);
		addCoin(10);
		effectmanager.rewardEffect(2);
		if(gameDB.myLevel < 6){
			coinFactory.bonusDrop(CoinFactory.SORT.SilverCoin, 10, 2, false);
		}else if(gameDB.myLevel >= 6 && gameDB.myLevel < 12){
			coinFactory.bonusDrop(CoinFactory.SORT.SilverCoin, 10, 1, false);
			coinFactory.bonusDrop(CoinFactory.SORT.ExpCoin, 10, 1, false);			
		}else if(gameDB.myLevel >= 12 && gameDB.myLevel < 18){
			coinFactory.bonusDrop(CoinFactory.SORT.ExpCoin, 10, 1, false);
			coinFactory.bonusDrop(CoinFactory.SORT.BigCoin, 10, 1, false);
		}else if(gameDB.myLevel >= 18 && gameDB.myLevel < 26){
			for (int i = 0; i < 2; i++) {
				switch(UnityEngine.Random.Range(0, 5)){
				case 0 :
					coinFactory.bonusDrop(CoinFactory.SORT.BigCoin, 10, 1, false);
					break;
				case 1 :
					coinFactory.bonusDrop(CoinFactory.SORT.ExpCoin, 10, 1, false);	
					break;
				case 2 :
					coinFactory.bonusDrop(CoinFactory.SORT.GotchaCoin, 10, 1, false);
					break;
				case 3 :
					coinFactory.bonusDrop(CoinFactory.SORT.ItemCoin, 10, 1, false);
					break;
				case 4 :
					coinFactory.canimalCoinDrop(gameDB.myTheme, 1, false);
					break;
				}
			}
		}else if(gameDB.myLevel >= 26 && gameDB.myLevel < 31){
			for (int i = 0; i < 3; i++) {
				switch(UnityEngine.Random.Range(0, 5)){
				case 0 :
					coinFactory.bonusDrop(CoinFactory.SORT.BigCoin, 10, 1, false);
					break;
				case 1 :
					coinFactory.bonusDrop(CoinFactory.SORT.ExpCoin, 10, 1, false);	
					break;
				case 2 :
					coinFactory.bonusDrop(CoinFactory.SORT.GotchaCoin, 10, 1, false);
					break;
				case 3 :
					coinFactory.bonusDrop(CoinFactory.SORT.ItemCoin, 10, 1, false);
					break;
				case 4 :
					coinFactory.canimalCoinDrop(gameDB.myTheme, 1, false);
					break;
				}
			}
		}else if(gameDB.myLevel >= 31 && gameDB.myLevel < 41){
			for (int i = 0; i < 4; i++) {
				switch(UnityEngine.Random.Range(0, 5)){
				case 0 :
					coinFactory.bonusDrop(CoinFactory.SORT.BigCoin, 10, 1, false);
					break;
				case 1 :
					coinFactory.bonusDrop(CoinFactory.SORT.ExpCoin, 10, 1, false);	
					break;
				case 2 :
					coinFactory.bonusDrop(CoinFactory.SORT.GotchaCoin, 10, 1, false);
					break;
				case 3 :
					coinFactory.bonusDrop(CoinFactory.SORT.ItemCoin, 10, 1, false);
					break;
				case 4 :
					coinFactory.canimalCoinDrop(gameDB.myTheme, 1, false);
					break;
				}
			}
		}else if(gameDB.myLevel >= 41 && gameDB.myLevel < 51){
			for (int i = 0; i < 3; i++) {
				switch(UnityEngine.Random.Range(0, 5)){
				case 0 :
					// From level 41 up, some second arguments are random: Range(2, 4) yields 2 or
					// 3, Range(1, 3) yields 1 or 2, and Range(0, 5) yields 0 to 4.
					coinFactory.bonusDrop(CoinFactory.SORT.BigCoin, UnityEngine.Random.Range(2, 4), 1, false);
					break;
				case 1 :
					coinFactory.bonusDrop(CoinFactory.SORT.ExpCoin, 10, 1, false);	
					break;
				case 2 :
					coinFactory.bonusDrop(CoinFactory.SORT.GotchaCoin, UnityEngine.Random.Range(1, 3), 1, false);
					break;
				case 3 :
					coinFactory.bonusDrop(CoinFactory.SORT.ItemCoin, UnityEngine.Random.Range(0, 5), 1, false);
					break;
				case 4 :
					coinFactory.canimalCoinDrop(gameDB.myTheme, 1, false);
					break;
				}
			}
		}else if(gameDB.myLevel >= 51 && gameDB.myLevel < 71){
			for (int i = 0; i < 3; i++) {
				switch(UnityEngine.Random.Range(0, 5)){
				case 0 :
					coinFactory.bonusDrop(CoinFactory.SORT.BigCoin, UnityEngine.Random.Range(2, 4), 1, false);
					break;
				case 1 :
					coinFactory.bonusDrop(CoinFactory.SORT.ExpCoin, UnityEngine.Random.Range(1, 3), 1, false);	
					break;
				case 2 :
					coinFactory.bonusDrop(CoinFactory.SORT.GotchaCoin, UnityEngine.Random.Range(1, 3), 1, false);
					break;
				case 3 :
					coinFactory.bonusDrop(CoinFactory.SORT.ItemCoin, UnityEngine.Random.Range(0, 5), 1, false);
					break;
				case 4 :
					coinFactory.canimalCoinDrop(gameDB.myTheme, 1, false);
					break;
				}
			}
		}else if(gameDB.myLevel >= 71 && gameDB.myLevel < 100){
			for (int i = 0; i < 3; i++) {
				switch(UnityEngine.Random.Range(0, 4)){
				case 0 :
					coinFactory.bonusDrop(CoinFactory.SORT.ExpCoin, UnityEngine.Random.Range(1, 3), 1, false);	
					break;
				case 1 :
					coinFactory.bonusDrop(CoinFactory.SORT.GotchaCoin, UnityEngine.Random.Range(1, 3), 1, false);
					break;
				case 2 :
					coinFactory.bonusDrop(CoinFactory.SORT.ItemCoin, UnityEngine.Random.Range(0, 5), 1, false);
					break;
				case 3 :
					coinFactory.canimalCoinDrop(gameDB.myTheme, 1, false);
					break;
				}
			}
		}else{
			for (int i = 0; i < 3; i++) {
				switch(UnityEngine.Random.Range(0, 4)){
				case 0 :
					coinFactory.bonusDrop(CoinFactory.SORT.ExpCoin, 2, 1, false);	
					break;
				case 1 :
					coinFactory.bonusDrop(CoinFactory.SORT.GotchaCoin, 2, 1, false);
					break;
				case 2 :
					coinFactory.bonusDrop(CoinFactory.SORT.ItemCoin, UnityEngine.Random.Range(0, 5), 1, false);
					break;
				case 3 :
					coinFactory.canimalCoinDrop(gameDB.myTheme, 1, false);
					break;
				}
			}
		}
		// Two seconds later one table event is picked: case 0 raises the wall, case 1 gives a fast
		// push, and cases 2 and 3 both give a longer push, so the longer push comes up half the
		// time.
		yield return new WaitForSeconds(2);
		switch(UnityEngine.Random.Range(0, 4)){
		case 0 : 
			effectmanager.wallUp();
			wall.setWall(20);
			break;
		case 1 : 
			slider.setPush(DozerSlider.PushType.fast);
			break;
		case 2 : 
			slider.setPush(DozerSlider.PushType.longer);
			break;
		case 3 : 
			slider.setPush(DozerSlider.PushType.longer);
			break;
		}
	}
	
	/* canny 추가 */
	public void addCoinShop(int iCoin){
		// Shop purchases add the full amount at once without the counting animation and save right
		// away, including the server push.
		gameDB.myCoin = gameDB.myCoin + iCoin;
		mainManager.drawCanny(gameDB.myCoin);
		
		effectmanager.refillReward();
		
		// 사용자가 상점에서 충전시 저장. 수동 조작이기 때문에 바로 저장이 가능하다.
		saveGameInfo(true);
	}

	/* gotchacoin 추가 */
	public void addgotchaCoinShop(int iCoin){
		gameDB.myGotcha = gameDB.myGotcha + iCoin;
		mainManager.drawGotchaCoin(gameDB.myGotcha);
		
		effectmanager.refillReward();
		
		// 사용자가 상점에서 충전시 저장. 수동 조작이기 때문에 바로 저장이 가능하다.
		saveGameInfo(true);
	}
	
	/* canny 추가 각종 카우팅 끝나고 */	
	public void addCoin(int iCoin){
		
		// A single coin, as from regeneration, uses the regen effect; any other amount uses the
		// reward effect.
		if(iCoin == 1){
			effectmanager.refillRegen();
		}else{
			effectmanager.refillReward();
		}
		
		StartCoroutine(drawCoin(iCoin));
	}
	
	/// <summary>
	/// Adds one coin per step and redraws after a 0.1-second wait, so the stored total runs ahead
	/// of the display; 10 coins take about 1 second, and with timeScale 0 the remaining steps wait
	/// for play to resume.
	/// </summary>
	IEnumerator drawCoin(int addCoin){
		for(int i = 0; i < addCoin; i ++){
			gameDB.myCoin ++;
			yield return new WaitForSeconds(.1f);
			mainManager.drawCanny(gameDB.myCoin);
			effectmanager.coinTweenScale();
		}		
	}
	
	/* gotcha coin 추가 각종 카우팅 끝나고 */	
	public void addgotchaCoin(int iCoin){
		StartCoroutine(drawgotchaCoin(iCoin));
		effectmanager.refillReward();
	}
	
	/// <summary>
	/// Same as drawCoin but with 0.2 seconds per gotcha coin.
	/// </summary>
	IEnumerator drawgotchaCoin(int addCoin){
		for(int i = 0; i < addCoin; i ++){
			gameDB.myGotcha ++;
			yield return new WaitForSeconds(.2f);
			mainManager.drawGotchaCoin(gameDB.myGotcha);
			effectmanager.gotchaTweenScale();
		}
	}
	
	/* 재생성 타이머 */
	private void regenTimer(){
		// Remaining seconds come from Time.time, not from when coins fell below 50: at 47.3 s,
		// 47.3 % 30 = 17.3, giving 30 − 17.3 = 12.7, truncated to 12. The value is 0 only in the
		// last second of each cycle (e.g. 59.4 s), and it stays 0 until the wrap, so one coin is
		// added per cycle.
		iRegenRestTime = (int)(REGEN_TIME - (Time.time % (float)REGEN_TIME));
		if(iOldRegenRestTime != iRegenRestTime){
			if(iRegenRestTime == 0){
				addCoin(1);
				iOldRegenRestTime = iOldRegenRestTime+1;
			}
			iOldRegenRestTime = iRegenRestTime;
			mainManager.drawRegenTime(iOldRegenRestTime);
		}
	}
	
	/* 콤보 체크 */
	private void comboCheck(int cCount){
		// Called from Update with comboCount itself, so cCount and comboCount match here. Counts
		// of 3 or fewer pay nothing.
		if(cCount > COMBOTIME){
			
			// 이팩트
			if(comboCount >= 4 && comboCount < 6){
				effectmanager.rewardComboEffect(0);
			}else if(comboCount >= 6 && comboCount < 8){
				effectmanager.rewardComboEffect(1);
			}else if(comboCount >= 8 && comboCount < 12){
				effectmanager.rewardComboEffect(2);
			}else if(comboCount >= 12 && comboCount < 16){
				effectmanager.rewardComboEffect(3);
			}else if(comboCount >= 16 ){
				effectmanager.rewardComboEffect(4);
			}
			
			// 보상.
			if(cCount == 4 || cCount == 5){
				coinFactory.bonusDrop(CoinFactory.SORT.ExpCoin, 10, 1, false);
				coinFactory.bonusDrop(CoinFactory.SORT.SilverCoin, 10, 1, false);
				addScore(15);
			}else if(cCount == 6 || cCount == 7){
				coinFactory.bonusDrop(CoinFactory.SORT.ExpCoin, 10, 1, false);
				coinFactory.bonusDrop(CoinFactory.SORT.ItemCoin, 10, 1, false);
				addScore(20);
			}else if(cCount >= 8){
				for (int i = 0; i < 2; i ++){
					int randomCoin = UnityEngine.Random.Range(0, 4);
					switch(randomCoin){
					case 0:
						coinFactory.bonusDrop(CoinFactory.SORT.CanimalsCoin, 10, 1, false);	
						break;
					case 1 :
						coinFactory.bonusDrop(CoinFactory.SORT.BigCoin, 10, 1, false);
						break;
					case 2 :
						coinFactory.bonusDrop(CoinFactory.SORT.GotchaCoin, 10, 1, false);
						break;
					case 3 :
						coinFactory.bonusDrop(CoinFactory.SORT.ItemCoin, 10, 1, false);
						break;
					}
				}
				addScore(REGEN_TIME);
			}
		}
		// Update also resets the count after this call, so the reset happens either way.
		comboCount = 0;
	}
	
	/* 존 지연 후 이벤트 관리 */
	public void triggerReward(int zoneType, Collider col){
		// Zone 0 only changes the face and clears the saved record; zones 1 and 2 also count
		// combos, play item effects and pay rewards, and zone 2 adds the ring effect.
		switch(zoneType){
		case 0 :
			if(col.gameObject.tag != "CoinBasic"){
				if(col.tag == "CollectionItem"){
					thememanager.setCanimalFace(3);
				}else{
					thememanager.setCanimalFace(2);
				}
			}
			break;
		case 1 :
			if(col.gameObject.tag != "CoinBasic"){
				thememanager.setCanimalFace(0);
			}
			break;
		case 2 :
			thememanager.setCanimalFace(1);
			break;
		}

		// Zone 0 hits never start or extend a combo.
		if(zoneType != 0){
			// 콤보 카운트.
			isCombo = true;
			comboStartTime = Time.time;
			comboCount ++;
		}

		if(col.gameObject.tag != "CoinBasic"){
			// collectionItem
			if(col.tag == "CollectionItem"){
				// The grid indices come from the item's CollectionItem component, so every object
				// tagged CollectionItem is expected to carry one.
				int canimalIndex = col.gameObject.GetComponent<CollectionItem>().canimalidx;
				int itemIndex = col.gameObject.GetComponent<CollectionItem>().itemidx;
				
				// myCollectionItem 획득 후 collection Count 제거.
				itemDB.arr_myCollectionItemCount[canimalIndex, itemIndex] = 0;
				
				// 배리어면 바로 연산하지 않는다.
				if(zoneType != 0){
					// The item is counted as gotten only in zones 1 and 2; in zone 0 its saved
					// count is still cleared, so it will not respawn.
					effectmanager.goalZoneItemEffect(canimalIndex, itemIndex);
					itemFactory.itemGet(canimalIndex, itemIndex);
					ballFactory.gochaShakeEffect();
				}
			} 
			
			// 각종 코인.
			if(col.tag == "CoinSilver3"){
				// Each tag clears one saved slot so regenItem will not respawn it. Slots follow
				// the array layout rather than the order of these tests, e.g. CoinItem_Wall clears
				// slot 3 while CoinItem_Gotcha clears slot 4.
				itemDB.arr_mySilverCoinCount[0] = 0;
			}else if(col.tag == "CoinSilver5"){
				itemDB.arr_mySilverCoinCount[1] = 0;
			}else if(col.tag == "CoinBigSilver10"){
				itemDB.arr_myBigSilverCoinCount[0] = 0;
			}else if(col.tag == "CoinBigSilver20"){
				itemDB.arr_myBigSilverCoinCount[1] = 0;
			}else if(col.tag == "CoinBig10"){
				itemDB.arr_myBigGoldCoinCount[0] = 0;
			}else if(col.tag == "CoinBig20"){
				itemDB.arr_myBigGoldCoinCount[1] = 0;
			}else if(col.tag == "CoinExp25"){
				itemDB.arr_myExpCoinCount[0] = 0;
			}else if(col.tag == "CoinExp50"){
				itemDB.arr_myExpCoinCount[1] = 0;
			}else if(col.tag == "CoinExp100"){
				itemDB.arr_myExpCoinCount[2] = 0;
			}else if(col.tag == "CoinGotcha1"){
				itemDB.arr_myGotchaCoinCount[0] = 0;
			}else if(col.tag == "CoinGotcha2"){
				itemDB.arr_myGotchaCoinCount[1] = 0;
			}else if(col.tag == "CoinGotcha3"){
				itemDB.arr_myGotchaCoinCount[2] = 0;
			}else if(col.tag == "CoinItem_Long"){
				itemDB.arr_myItemCoinCount[0] = 0;
			}else if(col.tag == "CoinItem_Speed"){
				itemDB.arr_myItemCoinCount[1] = 0;
			}else if(col.tag == "CoinItem_Smash"){
				itemDB.arr_myItemCoinCount[2] = 0;
			}else if(col.tag == "CoinItem_Gotcha"){
				itemDB.arr_myItemCoinCount[4] = 0;
			}else if(col.tag == "CoinItem_Silver"){
				itemDB.arr_myItemCoinCount[5] = 0;
			}else if(col.tag == "CoinItem_Big"){
				itemDB.arr_myItemCoinCount[6] = 0;
			}else if(col.tag == "CoinItem_Wall"){
				itemDB.arr_myItemCoinCount[3] = 0;
			}else if(col.tag == "CoinItem_Lucky"){
				itemDB.arr_myItemCoinCount[7] = 0;
			}else if(col.tag == "CoinItem_Exp"){
				itemDB.arr_myItemCoinCount[8] = 0;
			}else if(col.tag == "CoinItem_Canimal"){
				itemDB.arr_myItemCoinCount[9] = 0;
			}else if(col.tag == "CoinCanimal_Ato"){
				itemDB.arr_myCanimalsCoinCount[0] = 0;
			}else if(col.tag == "CoinCanimal_Nia"){
				itemDB.arr_myCanimalsCoinCount[1] = 0;
			}
		
			// 아이템 관련 변동 다 끝났으니 저장.
			itemDB.saveItemInfo();
		}

		// 링 통과 존의 경우 이펙트.
		if(zoneType == 2){
			effectmanager.ringThroughEffect();
		}

		// 보상 지급.
		if(zoneType > 0){
			// The tag is read now and passed as a string, because the object is deactivated right
			// after this.
			StartCoroutine(zoneReward(col.tag, zoneType));
		}

		if(col.tag != "DozerWall" && col.tag != "DozerStage"){
			// Walls and the stage stay active; any other collider's object is deactivated with all
			// its children.
			col.gameObject.SetActiveRecursively(false);
		}
	}
	
	/*  보상 지급. */  
	IEnumerator zoneReward(string tagname, int zoneType){
		// 보상과 이팩트.
		if(tagname == "CoinBasic"){
			// Many payouts scale with the zone: a basic coin in zone 2 gives 5 × 2 = 10 score and
			// 2 coins.
			addScore(5 * zoneType);
			addCoin(1 * zoneType);	
		}else if(tagname == "CoinSilver3"){
			effectmanager.silverbigCoinEffect(0);
			addScore(7 * zoneType);
			addCoin(3);
			// Silver coins bring a coin shower only in zone 2; big coins below always do, with
			// fixed scores whatever the zone.
			if(zoneType == 2){
				yield return new WaitForSeconds(2);
				coinFactory.coinShower(3);
			}
			
		}else if(tagname == "CoinSilver5"){
			effectmanager.silverbigCoinEffect(1);
			addScore(7 * zoneType);
			addCoin(5);
			if(zoneType == 2){
				yield return new WaitForSeconds(2);
				coinFactory.coinShower(5);
			}
			
		}else if(tagname == "CoinBigSilver10"){
			effectmanager.silverbigCoinEffect(2);
			addScore(10);
			addCoin(10);
		}else if(tagname == "CoinBigSilver20"){
			effectmanager.silverbigCoinEffect(3);
			addScore(10);
			addCoin(10);
			yield return new WaitForSeconds(3);
			effectmanager.manyCointoCoin();
			coinFactory.coinShower(10);
		}else if(tagname == "CoinBig10"){
			effectmanager.silverbigCoinEffect(2);
			addScore(15);
			addCoin(10);
			yield return new WaitForSeconds(3);
			effectmanager.manyCointoCoin();
			coinFactory.coinShower(10);
		}else if(tagname == "CoinBig20"){
			effectmanager.silverbigCoinEffect(3);
			addScore(15);
			addCoin(20);
			yield return new WaitForSeconds(3);
			effectmanager.manyCointoCoin();
			coinFactory.coinShower(20);
			
		}else if(tagname == "CoinExp25"){
			effectmanager.dropExp(0);
			addScore(25 * zoneType);
			
		}else if(tagname == "CoinExp50"){
			effectmanager.dropExp(1);
			addScore(50 * zoneType);
			
		}else if(tagname == "CoinExp100"){
			effectmanager.dropExp(2);
			addScore(100 * zoneType);
		}else if(tagname == "CoinGotcha1"){
			effectmanager.gotchCoinEffect(0);
			addScore(10 * zoneType);
			yield return new WaitForSeconds(2);
			addgotchaCoin(1);
			
		}else if(tagname == "CoinGotcha2"){
			effectmanager.gotchCoinEffect(1);
			addScore(10 * zoneType);
			yield return new WaitForSeconds(2);
			addgotchaCoin(2);
		}else if(tagname == "CoinGotcha3"){
			effectmanager.gotchCoinEffect(2);
			addScore(10 * zoneType);
			yield return new WaitForSeconds(2);
			addgotchaCoin(3);
		}else if(tagname == "CoinItem_Long"){
			addScore(15 * zoneType);
			effectmanager.itemCoinEffect(0);
			yield return new WaitForSeconds(2);
			slider.setPush(DozerSlider.PushType.longer);
		}else if(tagname == "CoinItem_Speed"){
			addScore(15 * zoneType);
			effectmanager.itemCoinEffect(1);
			yield return new WaitForSeconds(2);
			slider.setPush(DozerSlider.PushType.fast);
		}else if(tagname == "CoinItem_Smash"){ // 스매쉬
			addScore(15 * zoneType);
			effectmanager.itemCoinEffect(2);
			
			yield return new WaitForSeconds(2);
			// Smash shakes the table three times, one second apart.
			for(int i = 0; i < 3; i ++){
				coinFactory.tableQuake();
				effectmanager.bigCoinToCoin();
				yield return new WaitForSeconds(1);
			}
		}else if(tagname == "CoinItem_Gotcha"){
			addScore(15 * zoneType);
			effectmanager.itemCoinEffect(4);
			yield return new WaitForSeconds(2);
			effectmanager.bonusCoinSound();
			coinFactory.bonusDrop(CoinFactory.SORT.GotchaCoin, 10, 2, false);
		}else if(tagname == "CoinItem_Silver"){
			addScore(15 * zoneType);
			effectmanager.itemCoinEffect(5);
			yield return new WaitForSeconds(2);
			effectmanager.bonusCoinSound();
			coinFactory.bonusDrop(CoinFactory.SORT.SilverCoin, 10, 2, false);
		}else if(tagname == "CoinItem_Big"){
			addScore(15 * zoneType);
			effectmanager.itemCoinEffect(6);
			yield return new WaitForSeconds(2);
			coinFactory.bonusDrop(CoinFactory.SORT.BigCoin, 10, 2, false);
		}else if(tagname == "CoinItem_Wall"){
			addScore(15 * zoneType);
			effectmanager.itemCoinEffect(3);
			yield return new WaitForSeconds(2);
			effectmanager.wallUp();
			wall.setWall(20);
		}else if(tagname == "CoinItem_Lucky"){
			addScore(15 * zoneType);
			effectmanager.itemCoinEffect(8);
			// Lucky drops its item coins at once, with no 2-second delay.
			coinFactory.bonusDrop(CoinFactory.SORT.ItemCoin, 10, 2, false);
		}else if(tagname == "CoinItem_Exp"){
			addScore(15 * zoneType);
			effectmanager.itemCoinEffect(9);
			yield return new WaitForSeconds(2);
			effectmanager.bonusCoinSound();
			coinFactory.bonusDrop(CoinFactory.SORT.ExpCoin, 10, 2, false);
		}else if(tagname == "CoinItem_Canimal"){
			addScore(15 * zoneType);
			effectmanager.itemCoinEffect(7);
			yield return new WaitForSeconds(2);
			effectmanager.bonusCoinSound();
			coinFactory.canimalCoinDrop(gameDB.myTheme, 2, false);
		}else if(tagname == "CoinCanimal_Ato"){ 
			addScore(15 * zoneType);
			coinFactory.canimalsCoinReset();
			// Collecting a canimal coin switches the stored theme (10 for ato, 14 for nia), which
			// waitforGameSetting and spendGotchaCoin read later, and refills the gotcha balls 2
			// seconds afterwards.
			gameDB.myTheme = 10;
			thememanager.changeTheme(ThemeManager.THEME.ato);
			yield return new WaitForSeconds(2);
			ballFactory.fillGotcha(true);
		}else if(tagname == "CoinCanimal_Nia"){
			addScore(15 * zoneType);
			coinFactory.canimalsCoinReset();
			gameDB.myTheme = 14;
			thememanager.changeTheme(ThemeManager.THEME.nia);
			yield return new WaitForSeconds(2);
			ballFactory.fillGotcha(true);
		}
	}
	
	/// <summary>
	/// Stops time before saving, then closes the analytics timed events and session.
	/// </summary>
	public void OnApplicationQuit(){
		restartGame(false);
		saveGameInfo();
		FlurryAndroid.endTimedEvent("Dozer Time");
		FlurryAndroid.endTimedEvent("Game Time");
		FlurryAndroid.onEndSession();
	}
	
	/// <summary>
	/// On pause it closes the timed events, freezes play and saves with the server push. On resume
	/// only the sign-on and game data are reloaded from the save; item and collection data keep
	/// their in-memory state.
	/// </summary>
	private void OnApplicationPause(bool pause){
		if(pause){
			FlurryAndroid.endTimedEvent("Dozer Time");
			FlurryAndroid.endTimedEvent("Game Time");
			restartGame(false);
			saveGameInfo();
		}else{
			// Saved data is reloaded on resume.
			signOnDB = new SignOnData();
			gameDB = new GameData(signOnDB.mb_kind);
			GC.Collect();
			FlurryAndroid.logEvent("Game Time", true);
			FlurryAndroid.logEvent("6. Game Scene");
			FlurryAndroid.onPageView();
			restartGame(true);
			// Play resumes only when the game viewer is showing; otherwise time stays frozen.
			if(GameUIManager.nowViewer == GameUIManager.Viewer.Game){
				restartGame(true);
			}else{
				restartGame(false);
			}
			// If more than 30.1 minutes have passed since the last save, the Title scene is loaded
			// asynchronously.
			if((DateTime.Now - gameDB.myLastTime).TotalMinutes > 30.1){
				Application.LoadLevelAsync("Title");
			}
		}
	}
	
	/// <summary>
	/// Static so any object can freeze or resume the game. true sets timeScale 1, turns isGamePlay
	/// on only if isTaphere is set, and enables the effect camera; false sets timeScale 0, turns
	/// play off and disables that camera. The camera is found by path on each call.
	/// </summary>
	public static void restartGame(bool isStart){
		if(isStart){
			// Start Game
			Time.timeScale = 1;
			if(isTaphere)
				isGamePlay = true;
			GameObject.Find("Common/Effect Camera").GetComponent<Camera>().enabled = true;
		}else{
			// Set game Stop
			Time.timeScale = 0;
			isGamePlay = false;
			GameObject.Find("Common/Effect Camera").GetComponent<Camera>().enabled = false;
		}
	}
}

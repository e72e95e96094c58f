/*
 * Drives the main game screen's HUD and popups. Awake looks up labels, sliders and tweens by scene
 * path, Start finds GameManager, GameUIManager and ShopManager, and after three seconds either the
 * how-to or the tap-here prompt appears. The draw methods write values passed in by other code
 * into the HUD. The popup methods tween a panel in or out and flip the static
 * GameManager.isGamePlay flag. A purchase is stored by billling_resultPopupOpen and settled by
 * billling_resultPopupClose, which reports it to the server and credits coins by matching the
 * product id against ShopManager's tables.
 */
using System;
using System.Collections;
using UnityEngine;

public class MainManager : MonoBehaviour {
	GameManager gameManager;
	GameUIManager gameUimanager;	
	ShopManager shopManager;

	public UIRoot guiGame;

	public UILabel lb_regenTime;
	public UILabel lb_coin;
	public UILabel lb_level;
	public UILabel lb_lvPer;
	public UILabel lb_gotchacoin;

	public UISlider slider_levelPercent;

	public TweenScale coinImage;
	public TweenScale[] droplight;

	public TweenPosition sprire_Taphere;
	public TweenPosition sprire_Howto;
	public TweenPosition sprire_SpecialCoin;
	public TweenPosition popup_invite;
	public TweenPosition popup_billing;
	public TweenPosition popup_failBilling;	
	public TweenPosition popup_disconnect;
	public TweenPosition popup_login;

	public UISprite popup_billing_Sprite;
	public UILabel popup_billing_Price;
	public UILabel popup_billing_date;

	/// <summary>
	/// Indexed in step with shopManager.googleplay_productId: entry k is the popup sprite for
	/// product k.
	/// </summary>
	public string[] shop_Sprites = {"c80","c160","c320","c960","g3"};
	
	/// <summary>
	/// Amount shown in the purchase popup for product k; entries 0–3 are labelled Canny and entry 4
	/// lucky capsules.
	/// </summary>
	public string[] googleplay_costPrice = {"80" ,"160" , "320" , "960" , "12"};
		
	/// <summary>
	/// Purchase data held between billling_resultPopupOpen and billling_resultPopupClose; the close
	/// sends nowNum to the server and uses nowProductId and nowRepeatcount.
	/// </summary>
	public string nowNum = string.Empty;
	public string nowProductId = string.Empty;
	public string nowDatevalue = string.Empty;
	public int nowRepeatcount = 0;

	/// <summary>
	/// Every public reference is reassigned here from its scene path, so anything set on the
	/// component beforehand is replaced.
	/// </summary>
	void Awake(){
		guiGame = GameObject.Find("GUIGame").GetComponent<UIRoot>();

		lb_regenTime = GameObject.Find("GUIGame/Top_Anchor/Panel/RegenTimer").GetComponent<UILabel>();
		lb_coin = GameObject.Find("GUIGame/Top_Anchor/Panel/CoinCount").GetComponent<UILabel>();
		lb_level = GameObject.Find("GUIGame/Left_Anchor/Panel/ProgressBar/Level").GetComponent<UILabel>();
		lb_lvPer = GameObject.Find("GUIGame/Left_Anchor/Panel/ProgressBar/LvPer").GetComponent<UILabel>();
		slider_levelPercent = GameObject.Find("GUIGame/Left_Anchor/Panel/ProgressBar").GetComponent<UISlider>();
		lb_gotchacoin = GameObject.Find("GUIGame/Right_Anchor/Panel/gotchaCount").GetComponent<UILabel>();
		coinImage = GameObject.Find("GUIGame/Top_Anchor/Panel/CoinImage").GetComponent<TweenScale>();
		
		// Five drop lights, indexed by gameManager.dropPossibleCnt in drawDropCount.
		droplight = new TweenScale[5]; 
		droplight[0] = GameObject.Find("GUIGame/Top_Anchor/Panel/dropPoint1").GetComponent<TweenScale>();
		droplight[1] = GameObject.Find("GUIGame/Top_Anchor/Panel/dropPoint2").GetComponent<TweenScale>();
		droplight[2] = GameObject.Find("GUIGame/Top_Anchor/Panel/dropPoint3").GetComponent<TweenScale>();
		droplight[3] = GameObject.Find("GUIGame/Top_Anchor/Panel/dropPoint4").GetComponent<TweenScale>();
		droplight[4] = GameObject.Find("GUIGame/Top_Anchor/Panel/dropPoint5").GetComponent<TweenScale>();

		sprire_Taphere = GameObject.Find("GUIGame/Center_Anchor/Panel/TapHereButton").GetComponent<TweenPosition>();
		sprire_Howto = GameObject.Find("GUIGame/Center_Anchor/Panel/Howto").GetComponent<TweenPosition>();
		sprire_SpecialCoin = GameObject.Find("GUIGame/Center_Anchor/Panel/sclayer").GetComponent<TweenPosition>();
		popup_invite = GameObject.Find("GUIGame/Center_Anchor/Panel/popup").GetComponent<TweenPosition>();
		popup_billing = GameObject.Find("GUIGame/Center_Anchor/Panel/shoppopup").GetComponent<TweenPosition>();

		popup_billing_Sprite = GameObject.Find("GUIGame/Center_Anchor/Panel/shoppopup/CannyImg").GetComponent<UISprite>();
		popup_billing_Price = GameObject.Find("GUIGame/Center_Anchor/Panel/shoppopup/Price").GetComponent<UILabel>();
		popup_billing_date = GameObject.Find("GUIGame/Center_Anchor/Panel/shoppopup/date").GetComponent<UILabel>();
		
		popup_failBilling = GameObject.Find("GUIGame/Center_Anchor/Panel/shoppopup_error").GetComponent<TweenPosition>();	
		popup_disconnect  = GameObject.Find("GUIGame/Center_Anchor/Panel/disconnectPopup").GetComponent<TweenPosition>();
		popup_login = GameObject.Find("GUIGame/Center_Anchor/Panel/LoginPopup").GetComponent<TweenPosition>();

		Resources.UnloadUnusedAssets ();
	}

	void Start(){
		gameManager = FindObjectOfType(typeof(GameManager)) as GameManager;
		gameUimanager = FindObjectOfType(typeof(GameUIManager)) as GameUIManager;
	
		shopManager = FindObjectOfType(typeof(ShopManager)) as ShopManager;
		
		StartCoroutine(showGUI());
	}
	
	/// <summary>
	/// After three seconds, shows the how-to when gameDB.isHowto is false. Otherwise it shows the
	/// tap-here prompt and rewires the Howto button to call closeSpecialCoinHowto instead.
	/// </summary>
	IEnumerator showGUI(){
		yield return new WaitForSeconds(3.0f);
		if(!gameManager.gameDB.isHowto){
			sprire_Howto.Play(true);
		}
		else{
			sprire_Taphere.Play(true);
			GameObject.Find("GUIGame/Center_Anchor/Panel/Howto").GetComponent<UIButtonMessage>().functionName = "closeSpecialCoinHowto";
		}
		yield return null;
	}

	void OnDestroy(){
		if(gameManager!=null){
			Destroy(gameManager);
		}
		
		if(guiGame!=null){
			Destroy(guiGame);
		}
		if(lb_regenTime!=null){
			Destroy(lb_regenTime);
		}
		if(lb_coin!=null){
			Destroy(lb_coin);
		}
		if(lb_level!=null){
			Destroy(lb_level);
		}
		if(lb_lvPer!=null){
			Destroy(lb_lvPer);	
		}
		if(lb_gotchacoin!=null){
			Destroy(lb_gotchacoin);	
		}
		if(slider_levelPercent!=null){
			Destroy(slider_levelPercent);	
		}
		if(coinImage!=null){
			Destroy(coinImage);	
		}
		if(sprire_Taphere!=null){
			Destroy(sprire_Taphere);	
		}
		if(sprire_Howto!=null){
			Destroy(sprire_Howto);	
		}
		if(sprire_SpecialCoin!=null){
			Destroy(sprire_SpecialCoin);	
		}
		if(droplight!=null){
			droplight=null;
		}
		Resources.UnloadUnusedAssets ();
	}

	public void SpecialsCoinView(){
		sprire_Howto.Play(false);
		sprire_SpecialCoin.Play(true);
	}

	/// <summary>
	/// Hides the special coin layer. The tap-here prompt appears only if isHowto was still false,
	/// and setting it true here makes later calls skip it.
	/// </summary>
	public void readyGame(){
		sprire_SpecialCoin.Play(false);
		
		if(!gameManager.gameDB.isHowto){
			sprire_Taphere.Play(true);
		}
		gameManager.gameDB.isHowto = true;
	}
	
	public void closeSpecialCoinHowto(){
		sprire_SpecialCoin.Play(true);
		sprire_Howto.Play(false);
	}

	public void closeHowTo(){
		sprire_SpecialCoin.Play(false);
	}
	
	public void openHowTo(){
		sprire_Howto.Play(true);
	}
	
	public void tapstartGame(){
		GameManager.isGamePlay=false;
		gameManager.startGame();
	}	
	
	public void goDisconnection(){
		gameUimanager.goDisconnection();
	}
	//draw   -------------------------------------------------

	public void drawLevel(int levelVal){
		lb_level.text = levelVal.ToString();
	}

	public void drawLvPercent(float percentVal){
		// Takes a percentage: 45 sets the slider to 0.45 and the label to "45%".
		slider_levelPercent.sliderValue = percentVal*0.01f;
		lb_lvPer.text = percentVal.ToString()+"%";
	}

	/// <summary>
	/// dropPossibleCnt counts the lit lights and points at the next one to light. Turning on plays
	/// droplight[count] and then increments; turning off decrements first and then reverses that
	/// light. Example: with 2 lit, on plays index 2 and makes the count 3; off from 3 reverses
	/// index 2 and makes it 2. Five lights fit counts 0–5.
	/// </summary>
	public void drawDropCount(bool isOn){
		if(isOn){
			droplight[gameManager.dropPossibleCnt].Play(isOn);
			gameManager.dropPossibleCnt ++;
		}
		else{
			gameManager.dropPossibleCnt --;	
			droplight[gameManager.dropPossibleCnt].Play(isOn);
		}
	}
	
	public void drawCanny(int cannyCount){
		lb_coin.text = cannyCount.ToString();
	}

	public void drawGotchaCoin(int gochaCount){
		lb_gotchacoin.text = gochaCount.ToString();
	}
	
	public void drawRegenTime(int values){
		// Pads to two digits: 7 gives "00:07" and 42 gives "00:42"; the leading "00:" is fixed
		// text.
		if(values<10){
			lb_regenTime.text = "00:0"+values.ToString();
		}
		else{
			lb_regenTime.text = "00:"+values.ToString();
		}
	}

	//event   -------------------------------------------------
	public void rewardPopupOpen(){
		// isGamePlay is false while a popup is open and set back to true on close, the same
		// pattern every popup method here follows.
		popup_invite.Play(true);
		GameManager.isGamePlay=false;
	}

	public void rewardPopupClose(){
		GameManager.isGamePlay = true;
		popup_invite.Play(false);
		
		// The 20 coins are granted only when signOnDB.isreward is set. The flag is then cleared
		// and saved, so a later close adds nothing until it is set again.
		if(gameManager.signOnDB.isreward){
			 gameManager.addCoin(20);
		}
		// Request 28 is sent whether or not a reward was granted.
		gameManager.worldSSO.UI( 
                				28 ,
                				gameManager.signOnDB.mb_uid,
                				string.Empty,
                				string.Empty,
                				string.Empty,
                				string.Empty,
                				string.Empty,
                				string.Empty,
                				string.Empty,
                				string.Empty,
                				string.Empty,
                				string.Empty,
                				string.Empty,
                				string.Empty,
                				string.Empty,
                				string.Empty,
                				"1",
                				string.Empty,
                				string.Empty,
                				string.Empty,
                				string.Empty,
                				string.Empty,
                				string.Empty,
                				string.Empty
                				);
		gameManager.signOnDB.isreward = false;
		gameManager.signOnDB.saveInfo();
	}

	public void billling_resultPopupOpen(string num
		, string productId
		, string datevalue
		, int repeatcount
	){
		// The popups sit under GUIGame, so the game view is brought up first when another viewer
		// is showing.
		if(GameUIManager.nowViewer!=GameUIManager.Viewer.Game){
			gameUimanager.goGame();
		}
		gameManager.effectSound.gotchaOpen();
		popup_billing.Play(true);
		GameManager.isGamePlay=false;
		
		// Kept for billling_resultPopupClose, which runs when the player dismisses the popup.
		nowNum = num;
		nowProductId = productId;
		nowDatevalue = datevalue;
		nowRepeatcount = repeatcount;
		
		// Product ids are compared in order against shopManager.googleplay_productId. An id
		// matching none leaves the sprite and price from the previous popup, while the date line
		// is always rewritten.
		if(productId == shopManager.googleplay_productId[0]){
			popup_billing_Sprite.spriteName = shop_Sprites[0];
			popup_billing_Price.text = googleplay_costPrice[0] + " Canny";
		}
		else if(productId == shopManager.googleplay_productId[1]){
			popup_billing_Sprite.spriteName = shop_Sprites[1];
			popup_billing_Price.text = googleplay_costPrice[1] + " Canny";
		}
		else if(productId == shopManager.googleplay_productId[2]){
			popup_billing_Sprite.spriteName = shop_Sprites[2];
			popup_billing_Price.text = googleplay_costPrice[2] + " Canny";
		}
		else if(productId == shopManager.googleplay_productId[3]){
			popup_billing_Sprite.spriteName = shop_Sprites[3];
			popup_billing_Price.text = googleplay_costPrice[3] + " Canny";
		}
		else if(productId == shopManager.googleplay_productId[4]){
			popup_billing_Sprite.spriteName = shop_Sprites[4];
			popup_billing_Price.text = googleplay_costPrice[4] + " lucky capsules";
		}
		
		popup_billing_date.text = "billing date : " + nowDatevalue;
	}
	
	public void billling_resultPopupClose(){
		string orgUID = string.Empty;
		
		try {
			// Members of kind 1 use their mb_uid; any other kind uses the id stored in PlayerPrefs
			// under OfflineUID.
			if(gameManager.signOnDB.mb_kind==1){
				orgUID = gameManager.signOnDB.mb_uid;
			}
			else{
				orgUID = PlayerPrefs.GetString("OfflineUID");
			}
			
			// Request 31 sends that id with "1" in the seventeenth slot and nowNum in the last
			// slot.
			gameManager.worldSSO.UI( 31 ,
					orgUID,
					string.Empty,
					string.Empty,
					string.Empty,
					string.Empty,
					string.Empty,
					string.Empty,
					string.Empty,
					string.Empty,
					string.Empty,
					string.Empty,
					string.Empty,
					string.Empty,
					string.Empty,
					string.Empty,
					"1",
					string.Empty,
					string.Empty,
					string.Empty,
					string.Empty,
					string.Empty,
					string.Empty,
					nowNum
			);
			
			
			// Coins are credited only on result "0", using the amount in
			// shopManager.googleplay_canny at the matching index; index 4 goes to the gotcha
			// balance through addgotchaCoinShop. An exception is only logged.
			if( gameManager.worldSSO.ViewXml("result_code") == "0"){
				if(nowProductId == shopManager.googleplay_productId[0]){
					gameManager.addCoinShop(gameManager.worldSSO.tryToParse(shopManager.googleplay_canny[0]));
				}
				else if(nowProductId == shopManager.googleplay_productId[1]){
					gameManager.addCoinShop(gameManager.worldSSO.tryToParse(shopManager.googleplay_canny[1]));
				}
				else if(nowProductId == shopManager.googleplay_productId[2]){
					gameManager.addCoinShop(gameManager.worldSSO.tryToParse(shopManager.googleplay_canny[2]));
				}
				else if(nowProductId == shopManager.googleplay_productId[3]){
					gameManager.addCoinShop(gameManager.worldSSO.tryToParse(shopManager.googleplay_canny[3]));
				}
				else if(nowProductId == shopManager.googleplay_productId[4]){
					gameManager.addgotchaCoinShop(gameManager.worldSSO.tryToParse(shopManager.googleplay_canny[4]));
				}
			}
		}catch( Exception e ){ Debug.Log(e.ToString());}
		
		// Runs after success, failure or exception alike, so the popup always closes and play
		// resumes.
		popup_billing.Play(false);
		GameManager.isGamePlay=true;
		// A positive repeat count calls gameManager.billingCheck again after this purchase is
		// handled.
		if(nowRepeatcount>0){
			gameManager.billingCheck();
		}
		
		
	}
	
	public void FailBillingPopupOpen(){
		if(GameUIManager.nowViewer!=GameUIManager.Viewer.Game){
			gameUimanager.goGame();
		}
		popup_failBilling.Play(true);
		GameManager.isGamePlay=false;
	}
	
	public void FailBillingPopupClose(){
		popup_failBilling.Play(false);
		GameManager.isGamePlay=true;
	}
	
	public void disconnectPopupOpen(){
		if(GameUIManager.nowViewer!=GameUIManager.Viewer.Game){
			gameUimanager.goGame();
		}
		popup_disconnect.Play(true);
		GameManager.isGamePlay=false;
	}
	
	public void disconnectPopupClose(){
		popup_disconnect.Play(false);
		GameManager.isGamePlay=true;
	}
	
	public void loginPopupOpen(){
		if(GameUIManager.nowViewer!=GameUIManager.Viewer.Game){
			gameUimanager.goGame();
		}
		popup_login.Play(true);
		GameManager.isGamePlay=false;
	}
	
	public void loginPopupClose(){
		popup_login.Play(false);
		GameManager.isGamePlay=true;
	}
	
}	

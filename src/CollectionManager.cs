/*
 * Runs a collection screen of six themes with six items each. A list view shows a progress gauge
 * for each theme, and a detail view shows one theme's items with counts, names and prices. The
 * goCollectionView methods store the chosen theme's left and right neighbours in directionURL, and
 * collectionViewSetting writes them into the arrow buttons as message names, so the arrows walk a
 * ring of themes. Taps on owned items go through collectionPopupOn0–5 to one popup method, guarded
 * by isPopup. Selling updates the data through the game manager and then redraws labels and
 * gauges; asking for a missing item opens a Facebook feed dialog.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class CollectionManager : MonoBehaviour {
	GameManager		gameManager;
	GameUIManager	gameUIManager;

	/// <summary>
	/// Title sprite names indexed by theme. This order fixes the theme index 0–5 used by every
	/// other array and method here.
	/// </summary>
	string []	gageImg			= {"ATO", "MIMI", "ULY", "FIZZY", "NIA", "OZ"};
	/// <summary>
	/// Item sprite names as [theme, slot]. A missing item uses the same name with a leading "0", so
	/// theme 1, slot 1 becomes "0Crown".
	/// </summary>
	string [,]	itemImg			= {{"SoccerBall", "BaseballBat", "GolfClub", "BasketBall", "RugbyBall", "TableTennisRacket"}, {"Ribbon", "Crown", "Lipstick", "Mirror", "Dress", "Shoes"}, 
									{"Cookie", "Bread", "Juice", "Donuts", "Icecream", "FriedChicken"}, {"PearlNecklace", "Emerald", "DiamondRing", "Key", "Diamond", "Gold"}, 
									{"Flower", "LadyBug", "Dragonfly", "Duck", "Butterfly", "Bee"}, {"Sunglasses", "Hat", "Telescope", "Camera", "Compass", "Luggage"}};

	/// <summary>
	/// Message names for the detail view's left and right arrows. The starting pair matches theme
	/// 0, whose neighbours are Oz and Mimi.
	/// </summary>
	string []	directionURL	= {"goCollectionViewOz", "goCollectionViewMimi"};
	/// <summary>
	/// The theme whose data fills the popup, read by collectionPopupOn and the sell path. This
	/// class never assigns it, so it must already be set when a popup opens.
	/// </summary>
	public int	nowThemeKey;
	/// <summary>
	/// The slot of the item in the open popup. collectionPopupOn sets it, and collectionSell and
	/// collectionSellAni read it.
	/// </summary>
	public int	nowItemKey;

	public GameObject	askbutton;
	public GameObject	sellbutton;

	/// <summary>
	/// True while the item popup is open. It stops the slot wrappers from reopening the popup until
	/// collectionPopupOff clears it.
	/// </summary>
	public bool			isPopup;
	// Use this for initialization

	void Awake() {
		// GameObject.Find only returns active objects, so both buttons are cached here while they
		// are still active. After SetActiveRecursively(false) they could no longer be found by
		// path.
		askbutton	= GameObject.Find("GUI/GUICollectionView/Popup/AskForButton");		
		sellbutton	= GameObject.Find("GUI/GUICollectionView/Popup/SellButton");		
		Resources.UnloadUnusedAssets();
	}
	void OnDestroy() {
		// Only the references are dropped: the shared components stay for the other screens.
		if (gameManager != null)			gameManager = null;
		if (gameUIManager != null)			gameUIManager = null;

		Resources.UnloadUnusedAssets();
	}

	// Use this for initialization
	void Start () {
		// The managers are looked up in Start, so every other method needs Start to have run
		// first. Called earlier, they would dereference null.
		gameManager		= FindObjectOfType(typeof(GameManager)) as GameManager;
		gameUIManager	= FindObjectOfType(typeof(GameUIManager)) as GameUIManager;
	}
	

	/// <summary>
	/// Each goCollectionView method stores its theme's two neighbours in the ring Ato, Mimi, Uly,
	/// Fizzy, Nia, Oz, which wraps at both ends. It then asks the UI manager to show that theme's
	/// index.
	/// </summary>
	public void goCollectionViewAto() {
		directionURL[0]	= "goCollectionViewOz";
		directionURL[1]	= "goCollectionViewMimi";
		
		gameUIManager.goCollectionView(0);
	}
	
	public void goCollectionViewMimi() {
		directionURL[0]	= "goCollectionViewAto";
		directionURL[1]	= "goCollectionViewUly";
		
		gameUIManager.goCollectionView(1);
	}

	public void goCollectionViewUly() {
		directionURL[0]	= "goCollectionViewMimi";
		directionURL[1]	= "goCollectionViewFizzy";
		
		gameUIManager.goCollectionView(2);
	}

	public void goCollectionViewFizzy() {
		directionURL[0]	= "goCollectionViewUly";
		directionURL[1]	= "goCollectionViewNia";
		
		gameUIManager.goCollectionView(3);
	}

	public void goCollectionViewNia() {
		directionURL[0]	= "goCollectionViewFizzy";
		directionURL[1]	= "goCollectionViewOz";
		
		gameUIManager.goCollectionView(4);
	}

	/// <summary>
	/// Last in the ring, so its right arrow wraps back to Ato at index 0.
	/// </summary>
	public void goCollectionViewOz() {
		directionURL[0]	= "goCollectionViewNia";
		directionURL[1]	= "goCollectionViewAto";
		
		gameUIManager.goCollectionView(5);
	}

	/// <summary>
	/// Redraws the six theme gauges on the list screen from arr_collectionItemCount, which is
	/// expected to hold 0 to 6 per theme. A count of 6 shows COMPLETE!! and hides the gauge. A
	/// lower count clears the label and picks imgname[count], so 3 selects ing_three_a.
	/// </summary>
	public void refresh() {
		// Gauge sprites indexed by collected count, with the empty background at index 0.
		string [] imgname = {"ingbg_a", "ing_one_a", "ing_two_a", "ing_three_a", "ing_four_a", "ing_five_a"};
		
		if (gameManager.collectionDB.arr_collectionItemCount[0] == 6) {
			GameObject.Find("GUI/GUICollection/Collection_List/2Collections/button/Button_ato/complete").GetComponent<UILabel>().text		= "COMPLETE!!";
			GameObject.Find("GUI/GUICollection/Collection_List/2Collections/button/Button_ato/gage").GetComponent<UISprite>().enabled			= false;
		} else {
			GameObject.Find("GUI/GUICollection/Collection_List/2Collections/button/Button_ato/complete").GetComponent<UILabel>().text		= "";
			GameObject.Find("GUI/GUICollection/Collection_List/2Collections/button/Button_ato/gage").GetComponent<UISprite>().enabled			= true;
			GameObject.Find("GUI/GUICollection/Collection_List/2Collections/button/Button_ato/gage").GetComponent<UISprite>().spriteName		= imgname[gameManager.collectionDB.arr_collectionItemCount[0]];
		}
		
		// Themes 1 to 5 repeat the same check, each under its own button path.
		if (gameManager.collectionDB.arr_collectionItemCount[1] == 6) {
			GameObject.Find("GUI/GUICollection/Collection_List/2Collections/button/Button_mimi/complete").GetComponent<UILabel>().text		= "COMPLETE!!";
			GameObject.Find("GUI/GUICollection/Collection_List/2Collections/button/Button_mimi/gage").GetComponent<UISprite>().enabled			= false;
		} else {
			GameObject.Find("GUI/GUICollection/Collection_List/2Collections/button/Button_mimi/complete").GetComponent<UILabel>().text		= "";
			GameObject.Find("GUI/GUICollection/Collection_List/2Collections/button/Button_mimi/gage").GetComponent<UISprite>().enabled			= true;
			GameObject.Find("GUI/GUICollection/Collection_List/2Collections/button/Button_mimi/gage").GetComponent<UISprite>().spriteName		= imgname[gameManager.collectionDB.arr_collectionItemCount[1]];
		}
		
		if (gameManager.collectionDB.arr_collectionItemCount[2] == 6) {
			GameObject.Find("GUI/GUICollection/Collection_List/2Collections/button/Button_uly/complete").GetComponent<UILabel>().text		= "COMPLETE!!";
			GameObject.Find("GUI/GUICollection/Collection_List/2Collections/button/Button_uly/gage").GetComponent<UISprite>().enabled			= false;
		} else {
			GameObject.Find("GUI/GUICollection/Collection_List/2Collections/button/Button_uly/complete").GetComponent<UILabel>().text		= "";
			GameObject.Find("GUI/GUICollection/Collection_List/2Collections/button/Button_uly/gage").GetComponent<UISprite>().enabled			= true;
			GameObject.Find("GUI/GUICollection/Collection_List/2Collections/button/Button_uly/gage").GetComponent<UISprite>().spriteName		= imgname[gameManager.collectionDB.arr_collectionItemCount[2]];
		}
		
		if (gameManager.collectionDB.arr_collectionItemCount[3] == 6) {
			GameObject.Find("GUI/GUICollection/Collection_List/2Collections/button/Button_fizzy/complete").GetComponent<UILabel>().text	= "COMPLETE!!";
			GameObject.Find("GUI/GUICollection/Collection_List/2Collections/button/Button_fizzy/gage").GetComponent<UISprite>().enabled		= false;
		} else {
			GameObject.Find("GUI/GUICollection/Collection_List/2Collections/button/Button_fizzy/complete").GetComponent<UILabel>().text	= "";
			GameObject.Find("GUI/GUICollection/Collection_List/2Collections/button/Button_fizzy/gage").GetComponent<UISprite>().enabled		= true;
			GameObject.Find("GUI/GUICollection/Collection_List/2Collections/button/Button_fizzy/gage").GetComponent<UISprite>().spriteName	= imgname[gameManager.collectionDB.arr_collectionItemCount[3]];
		}
		
		if (gameManager.collectionDB.arr_collectionItemCount[4] == 6) {
			GameObject.Find("GUI/GUICollection/Collection_List/2Collections/button/Button_nia/complete").GetComponent<UILabel>().text		= "COMPLETE!!";
			GameObject.Find("GUI/GUICollection/Collection_List/2Collections/button/Button_nia/gage").GetComponent<UISprite>().enabled			= false;
		} else {
			GameObject.Find("GUI/GUICollection/Collection_List/2Collections/button/Button_nia/complete").GetComponent<UILabel>().text		= "";
			GameObject.Find("GUI/GUICollection/Collection_List/2Collections/button/Button_nia/gage").GetComponent<UISprite>().enabled			= true;
			GameObject.Find("GUI/GUICollection/Collection_List/2Collections/button/Button_nia/gage").GetComponent<UISprite>().spriteName		= imgname[gameManager.collectionDB.arr_collectionItemCount[4]];
		}
		
		if (gameManager.collectionDB.arr_collectionItemCount[5] == 6) {
			GameObject.Find("GUI/GUICollection/Collection_List/2Collections/button/Button_oz/complete").GetComponent<UILabel>().text		= "COMPLETE!!";
			GameObject.Find("GUI/GUICollection/Collection_List/2Collections/button/Button_oz/gage").GetComponent<UISprite>().enabled		= false;
		} else {
			GameObject.Find("GUI/GUICollection/Collection_List/2Collections/button/Button_oz/complete").GetComponent<UILabel>().text		= "";
			GameObject.Find("GUI/GUICollection/Collection_List/2Collections/button/Button_oz/gage").GetComponent<UISprite>().enabled		= true;
			GameObject.Find("GUI/GUICollection/Collection_List/2Collections/button/Button_oz/gage").GetComponent<UISprite>().spriteName		= imgname[gameManager.collectionDB.arr_collectionItemCount[5]];
		}
	}

	/// <summary>
	/// Fills the detail view for theme themeidx (0–5): the title sprite, the arrow message names
	/// from directionURL, and six item slots. Slot objects are named by index, so slot 2 is
	/// "2items".
	/// </summary>
	public void collectionViewSetting(int themeidx) {
		GameObject.Find("GUI/GUICollectionView/Collection_Item/1topTitle/TitleSprite").GetComponent<UISprite>().spriteName				= gageImg[themeidx];
		// The arrows send whatever message names are stored, so directionURL must already hold
		// this theme's neighbours when this runs.
		GameObject.Find("GUI/GUICollectionView/Collection_Item/1topTitle/LeftButton").GetComponent<UIButtonMessage>().functionName		= directionURL[0];
		GameObject.Find("GUI/GUICollectionView/Collection_Item/1topTitle/RightButton").GetComponent<UIButtonMessage>().functionName		= directionURL[1];
		
		for (int i = 0; i < 6; i++) {
			// An unowned item gets an empty message name, so tapping it does nothing, and it shows
			// the "0"-prefixed sprite.
			if (gameManager.collectionDB.arr_myItemCount[themeidx, i] == 0) {
				GameObject.Find("GUI/GUICollectionView/Collection_Item/2Collections/button/" + i + "items").GetComponent<UIButtonMessage>().functionName		= "";
				GameObject.Find("GUI/GUICollectionView/Collection_Item/2Collections/button/" + i + "items/itemImg").GetComponent<UISprite>().spriteName		= "0" + itemImg[themeidx, i];
			} else {
				// An owned item sends collectionPopupOn plus its slot index, which reaches the
				// matching wrapper below; for example slot 4 sends collectionPopupOn4.
				GameObject.Find("GUI/GUICollectionView/Collection_Item/2Collections/button/" + i + "items").GetComponent<UIButtonMessage>().functionName		= "collectionPopupOn" + i;
				GameObject.Find("GUI/GUICollectionView/Collection_Item/2Collections/button/" + i + "items/itemImg").GetComponent<UISprite>().spriteName			= itemImg[themeidx, i];
			}
			
			// Name, owned count and price are written for every slot, owned or not.
			GameObject.Find("GUI/GUICollectionView/Collection_Item/2Collections/button/" + i + "items/itemname").GetComponent<UILabel>().text	= gameManager.collectionDB.arr_ItemName[themeidx, i].ToString();
			GameObject.Find("GUI/GUICollectionView/Collection_Item/2Collections/button/" + i + "items/get").GetComponent<UILabel>().text		= gameManager.collectionDB.arr_myItemCount[themeidx, i].ToString();
			GameObject.Find("GUI/GUICollectionView/Collection_Item/2Collections/button/" + i + "items/value").GetComponent<UILabel>().text		= gameManager.collectionDB.arr_itemPrice[themeidx, i].ToString();
		}
	}
	
	/// <summary>
	/// The six wrappers let each slot's parameterless button message reach collectionPopupOn with
	/// its own index. Each one ignores taps while a popup is already open.
	/// </summary>
	public void collectionPopupOn0() {
		if (isPopup == false) {
			collectionPopupOn(0);
		}
	}
	
	public void collectionPopupOn1() {
		if (isPopup == false) {
			collectionPopupOn(1);
		}
	}
	
	public void collectionPopupOn2() {
		if (isPopup == false) {
			collectionPopupOn(2);
		}
	}
	
	public void collectionPopupOn3() {
		if (isPopup == false) {
			collectionPopupOn(3);
		}
	}
	
	public void collectionPopupOn4() {
		if (isPopup == false) {
			collectionPopupOn(4);
		}
	}
	
	public void collectionPopupOn5() {
		if (isPopup == false) {
			collectionPopupOn(5);
		}
	}

	/// <summary>
	/// Opens the popup for slot ikey of theme nowThemeKey. It marks the popup as open and records
	/// the slot for the sell and ask actions.
	/// </summary>
	public void collectionPopupOn(int ikey) {
		isPopup			= true;
		nowItemKey		= ikey;
		
		// Playing the tween forward slides the popup in; collectionPopupOff plays it in reverse.
		GameObject.Find("GUI/GUICollectionView/Popup").GetComponent<TweenPosition>().Play(true);
		// Shows the owned count with an x prefix, for example "x 2".
		GameObject.Find("GUI/GUICollectionView/Popup/count").GetComponent<UILabel>().text					= "x " + gameManager.collectionDB.arr_myItemCount[nowThemeKey, ikey].ToString();
		GameObject.Find("GUI/GUICollectionView/Popup/ItemName").GetComponent<UILabel>().text				= gameManager.collectionDB.arr_ItemName[nowThemeKey, ikey];
		GameObject.Find("GUI/GUICollectionView/Popup/ThemeName").GetComponent<UILabel>().text				= gameManager.collectionDB.arr_collectionName[nowThemeKey];
		GameObject.Find("GUI/GUICollectionView/Popup/Tip").GetComponent<UILabel>().text						= gameManager.collectionDB.arr_ItemTip[nowThemeKey, ikey];
		GameObject.Find("GUI/GUICollectionView/Popup/ItemImage").GetComponent<UISprite>().spriteName		= itemImg[nowThemeKey, ikey];
		
		// Owning at least one item shows the sell button; otherwise the ask button shows. The
		// references cached in Awake are what allow a hidden button to be shown again.
		if (gameManager.collectionDB.arr_myItemCount[nowThemeKey, ikey] > 0) {
			askbutton.SetActiveRecursively(false);
			sellbutton.SetActiveRecursively(true);
		} else {
			askbutton.SetActiveRecursively(true);
			sellbutton.SetActiveRecursively(false);
		}
	}

	/// <summary>
	/// Clears isPopup so the slot wrappers accept taps again, then slides the popup out.
	/// </summary>
	public void collectionPopupOff() {
		isPopup		= false;
		GameObject.Find("GUI/GUICollectionView/Popup").GetComponent<TweenPosition>().Play(false);
	}

	/// <summary>
	/// Handles both popup actions by checking the owned count. With at least one item it closes the
	/// popup and sells; with none it asks friends for the item through Facebook.
	/// </summary>
	public void collectionSell() {
		if (gameManager.collectionDB.arr_myItemCount[nowThemeKey, nowItemKey] > 0) {
			collectionPopupOff();
			StartCoroutine(collectionSellAni());
		} else {
			// Without a valid session this only starts the login. The feed dialog opens on a later
			// call, once the session is valid.
			if (FacebookAndroid.isSessionValid() == false) {
				FacebookAndroid.loginWithRequestedPermissions(new string[] {"publish_stream", "email"});
			} else {
				var link			= "https://www.facebook.com/appcenter/galbezo";
				var name			= "galbezo dozer";
				var picture			= "http://www.dozer-images.example/cw_dozer/images/" + itemImg[nowThemeKey, nowItemKey] + ".png";
				// The caption combines the player's nickname, the item name and the theme name.
				var caption			= gameManager.signOnDB.mb_nick + " asked you for a " + gameManager.collectionDB.arr_ItemName[nowThemeKey, nowItemKey] + " to complete " + gameManager.collectionDB.arr_collectionName[nowThemeKey] + ". Send the item and win reward for being generous.";
				
				// A failure while showing the dialog is only logged, and no game state has changed
				// by that point.
				try {
					var dialogData		= new Dictionary<string, string> {{"redirect_uri", link}, {"from", gameManager.signOnDB.mb_uid}, {"link", link}, {"picture", picture}, {"name", name}, {"caption", caption} };
					FacebookAndroid.showDialog("feed", dialogData );
				} catch (System.Exception exception) {
					Debug.Log(exception.ToString());
				}
			}
		}
	}

	/// <summary>
	/// Sells one item of the current slot through the item factory. It then writes the new count to
	/// that slot's label and redraws the list gauges from the updated data.
	/// </summary>
	IEnumerator collectionSellAni() {
		gameManager.itemFactory.itemSell(nowThemeKey, nowItemKey);
		
		GameObject.Find("GUI/GUICollectionView/Collection_Item/2Collections/button/" + nowItemKey + "items/get").GetComponent<UILabel>().text					= gameManager.collectionDB.arr_myItemCount[nowThemeKey, nowItemKey].ToString();
		refresh();
		
		yield return new WaitForSeconds(0.1f);
	}
}

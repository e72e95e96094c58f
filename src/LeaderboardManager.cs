/*
 * Shows three paged ranking lists and a summary tab, filling pre-built scene rows from server
 * replies read through gameManager.worldSSO. Awake caches the 25 row objects of each list tab, and
 * Start finds the GameManager. After that, UI buttons call the public methods: refresh shows the
 * summary tab, the three view methods choose a list and reset to page 1, and
 * leaderboard_showbutton advances the page. Each list request sends the page number, then reads
 * result_code, a total count and per-row "ranking" entries, and lays out the rows from them. Any
 * failed reply or exception ends in gameManager.goDisconnection.
 */
using System;
using UnityEngine;

public class LeaderboardManager : MonoBehaviour {
	GameManager gameManager;

	/// <summary>
	/// Row objects per list: the first index is 0 for TodayTap, 1 for WeekTap and 2 for AllTap,
	/// matching nowLeaderboard; the second is the row slot 0–24 on a page. They are kept here so
	/// hidden rows can be switched back on, because GameObject.Find does not return inactive
	/// objects.
	/// </summary>
	GameObject[,] rankItem;
	/// <summary>
	/// Selected list, 0 to 2; leaderboardRefresh treats any value other than 0 or 1 as the all-time
	/// list.
	/// </summary>
	int nowLeaderboard;
	
	/// <summary>
	/// One-based page number; page p covers ranks (p-1)*25+1 to p*25.
	/// </summary>
	int nowPaging=1;

	void Awake(){
		rankItem = new GameObject[3,25];
		for(int i=0;i<25;i++){
			rankItem[0,i]=GameObject.Find("GUILeaderboard/Center_Anchor/TodayTap/ClipList/UIGrid/item"+i);
			rankItem[1,i]=GameObject.Find("GUILeaderboard/Center_Anchor/WeekTap/ClipList/UIGrid/item"+i);
			rankItem[2,i]=GameObject.Find("GUILeaderboard/Center_Anchor/AllTap/ClipList/UIGrid/item"+i);
		}
		Resources.UnloadUnusedAssets ();
	}

	void Start(){
		// Resolved in Start, after every Awake has run; all the public methods dereference it, so
		// they rely on Start having happened first.
		gameManager=FindObjectOfType(typeof(GameManager)) as GameManager;
	}

	void OnDestroy(){
		if(gameManager!=null){
			Destroy(gameManager);
		}
		
		Resources.UnloadUnusedAssets ();
	}

	public void refresh(){
		// Plays the summary tab's tween forward and the three list tabs' tweens in reverse, the
		// same pattern each view method uses to bring one tab in.
		GameObject.Find("GUILeaderboard/Center_Anchor/MainTap").GetComponent<TweenPosition>().Play(true);
		GameObject.Find("GUILeaderboard/Center_Anchor/TodayTap").GetComponent<TweenPosition>().Play(false);
		GameObject.Find("GUILeaderboard/Center_Anchor/WeekTap").GetComponent<TweenPosition>().Play(false);
		GameObject.Find("GUILeaderboard/Center_Anchor/AllTap").GetComponent<TweenPosition>().Play(false);

		try{
			// Request 26 carries the member id and "1" in the seventeenth slot, which is the slot
			// the list requests use for the page number; the reply is then read field by field
			// through ViewXml.
			gameManager.worldSSO.UI(
				26, 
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
				string.Empty);
			
			// A result_code of "0" is success; the two ranking strings are copied unchanged into
			// the summary labels.
			if("0" == gameManager.worldSSO.ViewXml("result_code")){
				UILabel friendtxt_label = GameObject.Find("GUILeaderboard/Center_Anchor/MainTap/ClipList/UIGrid/item/friendtxt").GetComponent<UILabel>();
				friendtxt_label.text = gameManager.worldSSO.ViewXml("friend_ranking");
				UILabel playertxt_label = GameObject.Find("GUILeaderboard/Center_Anchor/MainTap/ClipList/UIGrid/item/playertxt").GetComponent<UILabel>();
				playertxt_label.text = gameManager.worldSSO.ViewXml("world_ranking");
			}
			else{
				// Any other code is reported and hands control to goDisconnection, as the catch
				// below does for exceptions such as a missing scene object.
				FlurryAndroid.onError( "worldSSO 26  protocol " , "result_code error " , gameManager.worldSSO.ViewXml("result_code"));
				gameManager.goDisconnection();
			} 
		}catch( Exception e ){
			FlurryAndroid.onError( "worldSSO 26  protocol " , "Exception  " , e.ToString() );
			gameManager.goDisconnection();
			Debug.Log (e.ToString()); 
		} 
	}

	/// <summary>
	/// Moves to the next page of the list already selected; nowLeaderboard is left as is, so only
	/// the view methods change lists.
	/// </summary>
	public void leaderboard_showbutton(){
		nowPaging++;
		leaderboardRefresh ();
	}

	
	/// <summary>
	/// Selects the today list (0), restarts at page 1, fetches it, then slides TodayTap in and the
	/// others out. The week and total views below differ only in the index and the tab.
	/// </summary>
	public void leaderboard_todayview(){
		nowLeaderboard = 0;
		nowPaging = 1;
		leaderboardRefresh ();

		GameObject.Find("GUILeaderboard/Center_Anchor/MainTap").GetComponent<TweenPosition>().Play(false);
		GameObject.Find("GUILeaderboard/Center_Anchor/TodayTap").GetComponent<TweenPosition>().Play(true);
		GameObject.Find("GUILeaderboard/Center_Anchor/WeekTap").GetComponent<TweenPosition>().Play(false);
		GameObject.Find("GUILeaderboard/Center_Anchor/AllTap").GetComponent<TweenPosition>().Play(false);
	}
	public void leaderboard_weekview(){
		nowLeaderboard = 1;
		nowPaging = 1;
		leaderboardRefresh ();
		
		GameObject.Find("GUILeaderboard/Center_Anchor/MainTap").GetComponent<TweenPosition>().Play(false);
		GameObject.Find("GUILeaderboard/Center_Anchor/TodayTap").GetComponent<TweenPosition>().Play(false);
		GameObject.Find("GUILeaderboard/Center_Anchor/WeekTap").GetComponent<TweenPosition>().Play(true);
		GameObject.Find("GUILeaderboard/Center_Anchor/AllTap").GetComponent<TweenPosition>().Play(false);
	}
	public void leaderboard_totalview(){
		nowLeaderboard = 2;
		nowPaging = 1;
		leaderboardRefresh ();
		
		GameObject.Find("GUILeaderboard/Center_Anchor/MainTap").GetComponent<TweenPosition>().Play(false);
		GameObject.Find("GUILeaderboard/Center_Anchor/TodayTap").GetComponent<TweenPosition>().Play(false);
		GameObject.Find("GUILeaderboard/Center_Anchor/WeekTap").GetComponent<TweenPosition>().Play(false);
		GameObject.Find("GUILeaderboard/Center_Anchor/AllTap").GetComponent<TweenPosition>().Play(true);
	}

	/// <summary>
	/// Fetches and shows page nowPaging of the selected list, but only when signOnDB.mb_kind is 1;
	/// for any other kind the method does nothing and the tabs keep whatever rows they held.
	/// </summary>
	public void leaderboardRefresh(){
		if(gameManager.signOnDB.mb_kind==1){
			try{
				
				if(nowLeaderboard==0){
					// Request 12, 13 or 14 is chosen by nowLeaderboard; each passes the member id
					// and the page number as a string, so page 3 sends "3".
					gameManager.worldSSO.UI(
						12, 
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
						nowPaging.ToString(), 
						string.Empty, 
						string.Empty, 
						string.Empty, 
						string.Empty, 
						string.Empty, 
						string.Empty, 
						string.Empty);
				}
				else if(nowLeaderboard==1){
					
					gameManager.worldSSO.UI(
						13, 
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
						nowPaging.ToString(), 
						string.Empty, 
						string.Empty, 
						string.Empty, 
						string.Empty, 
						string.Empty, 
						string.Empty, 
						string.Empty);
				}
				else{
					
					gameManager.worldSSO.UI(
						14, 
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
						nowPaging.ToString(), 
						string.Empty, 
						string.Empty, 
						string.Empty, 
						string.Empty, 
						string.Empty, 
						string.Empty, 
						string.Empty);
				}
				
				
				int rank_total_num=0;
				if("0" == gameManager.worldSSO.ViewXml("result_code")){
					if(nowLeaderboard==0){
						string[] valarray = null;
						UILabel totalcount_label;
						
						// Total across all pages, from ranking_total_today; the number of rows on
						// this page is that total minus (nowPaging-1)*25.
						rank_total_num=gameManager.worldSSO.tryToParse( gameManager.worldSSO.ViewXml("ranking_total_today"));
						totalcount_label= GameObject.Find("GUILeaderboard/Center_Anchor/TodayTap/TotalCount").GetComponent<UILabel>();
						totalcount_label.text = (rank_total_num).ToString();
						
						for(int i=0;i<25;i++){
							// Row i is shown only while it is below the rows left for this page.
							// Example: a total of 60 on page 3 leaves 60-50=10, so slots 0–9 get
							// ranks 51–60 and slots 10–24 are hidden. A page past the end leaves
							// zero or less and hides all 25 slots.
							if(i<(rank_total_num-((nowPaging-1)*25))){
								// The row is activated before the GameObject.Find calls below,
								// which would not find the children of an inactive row.
								rankItem[0,i].SetActiveRecursively(true);
								// Row keys restart at ranking1 on every page, so the reply holds
								// only this page's rows. Each entry is comma separated into member
								// id, name, and the value shown in the canny label.
								valarray = gameManager.worldSSO.ViewXml( "ranking"+(i+1)).Split(new char[]{','});
								
								UILabel no_label = GameObject.Find( "GUILeaderboard/Center_Anchor/TodayTap/ClipList/UIGrid/item"+i+"/no" ).GetComponent<UILabel>(); 
								UILabel name_label = GameObject.Find( "GUILeaderboard/Center_Anchor/TodayTap/ClipList/UIGrid/item"+i+"/name" ).GetComponent<UILabel>(); 
								UILabel canny_label = GameObject.Find( "GUILeaderboard/Center_Anchor/TodayTap/ClipList/UIGrid/item"+i+"/canny" ).GetComponent<UILabel>(); 
								
								no_label.text = (i+1+((nowPaging-1)*25)).ToString();
								name_label.text = valarray[1];
								canny_label.text = valarray[2];
								
								// The highlight sprite is on for the player's own row only.
								UISprite bg = GameObject.Find("GUILeaderboard/Center_Anchor/TodayTap/ClipList/UIGrid/item"+i+"/Sprite (me_bg)").GetComponent<UISprite>();
								bg.enabled = (valarray[0] == gameManager.signOnDB.mb_uid);
								
								
								// Rows are stacked 33 units apart from the top, so slot 3 sits at
								// y = -99.
								GameObject.Find( "GUILeaderboard/Center_Anchor/TodayTap/ClipList/UIGrid/item"+i+"" ).transform.localPosition = new Vector3(0,(i*-33),0);

							}
							else{
								rankItem[0,i].SetActiveRecursively(false);
							}	
							// The bar is set to 0.01 on every pass and then to 0 after the loop,
							// so the last assignment is always a change to 0 even when the bar
							// already sat at 0.
							GameObject.Find("GUILeaderboard/Center_Anchor/TodayTap/Scroll Bar").GetComponent<UIScrollBar>().scrollValue=0.01f;

						}
						GameObject.Find("GUILeaderboard/Center_Anchor/TodayTap/Scroll Bar").GetComponent<UIScrollBar>().scrollValue=0f;
						
						Debug.Log("Count "+(rank_total_num-((nowPaging-1)*25)) );
						// Dragging is on for a page of 12 rows or more, off below.
						GameObject.Find("GUILeaderboard/Center_Anchor/TodayTap/ClipList").GetComponent<UIDraggablePanel>().enabled = (rank_total_num-((nowPaging-1)*25)) >= 12;
						// The show-more button's tween plays forward when fewer than 25 rows
						// remain for this page and in reverse when the page is full.
						if((rank_total_num-((nowPaging-1)*25)) < 25){ 
							GameObject.Find("GUILeaderboard/Center_Anchor/TodayTap/showmorebttn").GetComponent<TweenPosition>().Play(true);
						}
						else{
							GameObject.Find("GUILeaderboard/Center_Anchor/TodayTap/showmorebttn").GetComponent<TweenPosition>().Play(false);
						}
					}
					else if(nowLeaderboard==1){
						// Same steps as the today branch, reading ranking_total_week and writing
						// into WeekTap with row set 1.
						string[] valarray = null;
						UILabel totalcount_label;
						
						rank_total_num=gameManager.worldSSO.tryToParse( gameManager.worldSSO.ViewXml("ranking_total_week"));
						totalcount_label= GameObject.Find("GUILeaderboard/Center_Anchor/WeekTap/TotalCount").GetComponent<UILabel>();
						totalcount_label.text = (rank_total_num).ToString();
						
						
						for(int i=0;i<25;i++){
							if(i<(rank_total_num-((nowPaging-1)*25))){
								rankItem[1,i].SetActiveRecursively(true);
								valarray = gameManager.worldSSO.ViewXml( "ranking"+(i+1)).Split(new char[]{','});
								
								UILabel no_label = GameObject.Find( "GUILeaderboard/Center_Anchor/WeekTap/ClipList/UIGrid/item"+i+"/no" ).GetComponent<UILabel>(); 
								UILabel name_label = GameObject.Find( "GUILeaderboard/Center_Anchor/WeekTap/ClipList/UIGrid/item"+i+"/name" ).GetComponent<UILabel>(); 
								UILabel canny_label = GameObject.Find( "GUILeaderboard/Center_Anchor/WeekTap/ClipList/UIGrid/item"+i+"/canny" ).GetComponent<UILabel>(); 
								
								no_label.text = (i+1+((nowPaging-1)*25)).ToString();
								name_label.text = valarray[1];
								canny_label.text = valarray[2];
								
								UISprite bg = GameObject.Find("GUILeaderboard/Center_Anchor/WeekTap/ClipList/UIGrid/item"+i+"/Sprite (me_bg)").GetComponent<UISprite>();
								bg.enabled = (valarray[0] == gameManager.signOnDB.mb_uid);

								GameObject.Find( "GUILeaderboard/Center_Anchor/WeekTap/ClipList/UIGrid/item"+i+"" ).transform.localPosition = new Vector3(0,(i*-33),0);

							}
							else{
								rankItem[1,i].SetActiveRecursively(false);
							}
							GameObject.Find("GUILeaderboard/Center_Anchor/WeekTap/Scroll Bar").GetComponent<UIScrollBar>().scrollValue=0.01f;
						}
						GameObject.Find("GUILeaderboard/Center_Anchor/WeekTap/Scroll Bar").GetComponent<UIScrollBar>().scrollValue=0f;
						
						
						GameObject.Find("GUILeaderboard/Center_Anchor/WeekTap/ClipList").GetComponent<UIDraggablePanel>().enabled = (rank_total_num-((nowPaging-1)*25)) >= 12;
						if((rank_total_num-((nowPaging-1)*25)) < 25){ 
							GameObject.Find("GUILeaderboard/Center_Anchor/WeekTap/showmorebttn").GetComponent<TweenPosition>().Play(true);
						}
						else{
							GameObject.Find("GUILeaderboard/Center_Anchor/WeekTap/showmorebttn").GetComponent<TweenPosition>().Play(false);
						}
					}
					else{
						// Same steps again for the all-time list, reading ranking_total_all and
						// writing into AllTap with row set 2.
						string[] valarray = null;
						UILabel totalcount_label;
						
						rank_total_num=gameManager.worldSSO.tryToParse( gameManager.worldSSO.ViewXml("ranking_total_all"));
						totalcount_label= GameObject.Find("GUILeaderboard/Center_Anchor/AllTap/TotalCount").GetComponent<UILabel>();
						totalcount_label.text = (rank_total_num).ToString();
						
						
						for(int i=0;i<25;i++){
							if(i<(rank_total_num-((nowPaging-1)*25))){
								rankItem[2,i].SetActiveRecursively(true);
								valarray = gameManager.worldSSO.ViewXml( "ranking"+(i+1)).Split(new char[]{','});
								
								UILabel no_label = GameObject.Find( "GUILeaderboard/Center_Anchor/AllTap/ClipList/UIGrid/item"+i+"/no" ).GetComponent<UILabel>(); 
								UILabel name_label = GameObject.Find( "GUILeaderboard/Center_Anchor/AllTap/ClipList/UIGrid/item"+i+"/name" ).GetComponent<UILabel>(); 
								UILabel canny_label = GameObject.Find( "GUILeaderboard/Center_Anchor/AllTap/ClipList/UIGrid/item"+i+"/canny" ).GetComponent<UILabel>(); 
								
								no_label.text = (i+1+((nowPaging-1)*25)).ToString();
								name_label.text = valarray[1];
								canny_label.text = valarray[2];
								
								UISprite bg = GameObject.Find("GUILeaderboard/Center_Anchor/AllTap/ClipList/UIGrid/item"+i+"/Sprite (me_bg)").GetComponent<UISprite>();
								bg.enabled = (valarray[0] == gameManager.signOnDB.mb_uid);
								
								GameObject.Find( "GUILeaderboard/Center_Anchor/AllTap/ClipList/UIGrid/item"+i+"" ).transform.localPosition = new Vector3(0,(i*-33),0);

							}
							else{
								rankItem[2,i].SetActiveRecursively(false);
							}
							GameObject.Find("GUILeaderboard/Center_Anchor/AllTap/Scroll Bar").GetComponent<UIScrollBar>().scrollValue=0.01f;
						}
						GameObject.Find("GUILeaderboard/Center_Anchor/AllTap/Scroll Bar").GetComponent<UIScrollBar>().scrollValue=0f;
						
						
						GameObject.Find("GUILeaderboard/Center_Anchor/AllTap/ClipList").GetComponent<UIDraggablePanel>().enabled = (rank_total_num-((nowPaging-1)*25)) >= 12;
						if((rank_total_num-((nowPaging-1)*25)) < 25){ 
							GameObject.Find("GUILeaderboard/Center_Anchor/AllTap/showmorebttn").GetComponent<TweenPosition>().Play(true);
						}
						else{
							GameObject.Find("GUILeaderboard/Center_Anchor/AllTap/showmorebttn").GetComponent<TweenPosition>().Play(false);
						}
					}
				}
				else{
					// A non-"0" code from any of the three list requests is reported under one
					// shared label and ends in goDisconnection.
					FlurryAndroid.onError( "worldSSO 12~14  protocol " , "result_code error " , gameManager.worldSSO.ViewXml("result_code"));
					gameManager.goDisconnection();
				} 
			}catch( Exception e ){
				FlurryAndroid.onError( "worldSSO 12~14  protocol " , "Exception  " , e.ToString() );
				gameManager.goDisconnection();
				Debug.Log (e.ToString()); 
			} 
		}
	}

}

/*
 * Draws a test panel where a person types request values into text fields, fires each WorldSSO
 * call with a button, and sees what comes back. Every OnGUI pass lays out the labels and text
 * fields again and writes the edited text back into the private string fields, so typed values
 * persist between frames. Each button passes a fixed integer plus 23 string arguments to sso.UI,
 * filling only the positions that request uses and sending string.Empty everywhere else. After
 * each call it logs ViewXml("result_code") and ViewXml("result_msg"), and the text area at the
 * bottom mirrors sso.Result_Text on every pass. Start must set sso before OnGUI runs, because
 * every pass reads sso.Result_Text and every button calls through sso.
 */
using UnityEngine;

/// <summary>
/// ExecuteInEditMode makes Unity run this script's callbacks in the editor as well, so the panel is
/// drawn while editing, not only in play mode.
/// </summary>
[ExecuteInEditMode]
public class WorldSSO_test : WorldSSO
{
	/// <summary>
	/// This is the target of every UI, ViewXml and Result_Text access below. It is public, but
	/// Start overwrites whatever was assigned in the Inspector.
	/// </summary>
	public WorldSSO sso;

	/// <summary>
	/// These fields back the text fields and start empty. Each one is replaced by the matching
	/// GUI.TextField result on every pass. An untouched field is sent as string.Empty, so pressing
	/// a button before typing sends empty values in those slots.
	/// </summary>
	private string mb_uid  = string.Empty;
	private string mb_nick = string.Empty;
	private string mb_email= string.Empty;
	private string tm_code = string.Empty;
	private string co_code = string.Empty;
	private string gm_canny = string.Empty;
	/// <summary>
	/// The two item lists are passed exactly as typed, in slots 9 and 10 of GameSaveItem. This
	/// panel does no splitting, counting or validation of them.
	/// </summary>
	private string item_code_array = string.Empty;
	private string item_count_array= string.Empty;
	/// <summary>
	/// Level and rate are labelled "(int)" but stay strings. Nothing here checks that they parse,
	/// and GameSave sends them as typed in slots 13 and 14.
	/// </summary>
	private string level= string.Empty;
	private string rate = string.Empty;
	/// <summary>
	/// r_group is the only field that replaces the fixed "1" in slot 16. It is used by the three
	/// ranking buttons and FirendRankOnline. If it is left empty, those four calls send an empty
	/// group.
	/// </summary>
	private string r_group = string.Empty;
	private string fr_uid  = string.Empty;
	private string up_code = string.Empty;
	private string pd_id   = string.Empty;
	private string up_price= string.Empty;
	private string coin    = string.Empty;
	private string gm_mode = string.Empty;
	/// <summary>
	/// up_num appears beside the "UP-ID :" label and is sent only by Shop-Billing-Check, in the
	/// last (23rd) slot.
	/// </summary>
	private string up_num= string.Empty;
	/// <summary>
	/// t_uid appears beside the "TUID :" label and is sent only by UserTwitterID, in slot 5.
	/// </summary>
	private string t_uid= string.Empty;
	private string it_code= string.Empty;
	private string in_uid = string.Empty;
    private string up_result = string.Empty;
	/// <summary>
	/// The result box starts at y=230, directly below the last input row (row y=210 plus height 20
	/// = 230). It is 300 wide and 500 tall.
	/// </summary>
	private Rect m_text = new Rect(10, 230, 300, 500);

	// Use this for initialization
	void Start ()
	{
		// GetComponent with a type-name string returns a component of that name on this
		// GameObject. This script is itself a WorldSSO_test, so a match exists, and the cast to
		// the base WorldSSO succeeds for it.
		sso = this.GetComponent("WorldSSO_test") as WorldSSO;
	}

	/// <summary>
	/// Unity can call OnGUI several times per frame, once per GUI event such as layout, repaint or
	/// input. Everything here is therefore rebuilt from field state on each pass, not created once.
	/// </summary>
	void OnGUI ()
	{
		// Draw a label for instructions
		GUI.Label(new Rect(10,10,100,20), "UID :");
		// Labels in the left column at x=10 pair by row with the text fields at x=80. The label
		// text does not always match the field name: "TUID :" at y=30 sits beside t_uid and "UP-ID
		// :" at y=190 sits beside up_num.
		GUI.Label(new Rect(10,30,100,20), "TUID :");
		GUI.Label(new Rect(10,50,100,20), "Nick :");
		GUI.Label(new Rect(10,70,100,20), "Email :");
		GUI.Label(new Rect(10,90,100,20), "tm-code :");
		GUI.Label(new Rect(10,110,100,20), "co-code :");
		GUI.Label(new Rect(10,130,100,20), "gm-canny :");
		GUI.Label(new Rect(10,150,100,20), "up-code :");
		GUI.Label(new Rect(10,170,100,20), "up-price :");
		GUI.Label(new Rect(10,190,100,20), "UP-ID :");
		GUI.Label(new Rect(10,210,100,20), "IN-UID :");
		
		// The second label column at x=190 pairs with the text fields at x=290 on the same y. For
		// example, "Coin :" at y=170 sits beside coin.
		GUI.Label(new Rect(190,10,100,20), "ItemCodeArray :");
		GUI.Label(new Rect(190,30,100,20), "ItemCountArray :");
		GUI.Label(new Rect(190,50,100,20), "Level(int) :");
		GUI.Label(new Rect(190,70,100,20), "Rate(int) :");
		GUI.Label(new Rect(190,90,100,20), "Group(Default:1):");
		GUI.Label(new Rect(190,110,100,20), "FUID :");
		GUI.Label(new Rect(190,130,100,20), "it-code :");
		GUI.Label(new Rect(190,150,100,20), "pd-id :");
		GUI.Label(new Rect(190,170,100,20), "Coin :");
		GUI.Label(new Rect(190,190,100,20), "GM-Mode :");
        GUI.Label(new Rect(190, 210, 100, 20), "UP-Result :");

		// Text field for instructions
		mb_uid = GUI.TextField (new Rect (80, 10, 100, 20), mb_uid);
		// GUI.TextField returns the edited string, and assigning it back is what keeps each
		// keystroke. Without the assignment, the field would show the old value again on the next
		// pass.
		t_uid = GUI.TextField (new Rect (80, 30, 100, 20), t_uid);
		mb_nick = GUI.TextField (new Rect (80, 50, 100, 20), mb_nick);
		mb_email = GUI.TextField (new Rect (80, 70, 100, 20), mb_email);
		tm_code = GUI.TextField (new Rect (80, 90, 100, 20), tm_code);
		co_code = GUI.TextField (new Rect (80, 110, 100, 20), co_code);
		gm_canny = GUI.TextField (new Rect (80, 130, 100, 20), gm_canny);
		up_code = GUI.TextField (new Rect (80, 150, 100, 20), up_code);
		up_price = GUI.TextField (new Rect (80, 170, 100, 20), up_price);
		up_num = GUI.TextField (new Rect (80, 190, 100, 20), up_num);
		in_uid = GUI.TextField (new Rect (80, 210, 100, 20), in_uid);
		
		item_code_array = GUI.TextField (new Rect (290, 10, 100, 20), item_code_array);
		item_count_array = GUI.TextField (new Rect (290, 30, 100, 20), item_count_array);
		level = GUI.TextField (new Rect (290, 50, 100, 20), level);
		rate = GUI.TextField (new Rect (290, 70, 100, 20), rate);
		r_group = GUI.TextField (new Rect (290, 90, 100, 20), r_group);
		fr_uid = GUI.TextField (new Rect (290, 110, 100, 20), fr_uid);
		it_code = GUI.TextField (new Rect (290, 130, 100, 20), it_code);
		pd_id = GUI.TextField (new Rect (290, 150, 100, 20), pd_id);
		coin = GUI.TextField (new Rect (290, 170, 100, 20), coin);
		gm_mode = GUI.TextField (new Rect (290, 190, 100, 20), gm_mode);
        up_result = GUI.TextField(new Rect(290, 210, 100, 20), up_result);


		// easy way to explain what type of parameters are needed for each api
		GUI.Label(new Rect(540,10,200,20), "(uid, nick, email)");
		// Parameter hints at x=540 sit on the same y as the button they describe in the x=410
		// column. A 130-wide button at x=410 ends exactly at 540. For example, y=190 pairs
		// GameSave with its six-value hint.
		GUI.Label(new Rect(540,30,200,20), "(uid)");
		GUI.Label(new Rect(540,50,400,20), "(uid, tmcode)");
		GUI.Label(new Rect(540,70,400,20), "(uid)");
		GUI.Label(new Rect(540,90,400,20), "(uid, cocode)");
		GUI.Label(new Rect(540,110,400,20), "(uid, group)");
		GUI.Label(new Rect(540,130,400,20), "(uid, group)");
		GUI.Label(new Rect(540,150,400,20), "(uid, group)");
		GUI.Label(new Rect(540,170,400,20), "(uid)");
		GUI.Label(new Rect(540,190,400,20), "(uid, tmcode, gmcanny, level, rate, coin)");
		GUI.Label(new Rect(540,210,400,20), "(uid, in-uid)");
		GUI.Label(new Rect(540,230,400,20), "(No Parameters)");
		GUI.Label(new Rect(540,250,400,20), "(uid, up-id)");

		// The second hint column at x=830 follows the x=680 button column the same way (680 +
		// width 150 = 830). The y=190 row of this column has no hint because no button sits there.
		GUI.Label(new Rect(830,10,400,20), "(uid, group)");
		GUI.Label(new Rect(830,30,400,20), "(uid, fuid)");
		GUI.Label(new Rect(830,50,400,20), "(uid, it-code)");
		GUI.Label(new Rect(830,70,400,20), "(uid)");
		GUI.Label(new Rect(830,90,400,20), "(uid, up-code, pd-id, up-price, up-result)");
		GUI.Label(new Rect(830,110,400,20), "(uid, itemcodearray, itemcountarray)");
		GUI.Label(new Rect(830,130,400,20), "(uid)");
		GUI.Label(new Rect(830,150,400,20), "(uid, gm-mode)");
		GUI.Label(new Rect(830,170,400,20), "(uid, t-uid)");
		GUI.Label(new Rect(830,210,400,20), "(uid)");
		GUI.Label(new Rect(830,230,400,20), "(uid)");


		// The rows from here down are fixed reference text for filling in the GM-Mode, tm-code,
		// co-code, item-code, pd-id and up-price fields. No call reads these labels.
		GUI.Label(new Rect(330,320,100,20), "GM-Mode");
		GUI.Label(new Rect(470,320,400,20), "100000:Install  110101:Match3 Arcade  110102:Match3 Tilted");
		GUI.Label(new Rect(470,340,400,20), "110201:Bubble Arcade  110202:Bubble Sweep");


		GUI.Label(new Rect(330,360,100,20), "TM-CODE");
		GUI.Label(new Rect(470,360,400,20), "10:ATO  11:MIMI  12:ULY  13:FIZZY  14:NIA  15:OZ");

		GUI.Label(new Rect(330,380,100,20), "CO-CODE");
		GUI.Label(new Rect(470,380,400,20), "1001:ATO  1101:MIMI  1201:ULY  1301:FIZZY  1401:NIA  1501:OZ");

		// Each item-code row shows a six-code range and how the last digit is grouped. Nothing in
		// this class checks it_code or item_code_array against these ranges.
		GUI.Label(new Rect(330,400,130,20), "ITEM CODE : ATO");
		GUI.Label(new Rect(470,400,400,20), "100101 ~ 100106 (Normal: 1~3, Rare:4~5, Unique: 6)");

		GUI.Label(new Rect(330,420,130,20), "ITEM CODE : MIMI");
		GUI.Label(new Rect(470,420,400,20), "110101 ~ 110106 (Normal: 1~3, Rare:4~5, Unique: 6)");

		GUI.Label(new Rect(330,440,130,20), "ITEM CODE : ULY");
		GUI.Label(new Rect(470,440,400,20), "120101 ~ 120106 (Normal: 1~3, Rare:4~5, Unique: 6)");

		GUI.Label(new Rect(330,460,130,20), "ITEM CODE : FIZZY");
		GUI.Label(new Rect(470,460,400,20), "130101 ~ 130106 (Normal: 1~3, Rare:4~5, Unique: 6)");

		GUI.Label(new Rect(330,480,130,20), "ITEM CODE : NIA");
		GUI.Label(new Rect(470,480,400,20), "140101 ~ 140106 (Normal: 1~3, Rare:4~5, Unique: 6)");

		GUI.Label(new Rect(330,500,130,20), "ITEM CODE : OZ");
		GUI.Label(new Rect(470,500,400,20), "150101 ~ 150106 (Normal: 1~3, Rare:4~5, Unique: 6)");

		GUI.Label(new Rect(330,520,100,20), "pd-id");
		GUI.Label(new Rect(470,520,400,20), "oblanix.canimals.80canny/oblanix.canimals.160canny/oblanix.canimals.320canny/oblanix.canimals.960canny/oblanix.canimals.12luckycapsules");

		GUI.Label(new Rect(330,540,100,20), "up-price");
		// The tab characters are part of the displayed string and only affect how the values are
		// spaced in this label.
		GUI.Label(new Rect(470,540,400,20), "\t1.09/\t\t\t\t1.98/\t\t\t\t3.58/\t\t\t\t9.99/\t\t\t\t3.58/");


		// button, use this to call the WorldSSO api
		if (GUI.Button (new Rect (410, 10, 130, 20), "UserCheckSNS") ) {
			
			// Every UI call below uses the same slot layout, by one-based position after the
			// integer: 1 uid, 2 nick, 3 email, 4 gm_mode, 5 t_uid, 6 tm_code, 7 co_code, 8
			// gm_canny, 9 item_code_array, 10 item_count_array, 11 coin, 13 level, 14 rate, 15
			// up_result, 16 group, 17 fr_uid, 18 up_code, 19 pd_id, 20 up_price, 21 it_code, 22
			// in_uid, 23 up_num. Slot 12 is empty in every call. Moving a value into a different
			// slot sends it as a different argument.
			sso.UI(3,
			       mb_uid,
			       mb_nick,
			       mb_email,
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

			
			// Both values are read right after UI returns, so they log whatever ViewXml yields at
			// that moment. The same two-line log follows every button.
			Debug.Log(sso.ViewXml("result_code"));
			Debug.Log(sso.ViewXml("result_msg"));
		}

		
		if (GUI.Button (new Rect (410, 30, 130, 20), "UserEntrance") ) {
			
			// GUI.Button returns true only on the event where the click completes inside its
			// rectangle. So each click issues one UI call, even though OnGUI runs many times.
			sso.UI(6,
			       mb_uid,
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
			
			
			Debug.Log(sso.ViewXml("result_code"));
			Debug.Log(sso.ViewXml("result_msg"));
		}

		if (GUI.Button (new Rect (410, 50, 130, 20), "ThemeChange") ) {
			
			// ThemeChange sends tm_code in slot 6, the same slot GameSave uses for it.
			sso.UI(7,
			       mb_uid,
			       string.Empty,
			       string.Empty,
			       string.Empty,
			       string.Empty,
			       tm_code,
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
			
			Debug.Log(sso.ViewXml("result_code"));
			Debug.Log(sso.ViewXml("result_msg"));
		}

		if (GUI.Button (new Rect (410, 70, 130, 20), "CollectionView") ) {
			
			// This call sends only uid plus the fixed group "1". UserEntrance, RankingView, Shop,
			// UserNetwork, Invite-Check and Shop-Billing-List send the same shape and differ only
			// in their integer.
			sso.UI(8,
			       mb_uid,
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
			
			Debug.Log(sso.ViewXml("result_code"));
			Debug.Log(sso.ViewXml("result_msg"));
		}


		if (GUI.Button (new Rect (410, 90, 130, 20), "ItemView") ) {
			
			// co_code goes in slot 7, and this button is the only one that sends it.
			sso.UI(9,
			       mb_uid,
			       string.Empty,
			       string.Empty,
			       string.Empty,
			       string.Empty,
			       string.Empty,
			       co_code,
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
			
			Debug.Log(sso.ViewXml("result_code"));
			Debug.Log(sso.ViewXml("result_msg"));
		}


		
		if (GUI.Button (new Rect (410, 190, 130, 20), "GameSave") ) {

			// GameSave fills more slots than any other call: uid, tm_code, gm_canny, coin, level,
			// rate and the group "1". Note that gm_canny goes in slot 8 and coin in slot 11, so
			// they are not adjacent.
			sso.UI(10,
			       mb_uid,
			       string.Empty,
			       string.Empty,
			       string.Empty,
			       string.Empty,
			       tm_code,
			       string.Empty,
			       gm_canny,
			       string.Empty,
			       string.Empty,
			       coin,
			       string.Empty,
			       level,
			       rate,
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
			
			Debug.Log(sso.ViewXml("result_code"));
			Debug.Log(sso.ViewXml("result_msg"));
		}



		if (GUI.Button (new Rect (680, 50, 150, 20), "ItemSell") ) {
			
			// ItemSell is written after GameSave but appears in the second column at (680, 50).
			// On-screen position comes only from the rectangle, not from code order. it_code goes
			// in slot 21.
			sso.UI(11,
			       mb_uid,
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
			       it_code,
			       string.Empty,
			       string.Empty
			       );
			
			Debug.Log(sso.ViewXml("result_code"));
			Debug.Log(sso.ViewXml("result_msg"));
		}



		
		if (GUI.Button (new Rect (410, 110, 130, 20), "RankingToday") ) {
			
			// The three ranking buttons differ only in their integer, and each sends r_group in
			// slot 16.
			sso.UI(12,
			       mb_uid,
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
			       r_group,
			       string.Empty,
			       string.Empty,
			       string.Empty,
			       string.Empty,
			       string.Empty,
			       string.Empty,
			       string.Empty
			       );
			
			Debug.Log(sso.ViewXml("result_code"));
			Debug.Log(sso.ViewXml("result_msg"));
		}

		
		if (GUI.Button (new Rect (410, 130, 130, 20), "RankingWeek") ) {
			
			sso.UI(13, 
			       mb_uid,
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
			       r_group,
			       string.Empty,
			       string.Empty,
			       string.Empty,
			       string.Empty,
			       string.Empty,
			       string.Empty,
			       string.Empty
			       );
			
			Debug.Log(sso.ViewXml("result_code"));
			Debug.Log(sso.ViewXml("result_msg"));
		}
		
		if (GUI.Button (new Rect (410, 150, 130, 20), "RankingAll") ) {
			
			sso.UI(14,
			       mb_uid,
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
			       r_group,
			       string.Empty,
			       string.Empty,
			       string.Empty,
			       string.Empty,
			       string.Empty,
			       string.Empty,
			       string.Empty
			       );
			
			Debug.Log(sso.ViewXml("result_code"));
			Debug.Log(sso.ViewXml("result_msg"));
		}
		
		if (GUI.Button (new Rect (410, 170, 130, 20), "RankingView") ) {
			
			// Unlike the other ranking buttons, RankingView sends the fixed "1" instead of
			// r_group, which matches its "(uid)" hint.
			sso.UI(26,
			       mb_uid,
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
			
			Debug.Log(sso.ViewXml("result_code"));
			Debug.Log(sso.ViewXml("result_msg"));
		}


		if (GUI.Button (new Rect (680, 10, 150, 20), "FirendRankOnline") ) {
			
			// FirendRankOnline also sends r_group in slot 16, which matches its "(uid, group)"
			// hint.
			sso.UI(16,
			       mb_uid,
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
			       r_group,
			       string.Empty,
			       string.Empty,
			       string.Empty,
			       string.Empty,
			       string.Empty,
			       string.Empty,
			       string.Empty
			       );
			
			Debug.Log(sso.ViewXml("result_code"));
			Debug.Log(sso.ViewXml("result_msg"));
		}



		if (GUI.Button (new Rect (680, 30, 150, 20), "FirendCollection") ) {
			
			// fr_uid goes in slot 17, right after the fixed group "1", and only this button sends
			// it.
			sso.UI(18,
			       mb_uid,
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
			       fr_uid,
			       string.Empty,
			       string.Empty,
			       string.Empty,
			       string.Empty,
			       string.Empty,
			       string.Empty
			       );
			
			Debug.Log(sso.ViewXml("result_code"));
			Debug.Log(sso.ViewXml("result_msg"));
		}
		
		if (GUI.Button (new Rect (680, 70, 150, 20), "Shop") ) {
			
			sso.UI(19,
			       mb_uid,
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
			
			Debug.Log(sso.ViewXml("result_code"));
			Debug.Log(sso.ViewXml("result_msg"));
		}
		
		if (GUI.Button (new Rect (680, 90, 150, 20), "UserPayment") ) {
			
			// UserPayment sends up_result in slot 15, before the group slot, and then up_code,
			// pd_id and up_price in slots 18 to 20. Its hint lists up-result last, so the hint
			// order is not the slot order.
			sso.UI(20,
			       mb_uid,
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
			       up_result,
			       "1",
			       string.Empty,
			       up_code,
			       pd_id,
			       up_price,
			       string.Empty,
			       string.Empty,
			       string.Empty
			       );
			
			Debug.Log(sso.ViewXml("result_code"));
			Debug.Log(sso.ViewXml("result_msg"));
		}

		if (GUI.Button (new Rect (680, 130, 150, 20), "UserNetwork") ) {
			
			sso.UI(21,
			       mb_uid,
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
			
			Debug.Log(sso.ViewXml("result_code"));
			Debug.Log(sso.ViewXml("result_msg"));
		}

		if (GUI.Button (new Rect (680, 150, 150, 20), "UserNetworkCanny") ) {
			
			// gm_mode goes in slot 4, which no other button uses.
			sso.UI(22,
			       mb_uid,
			       string.Empty,
			       string.Empty,
			       gm_mode,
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
			
			Debug.Log(sso.ViewXml("result_code"));
			Debug.Log(sso.ViewXml("result_msg"));
		}


		
		if (GUI.Button (new Rect (680, 110, 150, 20), "GameSaveItem") ) {
			
			// The two typed item lists go in slots 9 and 10 together, with the group fixed at "1".
			sso.UI(23,
			       mb_uid,
			       string.Empty,
			       string.Empty,
			       string.Empty,
			       string.Empty,
			       string.Empty,
			       string.Empty,
			       string.Empty,
			       item_code_array,
			       item_count_array,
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
			
			Debug.Log(sso.ViewXml("result_code"));
			Debug.Log(sso.ViewXml("result_msg"));
		}
		
		if (GUI.Button (new Rect (680, 170, 150, 20), "UserTwitterID") ) {
			
			// t_uid goes in slot 5, which only this button fills.
			sso.UI(24,
			       mb_uid,
			       string.Empty,
			       string.Empty,
			       string.Empty,
			       t_uid,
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

			Debug.Log(sso.ViewXml("result_code"));
			Debug.Log(sso.ViewXml("result_msg"));
		}
		
		if (GUI.Button (new Rect (410, 210, 130, 20), "FB-invite") ) {
			
			// in_uid goes in slot 22, which only this button fills.
			sso.UI(27,
			       mb_uid,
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
			       in_uid,
			       string.Empty
			       );
			
			Debug.Log(sso.ViewXml("result_code"));
			Debug.Log(sso.ViewXml("result_msg"));
		}
		
		if (GUI.Button (new Rect (680, 210, 150, 20), "Invite-Check") ) {
			
			sso.UI(28,
			       mb_uid,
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
			
			Debug.Log(sso.ViewXml("result_code"));
			Debug.Log(sso.ViewXml("result_msg"));
		}

		if (GUI.Button (new Rect (410, 230, 130, 20), "OffLine-Mbkey") ) {
			
			// This is the only call that leaves slot 1 empty. It sends nothing but the group "1",
			// which matches its "(No Parameters)" hint.
			sso.UI(29,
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
			
			Debug.Log(sso.ViewXml("result_code"));
			Debug.Log(sso.ViewXml("result_msg"));
		}


		if (GUI.Button (new Rect (680, 230, 150, 20), "Shop-Billing-List") ) {
			
			sso.UI(30,
			       mb_uid,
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
			
			Debug.Log(sso.ViewXml("result_code"));
			Debug.Log(sso.ViewXml("result_msg"));
		}

		if (GUI.Button (new Rect (410, 250, 130, 20), "Shop-Billing-Check") ) {
			
			// up_num goes in slot 23, the last one, which only this button fills.
			sso.UI(31, 
			       mb_uid,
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
			       up_num
			       );
			
			Debug.Log(sso.ViewXml("result_code"));
			Debug.Log(sso.ViewXml("result_msg"));
		}
		
		// The text area is drawn last on every pass from sso.Result_Text. Its return value is
		// discarded, so anything typed into the box is replaced by Result_Text on the next pass.
		GUI.TextArea (m_text, sso.Result_Text);

	}
}

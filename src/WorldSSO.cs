/*
 * Sends game requests to a server as POST forms and reads values out of the XML reply. UI picks
 * the request by mode number, fills a form and remembers which XML element to read, then Download
 * sends it and LoadXml copies that element's child nodes into the shared values dictionary.
 * ViewXml, text2array and tryToParse read those stored strings and turn them into arrays or
 * numbers. Calls are meant to run in order: UI first, then ViewXml.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

public class WorldSSO : MonoBehaviour {
	
	public const string URL = "https://www.dozer-server.example/cw_dozer/index.php";
	public const string MODE3 = "user_check_sns";
	public const string MODE24 = "user_twitterid";
	public const string MODE6 = "user_entrance";
	public const string MODE7 = "theme_change";
	public const string MODE8 = "collection_view";
	public const string MODE9 = "item_view";
	public const string MODE10 = "game_save";
	public const string MODE23 = "game_save_item";
	public const string MODE11 = "user_item_sell";
	public const string MODE26 = "ranking_view";
	public const string MODE12 = "ranking_today";
	public const string MODE13 = "ranking_week";
	public const string MODE14 = "ranking_all";
	public const string MODE16 = "friend_ranking_online";
	public const string MODE18 = "friend_collection";
	public const string MODE19 = "shop";
	public const string MODE20 = "user_payment_log";
	public const string MODE21 = "user_network";
	public const string MODE22 = "user_network_canny";
	public const string MODE27 = "facebook_user_invite";
	public const string MODE28 = "invite_check";
	public const string MODE29 = "offline_mbkey"; //캔기를 소모해 오프라인 세션을 시작함
	public const string MODE30 = "shop_billing_list"; //캔기 결제하기 상품정보 리스트
	public const string MODE31 = "shop_billing_check"; //캔기 결제하기 유효확인

	public const int DEFAULT = 0;

	/// <summary>
	/// elemList, content and array keep the results of the most recent parse or split until the
	/// next call replaces them.
	/// </summary>
	public XmlNodeList elemList;
	public XmlNodeList content;
	public string[] array;
	
	public XmlDocument xmlDoc = new XmlDocument();
	
	/// <summary>
	/// Holds the raw response text after a successful request, the error message after a failed
	/// one, or "Loading..." while waiting.
	/// </summary>
	public string Result_Text = string.Empty;
	//UI = 페이지별 정보값
	
	public string el_name = string.Empty;
	public string result = string.Empty;
	/// <summary>
	/// Only the first character is used as the separator.
	/// </summary>
	public string Token = ",";

	/// <summary>
	/// The same values dictionary is added to this list on every successful parse, so each entry,
	/// including info[0], is one shared dictionary.
	/// </summary>
	public List<Dictionary<string, string>> info = new List<Dictionary<string, string>>();
	public Dictionary<string, string> values = new Dictionary<string, string>();
	
	/// <summary>
	/// The result parameter hides the result field inside this method and is sent only as up_result
	/// for mode 20.
	/// </summary>
	public void UI(int mode, string uid = "", string nick = "", string email = "", string gmmode = "", string tuid = "", string tmcode = "",
				   string cocode = "", string gmcanny = "", string itemcode = "", string itemcount = "", string coin = "", string suid = "",
				   string level = "", string rate = "", string result = "", string r_group = "1", string fuid = ""
				   , string up_code = "", string pd_id = "", string up_price = "", string it_code = "", string inuid = "", string num = ""
				   ) {
		// 폼을 생성
		WWWForm form = new WWWForm();
		
		// A mode with no case here sends an empty form and keeps el_name from the previous call,
		// so the reply is read under the old element name.
		switch (mode) {
		case 3:
			form.AddField("mode", MODE3);
			form.AddField("mb_uid", uid);	//페이스북 uid == 기본 uid
			form.AddField("mb_nick", nick);
			form.AddField("mb_email", email);
			el_name = MODE3;
			break;
		case 6:
			form.AddField("mode", MODE6); //맵 페이지에 정보값
			form.AddField("mb_uid", uid);	//fall, 테마정보, 캔 셋팅, 캔기, 캔기 플러스/마이너스 시간
			el_name = MODE6;
			break;
		case 7:
			form.AddField("mode", MODE7); //테마 체인지
			form.AddField("mb_uid", uid);	
			form.AddField("tm_code", tmcode);	
			el_name = MODE7;
			break;
		case 8:
			form.AddField("mode", MODE8); //컬렉션 페이지
			form.AddField("mb_uid", uid);	//리스트
			el_name = MODE8;
			break;
		case 9:
			form.AddField("mode", MODE9); //아이템 팝업
			form.AddField("mb_uid", uid);	
			form.AddField("co_code", cocode);	
			el_name = MODE9;
			break;
		case 10:
			form.AddField("mode", MODE10); //게임 정보 저장
			form.AddField("mb_uid", uid);
			form.AddField("tm_code", tmcode);
			form.AddField("gm_canny", gmcanny);
			form.AddField("du_coin", coin);
			form.AddField("du_level", level);
			form.AddField("du_score", rate);
			el_name = MODE10;
			break;
		case 11:
			form.AddField("mode", MODE11); //판매 팝업
			form.AddField("mb_uid", uid);
			form.AddField("it_code", it_code);	
			el_name = MODE11;
			break;
		case 12:
			form.AddField("mode", MODE12); //오늘 랭킹
			form.AddField("mb_uid", uid);
			// r_group defaults to "1" when the caller leaves it out.
			form.AddField("ranking_group", r_group);
			el_name = MODE12;
			break;
		case 13:
			form.AddField("mode", MODE13); //이번주 랭킹
			form.AddField("mb_uid", uid);
			form.AddField("ranking_group", r_group);
			el_name = MODE13;
			break;
		case 14:
			form.AddField("mode", MODE14); //전체 랭킹
			form.AddField("mb_uid", uid);
			form.AddField("ranking_group", r_group);
			el_name = MODE14;
			break;		
		case 16:
			form.AddField("mode", MODE16); //친구 온라인 랭킹
			form.AddField("mb_uid", uid);
			form.AddField("ranking_group", r_group);
			el_name = MODE16;
			break;
		case 18:
			form.AddField("mode", MODE18); //친구 아이템 팝업
			form.AddField("mb_uid", uid);
			form.AddField("fr_uid", fuid);
			el_name = MODE18;
			break;
		case 19:
			form.AddField("mode", MODE19); //상점 리스트
			form.AddField("mb_uid", uid);
			el_name = MODE19;
			break;
		case 20:
			form.AddField("mode", MODE20); //캔기 상점 구매
			form.AddField("mb_uid", uid);
			form.AddField("up_code", up_code);
			form.AddField("pd_id", pd_id);
			form.AddField("up_price", up_price);
			form.AddField("up_result", result);
			el_name = MODE20;
			break;
		case 21:
			form.AddField("mode", MODE21); //접속자 퍼스트 체크
			form.AddField("mb_uid", uid);
			el_name = MODE21;
			break;
		case 22:
			form.AddField("mode", MODE22);  //캔기 획득/소모
			form.AddField("mb_uid", uid);
			form.AddField("gm_mode", gmmode); //break infinite
			el_name = MODE22;
			break;
		case 23:
			form.AddField("mode", MODE23); //게임 리원드 
			form.AddField("mb_uid", uid);
			// The code and count lists go out as whole strings, exactly as the caller built them.
			form.AddField("item_code_array", itemcode);
			form.AddField("item_count_array", itemcount);
			el_name = MODE23;
			break;
		case 24:
			form.AddField("mode", MODE24);
			form.AddField("mb_uid", uid);
			form.AddField("mb_tuid", tuid); //팔로워 id
			el_name = MODE24;
			break;
		case 26:
			form.AddField("mode", MODE26); //랭킹 보상(3위 안에)
			form.AddField("mb_uid", uid);
			el_name = MODE26;
			break;
		case 27:
			form.AddField("mode", MODE27); //페이스북 친구 초대
			form.AddField("mb_uid", uid);
			form.AddField("in_uid", inuid); //초대 패이스북 id
			el_name = MODE27;
			break;
		case 28:
			form.AddField("mode", MODE28); //초대 수락
			form.AddField("mb_uid", uid);
			el_name = MODE28;
			break;
		case 29:
			// This is the only mode that sends no mb_uid.
			form.AddField("mode", MODE29); //게임 시작시 오프라인 세션을 시작한 것을 알림, 캔기소모
			el_name = MODE29;
			break;
		case 30:
			form.AddField("mode", MODE30); //캔기 결제 상품 정보 리스트
			form.AddField("mb_uid", uid);
			el_name = MODE30;
			break;
		case 31:
			form.AddField("mode", MODE31); //캔기 결제 확인
			form.AddField("mb_uid", uid);
			form.AddField("num", num);
			el_name = MODE31;
			break;
		}
		// 다운로드
		Download(form);
	}

	// URL에서 다운로드
	// (파라미터는 WWW 클래스, WWWForm 클래스로 다른 URL처럼 다운로드)
	public void Download(WWWForm form) {
		// A "ServerURL" value saved in PlayerPrefs overrides the built-in URL.
		WWW w = new WWW(PlayerPrefs.GetString("ServerURL", URL), form);
		// Loops until the request finishes, so UI returns only after the reply has been read into
		// values.
		while (!w.isDone) {
			Result_Text = "Loading...";
		}
		if (w.error != null) {
			Result_Text = w.error;
			// A failed request empties values, so ViewXml then finds no keys.
			values.Clear();
		} else {
			Result_Text = w.text;
			LoadXml(w, el_name); //순환 로직 돌리기
		}
	}
	
	// XML 해석 (함수화)
	public void LoadXml(WWW w, string el_name) {
		// With no resolver, the parser does not fetch external resources that the reply refers to.
		xmlDoc.XmlResolver = null;
		xmlDoc.LoadXml(w.text);
		// Only elements whose tag equals the mode string chosen in UI are read.
		elemList = xmlDoc.GetElementsByTagName(el_name);
		foreach(XmlNode addnode in elemList) {
			content = addnode.ChildNodes;
			foreach(XmlNode cn in content) {
				// Later nodes overwrite earlier ones with the same name, and keys from earlier
				// replies stay unless a new reply overwrites them.
				values[cn.Name] = cn.InnerText;
			}
		}
		info.Add(values); }

	public string ViewXml(string element) { //사용하고자 하는 함수다.
		// Throws if no request has parsed yet, because info is empty; returns null when the key is
		// missing. For example, after a reply with coin 120, ViewXml("coin") gives "120".
		info[0].TryGetValue(element, out result);
		return result;
	}

	public string[] text2array(string text) { //문자열을 배열로 만들기 (toucher 캔기색)
		// With the default comma, "3,0,7" becomes ["3","0","7"], and an empty string gives one
		// empty element.
		array = text.Split(Token[0]);
		return array;
	}

	public int tryToParse(string value) { //문자열을 숫자로 (코인들)
		int result;
		bool success = int.TryParse(value, out result);
		// Any text that is not a whole int, such as "12a", an empty string or null, gives 0.
		if(!success) result = 0;
		return result;
	}
}

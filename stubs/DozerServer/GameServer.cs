// Stand-in for the game's server: answers the POSTs of WorldSSO to /cw_dozer/index.php with an XML
// document whose element named as the request's mode holds one child per field. Members live in
// memory. Purchases are unpaid: one is pending only when a caller in the same process adds it.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Web;
using System.Xml;
using System.Xml.Linq;

namespace DozerServer {

	public class Member {
		public string uid, nick, email;
		public int theme = 10, canny = 50, coin = 5, level = 1, score = 0;
		public Dictionary<int, int> items = new Dictionary<int, int>();
	}

	public class Purchase {
		public int num;
		public string uid, productId, date;
		public bool done;
	}

	public class GameServer {
		static readonly int[,] itemKind = {
			{1, 1, 3, 2, 2, 1}, {1, 1, 1, 2, 2, 3}, {1, 1, 1, 2, 2, 3},
			{1, 1, 1, 2, 2, 3}, {1, 1, 1, 2, 2, 3}, {1, 1, 1, 2, 2, 3}};
		static readonly string[] answeredAsDone = {"collection_view", "item_view", "friend_ranking_online", "friend_collection",
			"shop", "user_payment_log", "user_network", "user_network_canny", "user_twitterid", "offline_mbkey"};

		public Dictionary<string, Member> members = new Dictionary<string, Member>();
		public HashSet<string> invited = new HashSet<string>();
		public List<Purchase> purchases = new List<Purchase>();
		HttpListener listener;

		public string Url { get; private set; }

		public void Start(int port) {
			Url = "http://127.0.0.1:" + port + "/cw_dozer/index.php";
			listener = new HttpListener();
			listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
			listener.Start();
			new Thread(Serve) { IsBackground = true }.Start();
		}

		public void Stop() {
			listener.Close();
		}

		/// <summary>A pending purchase of that product for the member; its number comes back.</summary>
		public int AddPurchase(string uid, string productId) {
			lock (this) {
				Purchase p = new Purchase { num = purchases.Count + 1, uid = uid, productId = productId, date = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") };
				purchases.Add(p);
				return p.num;
			}
		}

		void Serve() {
			while (listener.IsListening) {
				HttpListenerContext context;
				try {
					context = listener.GetContext();
				} catch (Exception) {
					return;
				}
				byte[] body = Encoding.UTF8.GetBytes("not found");
				context.Response.StatusCode = 404;
				if (context.Request.HttpMethod == "POST" && context.Request.Url.AbsolutePath == "/cw_dozer/index.php") {
					string form = new StreamReader(context.Request.InputStream).ReadToEnd();
					lock (this) body = Encoding.UTF8.GetBytes(Answer(HttpUtility.ParseQueryString(form)));
					context.Response.StatusCode = 200;
					context.Response.ContentType = "text/xml; charset=utf-8";
				}
				context.Response.OutputStream.Write(body, 0, body.Length);
				context.Response.Close();
			}
		}

		public string Answer(NameValueCollection form) {
			string mode = form["mode"] ?? string.Empty;
			string uid = form["mb_uid"] ?? string.Empty;
			List<KeyValuePair<string, object>> fields = new List<KeyValuePair<string, object>>();
			int code = Handle(mode, uid, form, fields);
			XElement answer = new XElement(XmlConvert.EncodeLocalName(mode.Length > 0 ? mode : "none"),
				new XElement("result_code", code), new XElement("result_msg", code == 0 ? "ok" : code == 99 ? "already a member" : code == 9 ? "unknown mode" : "failed"),
				fields.Select(f => new XElement(f.Key, f.Value)));
			return new XDocument(new XElement("dozer", answer)).ToString();
		}

		int Handle(string mode, string uid, NameValueCollection form, List<KeyValuePair<string, object>> fields) {
			Member m;
			members.TryGetValue(uid, out m);
			if (mode == "user_check_sns") {
				if (uid.Length == 0) return 1;
				if (m != null) return 99;
				members[uid] = new Member { uid = uid, nick = form["mb_nick"] ?? "", email = form["mb_email"] ?? "" };
				Add(fields, "invite_result", invited.Contains(uid) ? 1 : 0);
				return 0;
			}
			if (answeredAsDone.Contains(mode)) return 0;
			string[] known = {"user_entrance", "game_save", "theme_change", "game_save_item", "user_item_sell", "ranking_today", "ranking_week",
				"ranking_all", "ranking_view", "facebook_user_invite", "invite_check", "shop_billing_list", "shop_billing_check"};
			if (!known.Contains(mode)) return 9;
			if (m == null) return 1;
			switch (mode) {
			case "user_entrance":
				Add(fields, "user_theme", m.theme, "user_canny", m.canny, "user_coin", m.coin, "user_game_level", m.level, "user_achv_rate", m.score);
				for (int i = 0; i < 6; i++) {
					int owned = Enumerable.Range(0, 6).Count(j => Count(m, ItemCode(i, j)) > 0);
					Add(fields, "collection" + (i + 1), (1001 + 100 * i) + ",Collection " + (i + 1) + "," + owned);
				}
				for (int i = 0; i < 6; i++) {
					for (int j = 0; j < 6; j++) {
						int kind = itemKind[i, j];
						Add(fields, "item_list" + (j + 1 + i * 6), ItemCode(i, j) + ",Item " + ItemCode(i, j) + "," + kind + "," + (kind == 1 ? 10 : kind == 2 ? 50 : 100)
							+ "," + Count(m, ItemCode(i, j)) + ",Found in the capsules");
					}
				}
				break;
			case "game_save":
				Store(form["tm_code"], ref m.theme);
				Store(form["gm_canny"], ref m.canny);
				Store(form["du_coin"], ref m.coin);
				Store(form["du_level"], ref m.level);
				Store(form["du_score"], ref m.score);
				break;
			case "theme_change":
				Store(form["tm_code"], ref m.theme);
				break;
			case "game_save_item":
				string[] codes = (form["item_code_array"] ?? "").Split(',');
				string[] counts = (form["item_count_array"] ?? "").Split(',');
				for (int i = 0; i < codes.Length && i < counts.Length; i++) {
					int itemCode, count;
					if (int.TryParse(codes[i], out itemCode) && int.TryParse(counts[i], out count)) m.items[itemCode] = Count(m, itemCode) + count;
				}
				break;
			case "user_item_sell":
				int sold;
				if (int.TryParse(form["it_code"], out sold) && Count(m, sold) > 0) m.items[sold]--;
				break;
			case "ranking_today":
			case "ranking_week":
			case "ranking_all":
				int page;
				if (!int.TryParse(form["ranking_group"], out page) || page < 1) page = 1;
				Add(fields, "ranking_total_" + mode.Substring(8), members.Count);
				List<Member> ranked = Ranked();
				for (int i = 0; i < 25 && (page - 1) * 25 + i < ranked.Count; i++) {
					Member r = ranked[(page - 1) * 25 + i];
					Add(fields, "ranking" + (i + 1), r.uid + "," + r.nick + "," + r.canny);
				}
				break;
			case "ranking_view":
				int place = Ranked().IndexOf(m) + 1;
				Add(fields, "friend_ranking", place, "world_ranking", place);
				break;
			case "facebook_user_invite":
				invited.Add(form["in_uid"] ?? "");
				break;
			case "invite_check":
				invited.Remove(uid);
				break;
			case "shop_billing_list":
				List<Purchase> pending = purchases.Where(p => p.uid == uid && !p.done).ToList();
				Add(fields, "totalcount", pending.Count);
				for (int i = 0; i < pending.Count; i++) Add(fields, "list" + i, pending[i].num + "," + pending[i].productId + "," + pending[i].date);
				break;
			case "shop_billing_check":
				Purchase bought = purchases.FirstOrDefault(p => p.uid == uid && !p.done && p.num.ToString() == form["num"]);
				if (bought == null) return 1;
				bought.done = true;
				break;
			}
			return 0;
		}

		static int ItemCode(int collection, int item) {
			return 100101 + 10000 * collection + item;
		}

		static int Count(Member m, int itemCode) {
			int count;
			return m.items.TryGetValue(itemCode, out count) ? count : 0;
		}

		List<Member> Ranked() {
			return members.Values.OrderByDescending(r => r.canny).ThenBy(r => r.uid, StringComparer.Ordinal).ToList();
		}

		static void Store(string text, ref int value) {
			int parsed;
			if (int.TryParse(text, out parsed)) value = parsed;
		}

		static void Add(List<KeyValuePair<string, object>> fields, params object[] pairs) {
			for (int i = 0; i + 1 < pairs.Length; i += 2) fields.Add(new KeyValuePair<string, object>((string)pairs[i], pairs[i + 1]));
		}
	}
}

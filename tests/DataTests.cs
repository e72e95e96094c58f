/*
 * Drives the server test console scene, the in-process server's answers, WorldSSO's number parsing
 * and failed requests, and the save files, checking each through trace lines, XML answers or
 * values read back. Every test opens a Game, which gives it a fresh data folder. Game(true) also
 * starts the server on a free local port; without it the server URL names a port nothing listens
 * on, so requests fail. Save-file tests write through one object and read through a new one, so a
 * pass means the value went through the file.
 */
using System;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Jobs 22 and 23: the server test console and the save files; the rules they rest on.</summary>
public class DataTests {

	[Fact]
	public void ServerTestConsole_TypedFieldsAndButtonsSendRequestsAndLogResults() {
		using (Game game = new Game(true)) {
			Engine.LoadScene("WorldSSO_test");
			Engine.RunFrames(1);
			// A click ends with two trace lines, the result code first, so the later checks read
			// the line at Count - 2.
			Engine.TypeGui("UID", "c1");
			Engine.TypeGui("Nick", "Cora");
			Engine.ClickGui("UserCheckSNS");
			// Skip(Count - 2) keeps only the last two trace lines: code 0, then ok. After that the
			// server holds member c1 with the typed nick.
			Assert.Equal(new[] {"log 0", "log ok"}, Engine.lines.Skip(Engine.lines.Count - 2));
			Assert.Equal("Cora", game.server.members["c1"].nick);
			// Checking the same uid a second time gives code 99 instead of 0.
			Engine.ClickGui("UserCheckSNS");
			Assert.Equal("log 99", Engine.lines[Engine.lines.Count - 2]);
			Engine.TypeGui("gm-canny", "77");
			Engine.TypeGui("Level(int)", "4");
			// GameSave sends the typed canny and level, and UserEntrance reads them back, so 77
			// and 4 come from the server's answer rather than from the form; Result_Text keeps the
			// raw XML.
			Engine.ClickGui("GameSave");
			Engine.ClickGui("UserEntrance");
			WorldSSO sso = Game.Get<WorldSSO_test>().sso;
			Assert.Equal(new[] {"77", "4"}, new[] {sso.ViewXml("user_canny"), sso.ViewXml("user_game_level")});
			Assert.Contains("<user_canny>77</user_canny>", sso.Result_Text);
			Engine.ClickGui("Shop");
			Assert.Equal("log 0", Engine.lines[Engine.lines.Count - 2]);
			Engine.TypeGui("UID", "nobody");
			// Ranking for a uid the server does not know gives code 1.
			Engine.ClickGui("RankingToday");
			Assert.Equal("log 1", Engine.lines[Engine.lines.Count - 2]);
		}
	}

	[Fact]
	public void Server_RanksMostCannyFirst_BillsOnlyAddedPurchasesOnce() {
		using (Game game = new Game(true)) {
			WorldSSO sso = new GameObject("sso").AddComponent<WorldSSO>();
			// Mode 3 puts a, b and c on the server with upper-case nicks; the ranking order below
			// comes from the later calls.
			foreach (string uid in new[] {"a", "b", "c"}) sso.UI(3, uid, uid.ToUpper());
			sso.UI(10, "b", "", "", "", "", "10", "", "90");
			sso.UI(12, "a");
			// After mode 10 for b the rows read b 90, a 50, c 50: b leads and the tie keeps a
			// ahead of c, while ranking_total_today counts all three.
			Assert.Equal(new[] {"3", "b,B,90", "a,A,50", "c,C,50"}, new[] {"ranking_total_today", "ranking1", "ranking2", "ranking3"}.Select(sso.ViewXml));
			sso.UI(30, "a");
			Assert.Equal("0", sso.ViewXml("totalcount"));
			// Mode 30 lists none of a's purchases before AddPurchase and one after, whose list0
			// starts with the returned number and the product id.
			int num = game.server.AddPurchase("a", "oblanix.canimals.80canny");
			sso.UI(30, "a");
			Assert.Equal("1", sso.ViewXml("totalcount"));
			Assert.StartsWith(num + ",oblanix.canimals.80canny,", sso.ViewXml("list0"));
			sso.UI(31, "a", num: num.ToString());
			Assert.Equal("0", sso.ViewXml("result_code"));
			// The second mode-31 call with the same number answers 1 instead of 0, so a purchase
			// is settled only once.
			sso.UI(31, "a", num: num.ToString());
			Assert.Equal("1", sso.ViewXml("result_code"));
			Assert.Equal("9", XmlAnswer(game, "no_such_mode"));
		}
	}

	/// <summary>
	/// Sends a request carrying only a mode and returns the first result_code in the XML answer; an
	/// unknown mode answers 9.
	/// </summary>
	static string XmlAnswer(Game game, string mode) {
		System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
		doc.LoadXml(game.server.Answer(new NameValueCollection {{"mode", mode}}));
		return doc.GetElementsByTagName("result_code")[0].InnerText;
	}

	[Fact]
	public void WorldSSO_ParsesNumbersAndAFailedRequestKeepsTheError() {
		using (new Game()) {
			WorldSSO sso = new GameObject("sso").AddComponent<WorldSSO>();
			// Text that is not a whole number, null included, parses to 0.
			Assert.Equal(new[] {12, 0, 0}, new[] {sso.tryToParse("12"), sso.tryToParse("x"), sso.tryToParse(null)});
			// No server listens here, so the request fails: Result_Text holds an error message
			// with no XML in it, and ViewXml throws ArgumentOutOfRangeException.
			sso.UI(6, "m1");
			Assert.NotEqual(string.Empty, sso.Result_Text);
			Assert.DoesNotContain("<", sso.Result_Text);
			Assert.Throws<ArgumentOutOfRangeException>(() => sso.ViewXml("result_code"));
		}
	}

	[Fact]
	public void SaveFiles_RoundTripOnlineAndOfflineApart() {
		using (Game game = new Game()) {
			SignOnData signOn = new SignOnData();
			signOn.mb_uid = "u5";
			signOn.mb_kind = 1;
			signOn.isreward = true;
			signOn.FacebookTime = new DateTime(2026, 5, 4, 3, 2, 1);
			signOn.saveInfo();
			// Only the kind 1 file is written, so kind 0 must still read its starting values
			// further down.
			Game.SaveGame(1, g => { g.myCoin = 12; g.myLevel = 9; g.myGameScore = 33; g.isHowto = true; g.myLastTime = new DateTime(2026, 1, 2, 3, 4, 5); });
			ItemData items = new ItemData(1);
			items.arr_myCollectionItemCount[5, 5] = 1;
			items.arr_myGotchaCoinCount[2] = 1;
			items.arr_myItemCoinCount[9] = 1;
			items.saveItemInfo();
			CollectionData collection = new CollectionData(1);
			collection.arr_myItemCount[3, 1] = 4;
			collection.saveCollectionInfo();

			SignOnData signOnBack = new SignOnData();
			// A fresh SignOnData reads each value, so a match means it went through the saved
			// file, with the time kept to the second.
			Assert.Equal(new object[] {"u5", 1, true, signOn.FacebookTime}, new object[] {signOnBack.mb_uid, signOnBack.mb_kind, signOnBack.isreward, signOnBack.FacebookTime});
			GameData online = new GameData(1), offline = new GameData(0);
			Assert.Equal(new object[] {12, 9, 33, true, new DateTime(2026, 1, 2, 3, 4, 5)}, new object[] {online.myCoin, online.myLevel, online.myGameScore, online.isHowto, online.myLastTime});
			// Kind 0 was never saved, so it reads 50 coins, level 1 and isHowto false.
			Assert.Equal(new object[] {50, 1, false}, new object[] {offline.myCoin, offline.myLevel, offline.isHowto});
			ItemData itemsBack = new ItemData(1);
			Assert.Equal(new[] {1, 1, 1}, new[] {itemsBack.arr_myCollectionItemCount[5, 5], itemsBack.arr_myGotchaCoinCount[2], itemsBack.arr_myItemCoinCount[9]});
			Assert.Equal(0, new ItemData(0).arr_myItemCoinCount[9]);
			CollectionData collectionBack = new CollectionData(1);
			// A count of 4 for one item under index 3 reads back as 1 in
			// arr_collectionItemCount[3].
			Assert.Equal(new[] {4, 1}, new[] {collectionBack.arr_myItemCount[3, 1], collectionBack.arr_collectionItemCount[3]});
			Assert.Equal(0, new CollectionData(0).arr_myItemCount[3, 1]);
			// An offline file gone missing on its own is made anew with the starting values.
			foreach (string file in new[] {"offlineGameData02.xml", "offlineItemData01.xml", "offlineCollectionData02.xml"}) File.Delete(Path.Combine(game.data, file));
			Assert.Equal(50, new GameData(0).myCoin);
			Assert.Equal(0, new ItemData(0).arr_myItemCoinCount[9]);
			Assert.Equal(0, new CollectionData(0).arr_myItemCount[3, 1]);
		}
	}

	[Fact]
	public void SaveFiles_DatesReadBackUnderAnotherCulture() {
		using (new Game()) {
			CultureInfo culture = CultureInfo.CurrentCulture;
			try {
				// The files are written under de-DE, whose date format differs from en-US, and
				// then read under both cultures.
				CultureInfo.CurrentCulture = new CultureInfo("de-DE");
				SignOnData signOn = new SignOnData();
				signOn.FacebookTime = new DateTime(2026, 12, 13, 14, 15, 16);
				signOn.saveInfo();
				Game.SaveGame(0, g => g.myLastTime = signOn.FacebookTime);
				foreach (string name in new[] {"en-US", "de-DE"}) {
					CultureInfo.CurrentCulture = new CultureInfo(name);
					Assert.Equal(signOn.FacebookTime, new SignOnData().FacebookTime);
					Assert.Equal(signOn.FacebookTime, new GameData(0).myLastTime);
				}
			} finally {
				// CurrentCulture is per thread, so it is put back even when an assertion throws;
				// otherwise later tests would run under the last culture set.
				CultureInfo.CurrentCulture = culture;
			}
		}
	}

	/// <summary>
	/// Each row pins one level to the score levelUpScore must return, for example level 6 gives 580
	/// and level 12 gives 1160, using levels spread from 5 to 100.
	/// </summary>
	[Theory]
	[InlineData(5, 500)]
	[InlineData(6, 580)]
	[InlineData(12, 1160)]
	[InlineData(18, 1740)]
	[InlineData(26, 2480)]
	[InlineData(31, 2980)]
	[InlineData(41, 3830)]
	[InlineData(51, 4680)]
	[InlineData(61, 5530)]
	[InlineData(71, 6380)]
	[InlineData(81, 7230)]
	[InlineData(91, 8080)]
	[InlineData(100, 10000)]
	public void LevelUpScore_EachTier(int level, int score) {
		using (new Game()) {
			GameData game = new GameData(0);
			game.myLevel = level;
			Assert.Equal(score, game.levelUpScore());
		}
	}
}

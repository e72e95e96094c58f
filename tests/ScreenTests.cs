/*
 * Walks through the screens other than the table: the collection list and view, the leaderboard
 * tabs, free canny rewards, purchase popups and the disconnect popup. Most tests run online with
 * member m1 signed on and the server seeded first, then call manager methods by name through
 * Game.Click or press buttons through their UIButtonMessage. Popups are read through their tween
 * direction, and coin counts are read from gameDB after the delay a payout needs.
 */
using System;
using System.Linq;
using DozerServer;
using UnityEngine;
using Xunit;

/// <summary>Jobs 13 to 17: collections, leaderboard, free canny, purchases, disconnection.</summary>
public class ScreenTests {
	/// <summary>
	/// Path prefixes for the collection view's and the leaderboard's objects.
	/// </summary>
	const string View = "GUI/GUICollectionView/Collection_Item/";
	const string Board = "GUILeaderboard/Center_Anchor/";

	static AnimationOrTween.Direction Tween(string path) {
		return Game.At(path).GetComponent<UITweener>().direction;
	}

	/// <summary>
	/// Calls the button's OnClick as a press would, then runs one frame so what it sends is
	/// handled.
	/// </summary>
	static void Press(string path) {
		Game.At(path).GetComponent<UIButtonMessage>().OnClick();
		Engine.Frame();
	}

	[Fact]
	public void Collections_GaugesThemeViewWithWrappingArrowsPopupAndSell() {
		using (Game game = new Game(true)) {
			game.SignOn("m1");
			// m1 holds item 100101 twice, 100102 once, and each of the six from 110101 to 110106
			// once.
			game.server.members["m1"].items[100101] = 2;
			game.server.members["m1"].items[100102] = 1;
			for (int j = 0; j < 6; j++) game.server.members["m1"].items[110101 + j] = 1;
			GameManager gm = Game.Play();
			Game.Click("CollectionManager", "refresh");
			// A partial set shows a gauge sprite, while the full set of six shows COMPLETE!! with
			// its gauge hidden.
			Assert.Equal("ing_two_a", Game.At("GUI/GUICollection/Collection_List/2Collections/button/Button_ato/gage").GetComponent<UISprite>().spriteName);
			Assert.Equal("COMPLETE!!", Game.Label("GUI/GUICollection/Collection_List/2Collections/button/Button_mimi/complete"));
			Assert.False(Game.At("GUI/GUICollection/Collection_List/2Collections/button/Button_mimi/gage").GetComponent<UISprite>().enabled);
			Game.Click("CollectionManager", "goCollectionViewAto");
			Assert.Equal(GameUIManager.Viewer.CollectionView, GameUIManager.nowViewer);
			Assert.Equal("ATO", Game.At(View + "1topTitle/TitleSprite").GetComponent<UISprite>().spriteName);
			// Item slot 0 calls collectionPopupOn0, and slot 2 shows the image 0GolfClub.
			Assert.Equal("collectionPopupOn0", Game.At(View + "2Collections/button/0items").GetComponent<UIButtonMessage>().functionName);
			Assert.Equal("0GolfClub", Game.At(View + "2Collections/button/2items/itemImg").GetComponent<UISprite>().spriteName);
			// The arrows wrap: left from ATO goes to OZ, and right comes back to ATO.
			Press(View + "1topTitle/LeftButton");
			Assert.Equal("OZ", Game.At(View + "1topTitle/TitleSprite").GetComponent<UISprite>().spriteName);
			Press(View + "1topTitle/RightButton");
			Assert.Equal("ATO", Game.At(View + "1topTitle/TitleSprite").GetComponent<UISprite>().spriteName);
			Press(View + "2Collections/button/0items");
			// Holding 2 of the item, the popup offers selling and not asking.
			Assert.Equal("x 2", Game.Label("GUI/GUICollectionView/Popup/count"));
			Assert.True(Game.At("GUI/GUICollectionView/Popup/SellButton").active);
			Assert.False(Game.At("GUI/GUICollectionView/Popup/AskForButton").active);
			// Selling one leaves 1 in the label, the file and the server, and back at the table
			// the coins read 60.
			Game.Click("CollectionManager", "collectionSell");
			Assert.Equal("1", Game.Label(View + "2Collections/button/0items/get"));
			Assert.Equal(1, new CollectionData(1).arr_myItemCount[0, 0]);
			Assert.Equal(1, game.server.members["m1"].items[100101]);
			Game.Click("GameUIManager", "goGame");
			Engine.RunSeconds(1.1f);
			Assert.Equal(60, gm.gameDB.myCoin);
		}
	}

	[Fact]
	public void Collections_AskAFriendLogsInFirstThenOpensTheFeedDialog() {
		using (Game game = new Game(true)) {
			game.SignOn("m1");
			Game.Play();
			// In the mimi view, popup 3 is an item m1 does not hold, so it offers asking a friend.
			Game.Click("CollectionManager", "goCollectionViewMimi");
			Game.Get<CollectionManager>().collectionPopupOn(3);
			Assert.True(Game.At("GUI/GUICollectionView/Popup/AskForButton").active);
			Environment.SetEnvironmentVariable("FACEBOOK_ID", "m1");
			// The ask goes through collectionSell: with FACEBOOK_ID set, the first press only logs
			// in and the second opens a feed dialog naming the nick and item 110104.
			Game.Click("CollectionManager", "collectionSell");
			Assert.DoesNotContain(Engine.lines, l => l.StartsWith("facebook dialog"));
			Game.Click("CollectionManager", "collectionSell");
			Assert.Contains(Engine.lines, l => l.StartsWith("facebook dialog feed") && l.Contains("caption=Nick m1 asked you for a Item 110104 to complete"));
		}
	}

	[Theory]
	[InlineData("leaderboard_todayview", "TodayTap")]
	[InlineData("leaderboard_weekview", "WeekTap")]
	[InlineData("leaderboard_totalview", "AllTap")]
	public void Leaderboard_RanksPagesHighlightAndDragging(string open, string tab) {
		using (Game game = new Game(true)) {
			game.SignOn("m1");
			// 29 members with canny 60 to 88 plus m1 make 30 on the board; P28 has the most, so it
			// heads each tab.
			for (int i = 0; i < 29; i++) game.server.members["p" + i] = new Member { uid = "p" + i, nick = "P" + i, canny = 60 + i };
			Game.Play();
			Game.Click("LeaderboardManager", "refresh");
			Assert.Equal("30", Game.Label(Board + "MainTap/ClipList/UIGrid/item/playertxt"));
			Game.Click("LeaderboardManager", open);
			string rows = Board + tab + "/ClipList/UIGrid/item";
			Assert.Equal("30", Game.Label(Board + tab + "/TotalCount"));
			Assert.Equal("P28", Game.Label(rows + "0/name"));
			// An opened tab shows rows item0 to item24 and can be dragged.
			Assert.True(Game.At(rows + "24").active);
			Assert.True(Game.At(Board + tab + "/ClipList").GetComponent<UIDraggablePanel>().enabled);
			// Show narrows the list to the rows around m1: rank 29 at row 3, m1 at row 4 with its
			// highlight, row 5 hidden, dragging off and the show-more button tweened in.
			Game.Click("LeaderboardManager", "leaderboard_showbutton");
			Assert.Equal("29", Game.Label(rows + "3/no"));
			Assert.Equal("Nick m1", Game.Label(rows + "4/name"));
			Assert.True(Game.At(rows + "4/Sprite (me_bg)").GetComponent<UISprite>().enabled);
			Assert.False(Game.At(rows + "3/Sprite (me_bg)").GetComponent<UISprite>().enabled);
			Assert.False(Game.At(rows + "5").active);
			Assert.False(Game.At(Board + tab + "/ClipList").GetComponent<UIDraggablePanel>().enabled);
			Assert.Equal(AnimationOrTween.Direction.Forward, Tween(Board + tab + "/showmorebttn"));
			// Opening the tab again restores the full list: no highlight and dragging on.
			Game.Click("LeaderboardManager", open);
			Assert.False(Game.At(rows + "4/Sprite (me_bg)").GetComponent<UISprite>().enabled);
			Assert.True(Game.At(Board + tab + "/ClipList").GetComponent<UIDraggablePanel>().enabled);
		}
	}

	[Fact]
	public void FreeCanny_RewardPaidOnCloseLocksThatNetworkForADay() {
		using (Game game = new Game(true)) {
			// With twitterTime 1.2 days back, twitter can be used.
			game.SignOn("m1", s => s.twitterTime = DateTime.Now.AddDays(-1.2));
			GameManager gm = Game.Play();
			const string free = "GUI/GUIFree/Center_Anchor/";
			Game.Click("FreeCannyManager", "facebookMessageDialog");
			Assert.Contains(Engine.lines, l => l.StartsWith("facebook dialog apprequests"));
			// Closing pays after about 2 s: 70 here and 90 after twitter, so each network pays 20.
			Game.Click("FreeCannyManager", "closePopup");
			Engine.RunSeconds(2.2f);
			Assert.Equal(70, gm.gameDB.myCoin);
			// Only the network just used locks, and FacebookTime is set to now.
			Assert.False(Game.At(free + "1facebook/Button").GetComponent<BoxCollider>().enabled);
			Assert.True(Game.At(free + "2twitter/Button").GetComponent<BoxCollider>().enabled);
			Assert.True((DateTime.Now - new SignOnData().FacebookTime).TotalMinutes < 1);
			Game.Click("FreeCannyManager", "twitterMessageDialog");
			// The first twitter press only logs in, yet closing still pays; the press after that
			// posts.
			Assert.True(Game.Traced("twitter login"));
			Game.Click("FreeCannyManager", "closePopup");
			Engine.RunSeconds(2.2f);
			Assert.Equal(90, gm.gameDB.myCoin);
			Assert.False(Game.At(free + "2twitter/Button").GetComponent<BoxCollider>().enabled);
			Game.Click("FreeCannyManager", "twitterMessageDialog");
			Assert.Contains(Engine.lines, l => l.StartsWith("twitter post Nick m1 invited you"));
		}
	}

	[Fact]
	public void FreeCanny_ButtonsUnlockOnlyAfterOnePointOneDays() {
		using (Game game = new Game(true)) {
			// Facebook used 1.05 days ago stays locked while twitter used 1.15 days ago opens,
			// which puts the lock's end between the two, around 1.1 days.
			game.SignOn("m1", s => { s.FacebookTime = DateTime.Now.AddDays(-1.05); s.twitterTime = DateTime.Now.AddDays(-1.15); });
			Game.Play();
			Game.Click("FreeCannyManager", "refresh");
			Assert.False(Game.At("GUI/GUIFree/Center_Anchor/1facebook/Button").GetComponent<BoxCollider>().enabled);
			Assert.True(Game.At("GUI/GUIFree/Center_Anchor/2twitter/Button").GetComponent<BoxCollider>().enabled);
		}
	}

	[Fact]
	public void Purchases_PendingShownClosingCreditsAndShowsTheNext() {
		using (Game game = new Game(true)) {
			game.SignOn("m1");
			game.server.AddPurchase("m1", "oblanix.canimals.160canny");
			game.server.AddPurchase("m1", "oblanix.canimals.12luckycapsules");
			GameManager gm = Game.Play();
			// Pending purchases show one at a time about 5.5 s into play and stop play.
			Engine.RunSeconds(5.5f);
			Assert.Equal(AnimationOrTween.Direction.Forward, Tween("GUIGame/Center_Anchor/Panel/shoppopup"));
			Assert.Equal("160 Canny", Game.Label("GUIGame/Center_Anchor/Panel/shoppopup/Price"));
			Assert.StartsWith("billing date : ", Game.Label("GUIGame/Center_Anchor/Panel/shoppopup/date"));
			Assert.False(GameManager.isGamePlay);
			// Closing credits 160 canny, 50 to 210, in memory and in the file, then the next
			// purchase shows.
			Game.Click("MainManager", "billling_resultPopupClose");
			Assert.Equal(210, gm.gameDB.myCoin);
			Assert.Equal(210, new GameData(1).myCoin);
			Assert.Equal("12 lucky capsules", Game.Label("GUIGame/Center_Anchor/Panel/shoppopup/Price"));
			Assert.Equal("g3", Game.At("GUIGame/Center_Anchor/Panel/shoppopup/CannyImg").GetComponent<UISprite>().spriteName);
			// 12 lucky capsules add 12 gotcha, 5 to 17, and the server then holds both purchases
			// as done.
			Game.Click("MainManager", "billling_resultPopupClose");
			Assert.Equal(17, gm.gameDB.myGotcha);
			Assert.True(game.server.purchases.All(p => p.done));
			// A purchase the server does not hold as pending credits nothing.
			Game.Get<MainManager>().billling_resultPopupOpen("9", "oblanix.canimals.960canny", "today", 0);
			Game.Click("MainManager", "billling_resultPopupClose");
			Assert.Equal(210, gm.gameDB.myCoin);
			Assert.True(GameManager.isGamePlay);
		}
	}

	[Fact]
	public void Purchases_ErrorPopupPausesUntilClosed() {
		using (new Game()) {
			Game.Play();
			// The billing error popup stops play until FailBillingPopupClose.
			Game.Click("MainManager", "FailBillingPopupOpen");
			Assert.Equal(AnimationOrTween.Direction.Forward, Tween("GUIGame/Center_Anchor/Panel/shoppopup_error"));
			Assert.False(GameManager.isGamePlay);
			Game.Click("MainManager", "FailBillingPopupClose");
			Assert.True(GameManager.isGamePlay);
		}
	}

	[Fact]
	public void Disconnection_FailedServerCallShowsPopupAndClosingResumes() {
		using (Game game = new Game(true)) {
			game.SignOn("m1");
			Game.Play();
			Assert.True(GameManager.isGamePlay);
			// The server goes away after the scene's calls succeeded; the next save fails.
			game.server.Stop();
			// The failed save stops play and opens disconnectPopup; closing plays it in reverse
			// and resumes.
			Game.Click("GameManager", "saveGameInfo");
			Assert.False(GameManager.isGamePlay);
			Assert.Equal(AnimationOrTween.Direction.Forward, Tween("GUIGame/Center_Anchor/Panel/disconnectPopup"));
			Game.Click("MainManager", "disconnectPopupClose");
			Assert.True(GameManager.isGamePlay);
			Assert.Equal(AnimationOrTween.Direction.Reverse, Tween("GUIGame/Center_Anchor/Panel/disconnectPopup"));
		}
	}
}

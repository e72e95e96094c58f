/*
 * Tests the start flow from the logo scene through sign-in and theme select to the title screen.
 * Each test opens a Game in a using block, loads a scene with Engine.LoadScene and advances it
 * with RunFrames or RunSeconds. Taps go through Game.Click, and the test then checks
 * Engine.currentScene, recorded Engine.lines, labels, or the saved SignOnData and GameData. Tests
 * built with Game(true) also seed or read game.server members and answers. FacebookSignIn is the
 * shared path for the Facebook tests.
 */
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using System.Text;
using DozerServer;
using UnityEngine;
using Xunit;

/// <summary>Jobs 1 to 5: logo and movies, sign-in, theme select, title.</summary>
public class StartTests {

	/// <summary>
	/// Only scene, movie and banner lines are kept from the log, so other output cannot break the
	/// check, but their order must match exactly after 2.5 seconds.
	/// </summary>
	[Fact]
	public void Start_ShowsLogoBannerAndMoviesThenLogin() {
		using (new Game()) {
			Engine.LoadScene("Logo");
			Engine.RunSeconds(2.5f);
			Assert.Equal(new[] {"scene Logo", "admob banner smartBanner BottomCenter", "movie logo.mp4", "scene Movie_Canimals", "movie 01.mp4", "scene Login"},
				Engine.lines.Where(l => l.StartsWith("scene") || l.StartsWith("movie") || l.StartsWith("admob banner")));
		}
	}

	[Fact]
	public void OfflineSignIn_GuidePopupFirstThenThemeSelect() {
		using (new Game()) {
			Engine.LoadScene("Login");
			Engine.RunFrames(2);
			// After two frames on the Login scene the guide popup is already open.
			Assert.True(Game.Get<UserInfo>().isPopup);
			// A tap while the guide is open does nothing, and leaves the guest a guest.
			Game.Click("UserInfo", "facebookConn");
			Game.Click("UserInfo", "offlineConn");
			Assert.Equal("Login", Engine.currentScene);
			// A guest stays at mb_kind 0, while a Facebook member reads 1 in the later test.
			Assert.Equal(0, new SignOnData().mb_kind);
			// Once the guide is closed, the same offline tap that was ignored before now leaves
			// Login.
			Game.Click("UserInfo", "closePopup");
			Game.Click("UserInfo", "offlineConn");
			Assert.Equal("ThemeSelect", Engine.currentScene);
		}
	}

	/// <summary>
	/// Puts the Facebook id, name and email into environment variables, then taps facebookConn on
	/// Login. A null id makes the sign-in fail, as the failure test shows. The guide is closed
	/// first because taps while it is open are ignored.
	/// </summary>
	static void FacebookSignIn(string id) {
		Environment.SetEnvironmentVariable("FACEBOOK_ID", id);
		Environment.SetEnvironmentVariable("FACEBOOK_NAME", "Anna");
		Environment.SetEnvironmentVariable("FACEBOOK_EMAIL", "anna@mail.test");
		Engine.LoadScene("Login");
		Engine.RunFrames(2);
		if (Game.Get<UserInfo>().isPopup) Game.Click("UserInfo", "closePopup");
		Game.Click("UserInfo", "facebookConn");
	}

	[Fact]
	public void FacebookSignIn_NewMemberInvitedGetsRewardFlag() {
		using (Game game = new Game(true)) {
			// The invite answer says "friend" invited fb7, so the new member fb7 should end up
			// with isreward true.
			game.server.members["friend"] = new Member { uid = "friend" };
			game.server.Answer(new System.Collections.Specialized.NameValueCollection {{"mode", "facebook_user_invite"}, {"mb_uid", "friend"}, {"in_uid", "fb7"}});
			FacebookSignIn("fb7");
			Assert.Equal("ThemeSelect", Engine.currentScene);
			Assert.Equal("Anna", game.server.members["fb7"].nick);
			SignOnData signOn = new SignOnData();
			// Checks the saved sign-on values: id, nick from FACEBOOK_NAME, kind 1 for Facebook,
			// and the reward flag.
			Assert.Equal(new object[] {"fb7", "Anna", 1, true}, new object[] {signOn.mb_uid, signOn.mb_nick, signOn.mb_kind, signOn.isreward});
		}
	}

	[Fact]
	public void FacebookReply_KeepsTheEmailWhateverTheOrderOfItsEntries() {
		using (new Game()) {
			Engine.LoadScene("Login");
			Engine.RunFrames(1);
			UserInfo userInfo = Game.Get<UserInfo>();
			// addHashtableToString is private, so it is reached by reflection. The email and the
			// id are sent in separate calls, each with a fresh builder, and both must still end up
			// in SignOnData.
			MethodInfo addEntries = typeof(UserInfo).GetMethod("addHashtableToString", BindingFlags.Instance | BindingFlags.NonPublic);
			addEntries.Invoke(userInfo, new object[] {new StringBuilder(), new Hashtable {{"email", "anna@mail.test"}}});
			addEntries.Invoke(userInfo, new object[] {new StringBuilder(), new Hashtable {{"id", "fb6"}}});
			SignOnData signOn = new SignOnData();
			Assert.Equal(new[] {"fb6", "anna@mail.test"}, new[] {signOn.mb_uid, signOn.mb_email});
		}
	}

	[Fact]
	public void FacebookSignIn_KnownMemberTakesServerValues() {
		using (Game game = new Game(true)) {
			// A guest with offline progress signs in on Facebook as a member the server knows.
			game.SignOn();
			// Slot 0 holds the guest's offline progress, and slot 1 is checked after the member
			// signs in.
			Game.SaveGame(0, g => { g.myGotcha = 3; g.myLevel = 2; g.myScore = 107; });
			game.server.members["fb8"] = new Member { uid = "fb8", nick = "Anna", theme = 14, canny = 77, coin = 3, level = 0, score = 120 };
			FacebookSignIn("fb8");
			GameData saved = new GameData(1);
			// The server's level 0 is expected to be saved as level 1, and the other values come
			// over as they stand.
			Assert.Equal(new[] {14, 77, 3, 1, 120}, new[] {saved.myTheme, saved.myCoin, saved.myGotcha, saved.myLevel, saved.myScore});
			GameData offline = new GameData(0);
			// The offline slot keeps its own progress and is not overwritten by the member's data.
			Assert.Equal(new[] {3, 2, 107}, new[] {offline.myGotcha, offline.myLevel, offline.myScore});
			Assert.Equal("ThemeSelect", Engine.currentScene);
		}
	}

	[Fact]
	public void FacebookSignIn_FailedLoginAndUnreachableServerShowTheirMessage() {
		using (new Game()) {
			// With no id the login fails, the error label shows the failure prefix, and the guide
			// popup stays open.
			FacebookSignIn(null);
			Assert.StartsWith("Facebook login failed: ", Game.Label("UIRoot/UIPanel/Anchor/Panel_guide/Label_Error"));
			Assert.True(Game.Get<UserInfo>().isPopup);
			// This Game is built without the server flag, and the sign-in is expected to stop on
			// Login with the connection error.
			FacebookSignIn("fb9");
			Assert.Equal("Game Server Connection Error", Game.Label("UIRoot/UIPanel/Anchor/Panel_guide/Label_Error"));
			Assert.Equal("Login", Engine.currentScene);
		}
	}

	[Fact]
	public void ThemeSelect_SavesNiaThenTitle_EscapeGoesBackToLogin() {
		using (new Game()) {
			Engine.LoadScene("ThemeSelect");
			Engine.RunFrames(1);
			// Choosing Nia saves theme 14 in slot 0, clears isfirst and opens Title.
			Game.Click("ThemeInfo", "gotoNiaTitle");
			Assert.Equal("Title", Engine.currentScene);
			Assert.Equal(14, new GameData(0).myTheme);
			Assert.False(new SignOnData().isfirst);
			Engine.LoadScene("ThemeSelect");
			Engine.RunFrames(1);
			// On a return visit after choosing Nia, the first item's atoOn marker stays off.
			Assert.False(Game.At("ViewUI/Anchor/Offset/Item0/atoOn").active);
			Engine.PressKey("escape");
			Assert.Equal("Login", Engine.currentScene);
		}
	}

	[Fact]
	public void Title_FirstVisitShowsFiftyAndWelcome_ThenLoadsGame() {
		using (new Game()) {
			Engine.LoadScene("Title");
			Engine.RunFrames(1);
			// On a first visit the welcome panel shows 50 regained and sets isWelcome.
			Assert.Equal("50", Game.Label("UIRoot/Anchor/Panel/WelcomePanel/lb_regenCount"));
			Assert.True(new GameData(0).isWelcome);
			Game.Click("WelcomeInfo", "gotoGame");
			// The game scene is loaded only after a delay, so 1.1 seconds are run before checking.
			Engine.RunSeconds(1.1f);
			Assert.Equal("DozerGame", Engine.currentScene);
		}
	}

	/// <summary>
	/// Worked rows: 95 s gives 95/30 = 3 whole coins, so 40 becomes 43. 600 s would give 20, but
	/// only 10 fit under the cap of 50. At 55 the total is already over the cap, so nothing is
	/// gained and the coins stay at 55.
	/// </summary>
	[Theory]
	[InlineData(95, 40, 3, 43)]
	[InlineData(600, 40, 10, 50)]
	[InlineData(600, 55, 0, 55)]
	public void Title_CoinsRegainedWhileAwayOnePerThirtySecondsCappedAtFifty(int secondsAway, int coins, int gained, int total) {
		using (Game game = new Game(true)) {
			game.SignOn("m1");
			// The last time is set secondsAway before now, so the regain on Title is measured from
			// that gap.
			Game.SaveGame(1, g => { g.isHowto = true; g.myCoin = coins; g.myLastTime = DateTime.Now.AddSeconds(-secondsAway); });
			Engine.LoadScene("Title");
			Engine.RunFrames(1);
			Assert.Equal(gained.ToString(), Game.Label("UIRoot/Anchor/Panel/WelcomePanel/lb_regenCount"));
			Assert.Equal(total, new GameData(1).myCoin);
			// The server member's canny must match the new local total.
			Assert.Equal(total, game.server.members["m1"].canny);
			Assert.True(new GameData(1).isWelcome);
		}
	}
}

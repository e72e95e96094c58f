/*
 * Plays the game scene through Game.Play and checks what the player sees and what gets saved:
 * starting counters, the tutorial and welcome reward, tapping and refill, canny regeneration,
 * gotcha capsules, items reaching the goal, saves, pause, quit and sound settings. Tests find
 * objects by hierarchy path or tag and read labels, tween directions and trace lines. Saved values
 * are checked by building a fresh GameData, ItemData or CollectionData, which reads the file.
 * Online tests sign on a member the in-process server also knows, and seed the server before the
 * scene loads.
 */
using System;
using System.Linq;
using DozerServer;
using UnityEngine;
using Xunit;

/// <summary>Jobs 6 to 9, 11, 12, 18, 19 and 21: the game scene from its start to saving and pausing.</summary>
public class GameTests {
	/// <summary>
	/// Label showing the coin count; tests compare it with gameDB.myCoin as text.
	/// </summary>
	const string CoinCount = "GUIGame/Top_Anchor/Panel/CoinCount";

	/// <summary>
	/// Returns the tween on a popup, whose direction tells which way it last played.
	/// </summary>
	static UITweener Tween(string path) {
		return Game.At(path).GetComponent<UITweener>();
	}

	[Fact]
	public void GameStart_FreshGuestSeesStartingCountersAndLockedWorldButtons() {
		using (new Game()) {
			Engine.LoadScene("DozerGame");
			Engine.RunFrames(3);
			// A guest with no saves starts at 50 coins and 5 gotcha, and the leaderboard button
			// sends to the login popup.
			Assert.Equal("50", Game.Label(CoinCount));
			Assert.Equal("5", Game.Label("GUIGame/Right_Anchor/Panel/gotchaCount"));
			Assert.True(Game.At("DozerObject/Tube_ring/ato").active);
			Assert.Equal("goLoginPopupOn", Game.At("GUIWorld/Center_Anchor/world/Button_leaderboard").GetComponent<UIButtonMessage>().functionName);
			Game.At("GUIWorld/Center_Anchor/world/Button_leaderboard").GetComponent<UIButtonMessage>().OnClick();
			Assert.Equal(AnimationOrTween.Direction.Forward, Tween("GUIGame/Center_Anchor/Panel/LoginPopup").direction);
			Assert.False(GameManager.isGamePlay);
		}
	}

	[Fact]
	public void GameStart_MemberSeesSavedCountersThemeAndServerCollections() {
		using (Game game = new Game(true)) {
			game.SignOn("m1");
			game.server.members["m1"].items[100103] = 2;
			// Saved before the scene loads, so its first frames read these values; with theme 14
			// the test expects nia shown and ato hidden.
			Game.SaveGame(1, g => { g.myCoin = 42; g.myGotcha = 7; g.myLevel = 3; g.myTheme = 14; });
			Engine.LoadScene("DozerGame");
			Engine.RunFrames(3);
			Assert.Equal(new[] {"42", "7", "3"}, new[] {Game.Label(CoinCount), Game.Label("GUIGame/Right_Anchor/Panel/gotchaCount"), Game.Label("GUIGame/Left_Anchor/Panel/ProgressBar/Level")});
			Assert.True(Game.At("DozerObject/Tube_ring/nia").active);
			Assert.False(Game.At("DozerObject/Tube_ring/ato").active);
			// Server item 100103 with count 2 lands at [0, 2] of the collection file, and that
			// index's collection count is 1.
			Assert.Equal(2, new CollectionData(1).arr_myItemCount[0, 2]);
			Assert.Equal(1, new CollectionData(1).arr_collectionItemCount[0]);
			Assert.Equal("Item 100103", Game.Get<GameManager>().collectionDB.arr_ItemName[0, 2]);
		}
	}

	[Fact]
	public void WorldToGame_TutorialThenStartFillsBallsMovesRingAndGivesWelcomeReward() {
		using (new Game()) {
			// With isWelcome set, the start pays the welcome reward once: one silver and one exp
			// coin appear and the flag clears.
			Game.SaveGame(0, g => g.isWelcome = true);
			GameManager gm = Game.Play();
			Assert.True(Game.Traced("tween GUIGame/Center_Anchor/Panel/Howto: Forward"));
			Assert.True(Game.Traced("tween GUIGame/Center_Anchor/Panel/TapHereButton: Forward"));
			Assert.True(gm.gameDB.isHowto);
			// Counts fifteen ball clones of the three named kinds, matched by name with the
			// (Clone) suffix removed.
			Assert.Equal(15, Engine.Objects().Count(o => o.name.EndsWith("(Clone)") && new[] {"normal", "rare", "unique"}.Contains(o.name.Replace("(Clone)", ""))));
			Assert.True(Game.Get<DozerRing>().isMove);
			Assert.False(gm.gameDB.isWelcome);
			Assert.Single(Engine.Objects(), o => o.active && o.tag.StartsWith("CoinSilver"));
			Assert.Single(Engine.Objects(), o => o.active && o.tag.StartsWith("CoinExp"));
			Assert.True(GameManager.isGamePlay);
		}
	}

	[Fact]
	public void GameStart_InviteRewardPopupPaysTwentyAndTellsServer() {
		using (Game game = new Game(true)) {
			// Both the saved reward flag and the server's invite list are set so that the popup
			// opens.
			game.SignOn("m1", s => s.isreward = true);
			game.server.invited.Add("m1");
			Game.Play();
			Assert.Equal(AnimationOrTween.Direction.Forward, Tween("GUIGame/Center_Anchor/Panel/popup").direction);
			Game.Click("MainManager", "rewardPopupClose");
			Engine.RunSeconds(2.5f);
			// Closing the popup pays after a delay, 50 to 70; the server drops the invite and the
			// saved flag clears.
			Assert.Equal("70", Game.Label(CoinCount));
			Assert.DoesNotContain("m1", game.server.invited);
			Assert.False(new SignOnData().isreward);
		}
	}

	[Fact]
	public void GameStart_SavedBonusCoinsAndItemsComeBackOnTheTable() {
		using (new Game()) {
			ItemData items = new ItemData(0);
			items.arr_myExpCoinCount[1] = 1;
			items.arr_myCanimalsCoinCount[0] = 1;
			items.arr_myCollectionItemCount[4, 2] = 1;
			items.saveItemInfo();
			Game.Play();
			// Each saved count comes back as one coin or item on the table, and the item keeps its
			// indices [4, 2].
			Assert.Single(Game.Active("CoinExp50"));
			Assert.Single(Game.Active("CoinCanimal_Ato"));
			CollectionItem item = Assert.Single(Game.Active("CollectionItem")).GetComponent<CollectionItem>();
			Assert.Equal(new[] {4, 2}, new[] {item.canimalidx, item.itemidx});
		}
	}

	[Fact]
	public void Tapping_DropsCoinsUpToTheLimitThenRefills_OutsideSlotNothing_NoCannyPulsesShop() {
		using (new Game()) {
			GameManager gm = Game.Play();
			// One tap at the slot drops one basic coin for one canny: 50 to 49.
			Engine.Tap(0, 2);
			Assert.Equal("49", Game.Label(CoinCount));
			Assert.Single(Game.Active("CoinBasic"));
			for (int i = 0; i < 5; i++) Engine.Tap(0.05f, 2.1f);
			Assert.Equal("45", Game.Label(CoinCount));
			// Five more taps reach 45 and use up the drops, so the last trace line is the DonotTap
			// sound.
			Assert.Equal(0, gm.dropPossibleCnt);
			Assert.Equal("sound DonotTap", Engine.lines.Last());
			// A tap outside the slot area costs nothing.
			Engine.Tap(1, 1);
			Assert.Equal(45, gm.gameDB.myCoin);
			// The drop count refills one step at a time: 1 after 1.1 s, then back to 5 after 6
			// more seconds.
			Engine.RunSeconds(1.1f);
			Assert.Equal(1, gm.dropPossibleCnt);
			Engine.RunSeconds(6);
			Assert.Equal(5, gm.dropPossibleCnt);
			// With no canny a tap drops nothing and sets the shop button pulsing.
			gm.gameDB.myCoin = 0;
			Engine.Tap(0, 2);
			Assert.True(Game.At("GUI/GUIGame/Left_Anchor/Panel/shop_button").GetComponent<TweenScale>().enabled);
			Assert.Equal(0, gm.gameDB.myCoin);
		}
	}

	[Fact]
	public void CannyRegeneration_TimerCountsDownAndAddsOnePerThirtySecondsBelowFifty() {
		using (new Game()) {
			Game.SaveGame(0, g => { g.myCoin = 40; g.isHowto = true; });
			GameManager gm = Game.Play();
			// The regen timer reads between 00:00 and 00:39.
			Assert.Matches(@"^00:[0-3]\d$", Game.Label("GUIGame/Top_Anchor/Panel/RegenTimer"));
			// 40 is below 50, so one canny comes each 30 seconds: after 60.5 s there are 42.
			Engine.RunSeconds(60.5f);
			Assert.Equal(42, gm.gameDB.myCoin);
			Assert.Equal("42", Game.Label(CoinCount));
		}
	}

	[Fact]
	public void GotchaCoinSpent_CapsuleOpensAndItemAppearsAndIsSaved() {
		using (new Game()) {
			GameManager gm = Game.Play();
			// Spending takes one gotcha, 5 to 4, saves it at once and starts the capsule
			// animation; the item appears only about 9 s later.
			Game.Click("GameManager", "spendGotchaCoin");
			Assert.Equal("4", Game.Label("GUIGame/Right_Anchor/Panel/gotchaCount"));
			Assert.Equal(4, new GameData(0).myGotcha);
			Assert.True(gm.effectmanager.isGotchaAni);
			Engine.RunSeconds(9);
			Assert.True(Game.Traced("sound Open"));
			CollectionItem item = Assert.Single(Game.Active("CollectionItem")).GetComponent<CollectionItem>();
			// The new item is recorded in the offline item file under its own indices.
			Assert.Equal(1, new ItemData(0).arr_myCollectionItemCount[item.canimalidx, item.itemidx]);
			Assert.Equal(14, Engine.Objects().Count(o => o.name.EndsWith("(Clone)") && !o.tag.StartsWith("Coin") && o.tag != "CollectionItem"));
		}
	}

	[Fact]
	public void CollectionItemIntoGoal_CountsItTellsServerAndPulsesTrophy() {
		using (Game game = new Game(true)) {
			game.SignOn("m1");
			ItemData items = new ItemData(1);
			items.arr_myCollectionItemCount[0, 2] = 1;
			items.saveItemInfo();
			GameManager gm = Game.Play();
			// An item leaving the goal zone's trigger is counted in the collection file, removed
			// from the item file and reported to the server.
			Engine.Trigger(Game.At("ZoneGoal"), "OnTriggerExit", Game.Active("CollectionItem")[0]);
			Assert.Equal(1, new CollectionData(1).arr_myItemCount[0, 2]);
			Assert.Equal(0, new ItemData(1).arr_myCollectionItemCount[0, 2]);
			Assert.Equal(1, game.server.members["m1"].items[100103]);
			Assert.True(Game.Traced("vibrate"));
			// The world button pulse starts only after a delay, so 7.5 s are run before it is
			// checked.
			Engine.RunSeconds(7.5f);
			Assert.True(Game.At("GUI/GUIGame/Right_Anchor/Panel/world_button").GetComponent<TweenScale>().enabled);
		}
	}

	[Fact]
	public void Saving_WritesFileAndServer_TenthSaveDropsBonus() {
		using (Game game = new Game(true)) {
			game.SignOn("m1");
			GameManager gm = Game.Play();
			gm.gameDB.myCoin = 33;
			// Nine saves write both file and server but drop nothing; the tenth save drops two
			// silver coins.
			for (int i = 0; i < 9; i++) Game.Click("GameManager", "saveGameInfo");
			Assert.Equal(33, new GameData(1).myCoin);
			Assert.Equal(33, game.server.members["m1"].canny);
			Assert.DoesNotContain(Engine.Objects(), o => o.active && o.tag.StartsWith("CoinSilver"));
			Game.Click("GameManager", "saveGameInfo");
			Assert.Equal(2, Engine.Objects().Count(o => o.active && o.tag.StartsWith("CoinSilver")));
		}
	}

	[Fact]
	public void PauseSavesProgressAndStops_ResumeRestarts_ThirtyMinutesAwayGoesToTitle() {
		using (new Game()) {
			GameManager gm = Game.Play();
			Engine.Tap(0, 2);
			Engine.Tap(0, 2);
			Engine.Pause();
			// Pausing saves at once, with two taps having taken 50 to 48, and sets timeScale to 0.
			Assert.Equal(48, new GameData(0).myCoin);
			Assert.Equal(0f, Time.timeScale);
			Assert.False(GameManager.isGamePlay);
			Engine.Resume();
			Assert.Equal(48, gm.gameDB.myCoin);
			Assert.Equal(1f, Time.timeScale);
			Assert.True(GameManager.isGamePlay);
			Engine.Pause();
			// Written while paused, this last time 31 minutes back is what resume compares with,
			// and more than 30 minutes away sends the game to Title.
			Game.SaveGame(0, g => g.myLastTime = DateTime.Now.AddMinutes(-31));
			Engine.Resume();
			Engine.RunFrames(1);
			Assert.Equal("Title", Engine.currentScene);
		}
	}

	[Fact]
	public void Quit_StopsAndSaves() {
		using (new Game()) {
			Game.Play();
			Engine.Tap(0, 2);
			Engine.Quit();
			// Quitting saves the one tap: 49.
			Assert.Equal(49, new GameData(0).myCoin);
			Assert.True(Engine.hasQuit);
		}
	}

	[Fact]
	public void SoundAndMusic_MutedFromSettingsAndSwitchedByTheirButtons() {
		using (Game game = new Game()) {
			// Settings saved with sound and music off mute both before the scene plays anything.
			game.SignOn(null, s => { s.issound = false; s.ismusic = false; });
			Engine.LoadScene("DozerGame");
			Engine.RunFrames(3);
			Assert.False(Game.Traced("sound Play1"));
			Assert.True(Game.Get<EffectSound>().audio.mute);
			// Passing false to each mute method unmutes it.
			Game.Click("EffectSound", "soundMute", false);
			Game.Click("BackgroundMusic", "musicMute", false);
			Assert.False(Game.Get<EffectSound>().audio.mute);
			Assert.False(Game.Get<BackgroundMusic>().audio.mute);
		}
	}
}

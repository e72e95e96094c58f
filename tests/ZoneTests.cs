/*
 * Tests what happens when coins reach the goal, ring and out zones, and covers combos and
 * level-up. A test starts play with Game.Play, spawns coins with the Drop helper, and fires
 * trigger callbacks on zone objects through Engine.Trigger. It then runs time and reads
 * GameManager.gameDB, active objects, labels or the trace. Entry reads the saved per-kind coin
 * counts from ItemData slot 0, and each drop and goal exit changes these counts.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>Job 10: coins into the goal, ring and out zones, combos and level up.</summary>
public class ZoneTests {

	/// <summary>
	/// Drops one coin of the given sort and index and returns the last active object tagged Coin.
	/// The helper counts on the new coin coming last in Engine.Objects.
	/// </summary>
	static GameObject Drop(CoinFactory.SORT sort, int index) {
		Game.Get<CoinFactory>().bonusDrop(sort, index, 1, false);
		return Engine.Objects().Last(o => o.active && o.tag.StartsWith("Coin"));
	}

	/// <summary>
	/// Loads ItemData slot 0 again and reads the named int[] field by reflection, so the field name
	/// must match a public field exactly.
	/// </summary>
	static int Entry(string field, int index) {
		return ((int[])typeof(ItemData).GetField(field).GetValue(new ItemData(0)))[index];
	}

	[Theory]
	[InlineData("CoinSilver3", CoinFactory.SORT.SilverCoin, 0, "arr_mySilverCoinCount", 0, 7, 3, 0)]
	[InlineData("CoinSilver5", CoinFactory.SORT.SilverCoin, 1, "arr_mySilverCoinCount", 1, 7, 5, 0)]
	[InlineData("CoinBig10", CoinFactory.SORT.BigCoin, 0, "arr_myBigGoldCoinCount", 0, 15, 10, 0)]
	[InlineData("CoinBig20", CoinFactory.SORT.BigCoin, 1, "arr_myBigGoldCoinCount", 1, 15, 20, 0)]
	[InlineData("CoinBigSilver10", CoinFactory.SORT.BigCoin, 2, "arr_myBigSilverCoinCount", 0, 10, 10, 0)]
	[InlineData("CoinBigSilver20", CoinFactory.SORT.BigCoin, 3, "arr_myBigSilverCoinCount", 1, 10, 10, 0)]
	[InlineData("CoinExp25", CoinFactory.SORT.ExpCoin, 0, "arr_myExpCoinCount", 0, 25, 0, 0)]
	[InlineData("CoinExp50", CoinFactory.SORT.ExpCoin, 1, "arr_myExpCoinCount", 1, 50, 0, 0)]
	[InlineData("CoinExp100", CoinFactory.SORT.ExpCoin, 2, "arr_myExpCoinCount", 2, 100, 0, 0)]
	[InlineData("CoinGotcha1", CoinFactory.SORT.GotchaCoin, 0, "arr_myGotchaCoinCount", 0, 10, 0, 1)]
	[InlineData("CoinGotcha2", CoinFactory.SORT.GotchaCoin, 1, "arr_myGotchaCoinCount", 1, 10, 0, 2)]
	[InlineData("CoinGotcha3", CoinFactory.SORT.GotchaCoin, 2, "arr_myGotchaCoinCount", 2, 10, 0, 3)]
	[InlineData("CoinItem_Long", CoinFactory.SORT.ItemCoin, 0, "arr_myItemCoinCount", 0, 15, 0, 0)]
	[InlineData("CoinItem_Speed", CoinFactory.SORT.ItemCoin, 1, "arr_myItemCoinCount", 1, 15, 0, 0)]
	[InlineData("CoinItem_Smash", CoinFactory.SORT.ItemCoin, 2, "arr_myItemCoinCount", 2, 15, 0, 0)]
	[InlineData("CoinItem_Wall", CoinFactory.SORT.ItemCoin, 3, "arr_myItemCoinCount", 3, 15, 0, 0)]
	[InlineData("CoinItem_Gotcha", CoinFactory.SORT.ItemCoin, 4, "arr_myItemCoinCount", 4, 15, 0, 0)]
	[InlineData("CoinItem_Silver", CoinFactory.SORT.ItemCoin, 5, "arr_myItemCoinCount", 5, 15, 0, 0)]
	[InlineData("CoinItem_Big", CoinFactory.SORT.ItemCoin, 6, "arr_myItemCoinCount", 6, 15, 0, 0)]
	[InlineData("CoinItem_Lucky", CoinFactory.SORT.ItemCoin, 7, "arr_myItemCoinCount", 7, 15, 0, 0)]
	[InlineData("CoinItem_Exp", CoinFactory.SORT.ItemCoin, 8, "arr_myItemCoinCount", 8, 15, 0, 0)]
	[InlineData("CoinItem_Canimal", CoinFactory.SORT.ItemCoin, 9, "arr_myItemCoinCount", 9, 15, 0, 0)]
	[InlineData("CoinCanimal_Ato", CoinFactory.SORT.CanimalsCoin, 0, "arr_myCanimalsCoinCount", 0, 15, 0, 0)]
	[InlineData("CoinCanimal_Nia", CoinFactory.SORT.CanimalsCoin, 1, "arr_myCanimalsCoinCount", 1, 15, 0, 0)]
	public void GoalZone_EachCoinPaysItsRewardAndClearsItsSavedEntry(string tag, CoinFactory.SORT sort, int index, string field, int entry, int score, int canny, int gotcha) {
		using (new Game()) {
			GameManager gm = Game.Play();
			int coin = gm.gameDB.myCoin, gotchas = gm.gameDB.myGotcha;
			GameObject dropped = Drop(sort, index);
			Assert.Equal(tag, dropped.tag);
			// Dropping the coin records it in its saved entry, and the goal exit clears that entry
			// right away.
			Assert.Equal(1, Entry(field, entry));
			Engine.Trigger(Game.At("ZoneGoal"), "OnTriggerExit", dropped);
			Assert.Equal(0, Entry(field, entry));
			Assert.False(dropped.active);
			// Rewards are checked only after 3 seconds, since they are not applied at the moment
			// of the exit.
			Engine.RunSeconds(3);
			Assert.Equal(new[] {score, canny, gotcha}, new[] {gm.gameDB.myScore, gm.gameDB.myCoin - coin, gm.gameDB.myGotcha - gotchas});
		}
	}

	[Fact]
	public void GoalZone_ItemAndCanimalCoinsPushWallSmashDropAndChangeTheme() {
		using (new Game()) {
			GameManager gm = Game.Play();
			// The tap launches basic coins, which the smash check below needs.
			Engine.Tap(0, 2);
			// By the goal-zone rows these kinds are Long, Speed, Wall, Smash, Gotcha and Canimal,
			// dropped in that order.
			foreach (int kind in new[] {0, 1, 3, 2, 4, 9}) {
				Engine.Trigger(Game.At("ZoneGoal"), "OnTriggerExit", Drop(CoinFactory.SORT.ItemCoin, kind));
			}
			Engine.RunSeconds(2.1f);
			// Long and Speed go into the push queue in the order they arrived.
			Assert.Equal(new[] {DozerSlider.PushType.longer, DozerSlider.PushType.fast}, Game.Get<DozerSlider>().pushQueue.Take(2));
			Assert.True(Game.Traced("tween WallTimer: Reverse"));
			Assert.True(Game.Active("CoinBasic")[0].GetComponent<Rigidbody>().velocity.y >= 30);
			// The Gotcha item is expected to drop two gotcha coins in all, of any of the three
			// kinds.
			Assert.Equal(2, Game.Active("CoinGotcha1").Length + Game.Active("CoinGotcha2").Length + Game.Active("CoinGotcha3").Length);
			Assert.Equal(2, Game.Active("CoinCanimal_Nia").Length);
			// The Nia coin from the Canimal item changes the theme to 14 when it leaves through
			// the goal, and the ring art and sound follow within 3.5 seconds.
			Engine.Trigger(Game.At("ZoneGoal"), "OnTriggerExit", Game.Active("CoinCanimal_Nia")[0]);
			Assert.Empty(Game.Active("CoinCanimal_Nia"));
			Assert.Equal(14, gm.gameDB.myTheme);
			Engine.RunSeconds(3.5f);
			Assert.True(Game.At("DozerObject/Tube_ring/nia").active);
			Assert.True(Game.Traced("sound Themechange"));
		}
	}

	[Fact]
	public void RingZone_DoublesBasicAndShowersSilver_OutZonePaysNothing() {
		using (new Game()) {
			GameManager gm = Game.Play();
			Engine.Tap(0, 2);
			Engine.Trigger(Game.At("ZoneRing"), "OnTriggerEnter", Game.Active("CoinBasic")[0]);
			Assert.True(Game.Traced("sound RingZone"));
			Engine.Trigger(Game.At("ZoneRing"), "OnTriggerEnter", Drop(CoinFactory.SORT.SilverCoin, 0));
			Engine.RunSeconds(2.1f);
			// The expected totals are kept as sums of their parts, after a basic coin and a silver
			// coin have passed the ring.
			Assert.Equal(10 + 14, gm.gameDB.myScore);
			Assert.Equal(49 + 2 + 3, gm.gameDB.myCoin);
			Assert.Equal(3, Game.Active("CoinBasic").Length);
			GameObject exp = Drop(CoinFactory.SORT.ExpCoin, 0);
			// An exp coin in the out zone is removed with no score, so the score stays at 24 and
			// its saved entry is cleared.
			Engine.Trigger(Game.At("ZoneLeftOut"), "OnTriggerEnter", exp);
			Engine.RunSeconds(1);
			Assert.False(exp.active);
			Assert.Equal(24, gm.gameDB.myScore);
			Assert.True(Game.Traced("sound OutZone"));
			Assert.Equal(0, new ItemData(0).arr_myExpCoinCount[0]);
		}
	}

	[Theory]
	[InlineData(3, 0)]
	[InlineData(4, 15)]
	[InlineData(6, 20)]
	[InlineData(8, 30)]
	public void Combo_FourOrMoreHitsWithinThreeSecondsEachPayTheirTier(int hits, int bonus) {
		using (new Game()) {
			GameManager gm = Game.Play();
			Game.Get<CoinFactory>().coinShower(hits);
			foreach (GameObject coin in Game.Active("CoinBasic")) Engine.Trigger(Game.At("ZoneGoal"), "OnTriggerExit", coin);
			Engine.RunSeconds(3.2f);
			Assert.Equal(5 * hits + bonus, gm.gameDB.myScore);
		}
	}

	[Fact]
	public void Combo_OfEightCanDropAnItemCoin() {
		using (new Game()) {
			GameManager gm = Game.Play();
			// comboCheck is private and reached by reflection. It is called twenty times with a
			// combo of eight, and the test only asks that some item entry reads 1.
			MethodInfo comboCheck = typeof(GameManager).GetMethod("comboCheck", BindingFlags.Instance | BindingFlags.NonPublic);
			for (int i = 0; i < 20; i++) comboCheck.Invoke(gm, new object[] {8});
			Assert.Contains(1, new ItemData(0).arr_myItemCoinCount);
		}
	}

	[Fact]
	public void LevelUp_CarriesTheRestOverAndRewardsFiveSecondsLater() {
		using (new Game()) {
			GameManager gm = Game.Play();
			// The 100-point exp coin is expected to raise the level to 2 and fill half of its bar,
			// as the label shows.
			Engine.Trigger(Game.At("ZoneRing"), "OnTriggerEnter", Drop(CoinFactory.SORT.ExpCoin, 2));
			Assert.Equal(2, gm.gameDB.myLevel);
			Assert.Equal(100, gm.gameDB.myGameScore);
			Assert.Equal("50%", Game.Label("GUIGame/Left_Anchor/Panel/ProgressBar/LvPer"));
			Assert.Equal("2", Game.Label("GUIGame/Left_Anchor/Panel/ProgressBar/Level"));
			// The level reward comes about five seconds later, so 6.2 seconds are run before
			// checking 60 canny and two silver coins.
			Engine.RunSeconds(6.2f);
			Assert.Equal(60, gm.gameDB.myCoin);
			Assert.Equal(2, Engine.Objects().Count(o => o.active && o.tag.StartsWith("CoinSilver")));
			// The next exp coin's effect is shown in view too.
			Engine.Trigger(Game.At("ZoneRing"), "OnTriggerEnter", Drop(CoinFactory.SORT.ExpCoin, 0));
			Assert.Equal(0f, Game.At("Effect/expPos/exp").transform.position.y);
		}
	}
}

/*
 * Exercises the table's moving parts after Game.Play: the pusher's queue, the wall and its timer,
 * the ring and its sensor, impact sounds, the stage mesh merge, and the coin and item factories.
 * Time is advanced with Engine.RunSeconds and contacts are raised with Engine.Trigger and
 * Engine.Collide, so each check follows a known amount of scene time.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Job 20: pusher, wall, ring, ring sensor, coin and item sounds, stage merge; the coin factory.</summary>
public class PartsTests {

	[Fact]
	public void Pusher_PushesFastThenLongerFromItsQueue() {
		using (new Game()) {
			Game.Play();
			DozerSlider slider = Game.Get<DozerSlider>();
			Assert.False(slider.isPush);
			// The fast push starts at once, and the longer one waits in pushQueue behind it.
			slider.setPush(DozerSlider.PushType.fast);
			slider.setPush(DozerSlider.PushType.longer);
			Engine.RunSeconds(0.25f);
			Assert.True(slider.transform.position.y > 0.2f);
			// After 15 s only the longer push is left in the queue; about 11 s later it has ended
			// too and nothing pushes.
			Engine.RunSeconds(15);
			Assert.Equal(new[] {DozerSlider.PushType.longer}, slider.pushQueue);
			Engine.RunSeconds(11.2f);
			Assert.Empty(slider.pushQueue);
			Assert.False(slider.isPush);
			// The fast push's back-and-forth ended with it, and a normal push ends at once.
			float y = slider.transform.position.y;
			Engine.RunSeconds(0.3f);
			Assert.Equal(y, slider.transform.position.y);
			// A normal push neither sets isPush nor joins the queue.
			slider.setPush(DozerSlider.PushType.normal);
			Assert.False(slider.isPush);
			Assert.Empty(slider.pushQueue);
		}
	}

	[Fact]
	public void Wall_RisesWithTimerThenLowers_AndEachWallLastsItsOwnTime() {
		using (new Game()) {
			Game.Play();
			DozerWall wall = Game.Get<DozerWall>();
			// A 75 s wall: after 3.1 s it stands at y 2.5 and the timer shows 1:11, with 71 whole
			// seconds left; 66 s later 0:05; 9 s after that the timer tween plays forward and the
			// wall is back at 0.
			wall.setWall(75);
			Engine.RunSeconds(3.1f);
			Assert.Equal(2.5f, wall.transform.position.y, 2);
			Assert.Equal("1:11", Game.Label("WallTimer"));
			Engine.RunSeconds(66);
			Assert.Equal("0:05", Game.Label("WallTimer"));
			Engine.RunSeconds(9);
			Assert.Equal(AnimationOrTween.Direction.Forward, Game.At("WallTimer").GetComponent<UITweener>().direction);
			Assert.Equal(0f, wall.transform.position.y, 2);
			wall.setWall(20);
			Engine.RunSeconds(21);
			Assert.Equal(AnimationOrTween.Direction.Forward, Game.At("WallTimer").GetComponent<UITweener>().direction);
			// A wall called again while up adds the new time to what is left.
			wall.setWall(20);
			Engine.RunSeconds(10);
			// The 10 s left plus the new 20 make 30, shown as 0:29 after one frame.
			wall.setWall(20);
			Engine.RunFrames(1);
			Assert.Equal("0:29", Game.Label("WallTimer"));
		}
	}

	[Fact]
	public void RingSweeps_AndRingSensorPushesACoinStayingThreeSeconds() {
		using (new Game()) {
			Game.Play();
			Transform ring = Game.Get<DozerRing>().transform;
			// The ring must move within a second and stay within x of -0.67 to 0.67.
			float x = ring.position.x;
			Engine.RunSeconds(1);
			Assert.NotEqual(x, ring.position.x);
			Assert.InRange(ring.position.x, -0.67f, 0.67f);
			Engine.Tap(0, 2);
			GameObject coin = Game.Active("CoinBasic")[0];
			Engine.Trigger(Game.At("RingSensor"), "OnTriggerEnter", coin);
			// A coin entering and staying in the sensor is held at vertical velocity 0; staying
			// past 3.1 s throws it up at 50 to 100.
			Engine.Trigger(Game.At("RingSensor"), "OnTriggerStay", coin);
			Assert.Equal(0f, coin.GetComponent<Rigidbody>().velocity.y);
			Engine.RunSeconds(3.1f);
			Engine.Trigger(Game.At("RingSensor"), "OnTriggerStay", coin);
			Assert.InRange(coin.GetComponent<Rigidbody>().velocity.y, 50, 100);
		}
	}

	[Fact]
	public void CoinAndItemImpacts_SoundOncePerDrop_BigCoinQuakesTheOthers() {
		using (new Game()) {
			ItemData items = new ItemData(0);
			items.arr_myCollectionItemCount[0, 0] = 1;
			items.saveItemInfo();
			Game.Play();
			Engine.Tap(0, 2);
			Engine.RunFrames(1);
			GameObject coin = Game.Active("CoinBasic")[0];
			GameObject stage = GameObject.FindGameObjectWithTag("DozerStage");
			// Collide with 1 plays no sound and with 3 plays CoinAlone; a second 3 adds no second
			// CoinAlone, so a drop sounds only once.
			Engine.Collide(coin, stage, 1);
			Assert.NotEqual("sound CoinAlone", Engine.lines.Last());
			Engine.Collide(coin, stage, 3);
			Assert.Equal("sound CoinAlone", Engine.lines.Last());
			Engine.Collide(coin, stage, 3);
			Assert.Single(Engine.lines, "sound CoinAlone");
			// A big bonus coin hitting a coin plays BigCoinToCoin and sets that coin's vertical
			// velocity to 10.
			Game.Get<CoinFactory>().bonusDrop(CoinFactory.SORT.BigCoin, 0, 1, false);
			Engine.RunFrames(1);
			Engine.Collide(Game.Active("CoinBig10")[0], coin, 3);
			Assert.Equal("sound BigCoinToCoin", Engine.lines.Last());
			Assert.Equal(10f, coin.GetComponent<Rigidbody>().velocity.y);
			// The collection item, placed from the saved count at [0, 0], plays BigAloneCoin when
			// it hits the stage.
			Engine.Collide(Game.Active("CollectionItem")[0], stage, 3);
			Assert.Equal("sound BigAloneCoin", Engine.lines.Last());
			// A coin or an item taken away leaves the shared effects and coin factory to the others.
			UnityEngine.Object.Destroy(coin);
			UnityEngine.Object.Destroy(Game.Active("CollectionItem")[0]);
			// One frame runs so the destroys take effect before the shared objects are looked up.
			Engine.RunFrames(1);
			Assert.NotNull(Game.Get<EffectManager>());
			Assert.NotNull(Game.Get<CoinFactory>());
		}
	}

	[Fact]
	public void StageMerge_CombinesTheChildMeshesIntoTheCollider() {
		using (new Game()) {
			Engine.LoadScene("DozerGame");
			GameObject stage = Game.At("Merge");
			for (int i = 0; i < 2; i++) {
				// Each part gets one vertex at local (0, 1, 0) and sits at x 0 or 1, so the merged
				// mesh holds points at x 0 and 1, both at y 1.
				GameObject part = Game.At("Merge/Stage" + i);
				part.transform.position = new Vector3(i, 0, 0);
				part.GetComponent<MeshFilter>().sharedMesh.vertices.Add(new Vector3(0, 1, 0));
			}
			Engine.RunFrames(1);
			Mesh mesh = stage.GetComponent<MeshCollider>().sharedMesh;
			// Collider and filter share the merged mesh, the parts are switched off and only the
			// parent stays active.
			Assert.Same(stage.GetComponent<MeshFilter>().mesh, mesh);
			Assert.Equal(new[] {1f, 1f}, mesh.vertices.Select(v => v.y));
			Assert.Equal(new[] {0f, 1f}, mesh.vertices.Select(v => v.x));
			Assert.False(Game.At("Merge/Stage0").active);
			Assert.True(stage.active);
		}
	}

	[Fact]
	public void CoinFactory_RecordsDroppedBonusCoinsButNotRegens_CanimalResetClearsBoth() {
		using (new Game()) {
			GameManager gm = Game.Play();
			CoinFactory factory = Game.Get<CoinFactory>();
			// With true as the last argument the exp coin appears but is not recorded; with false,
			// as for the gotcha coins below, the item file records the drop.
			factory.bonusDrop(CoinFactory.SORT.ExpCoin, 1, 1, true);
			Assert.Single(Game.Active("CoinExp50"));
			Assert.Equal(0, new ItemData(0).arr_myExpCoinCount[1]);
			factory.bonusDrop(CoinFactory.SORT.GotchaCoin, 10, 2, false);
			Assert.Equal(1, new ItemData(0).arr_myGotchaCoinCount.Sum());
			Assert.Equal(2, new[] {"CoinGotcha1", "CoinGotcha2", "CoinGotcha3"}.Sum(t => Game.Active(t).Length));
			// Canimal drops 10 and 14 record one coin in each of the two slots, and one Nia coin
			// is on the table.
			factory.canimalCoinDrop(10, 1, false);
			factory.canimalCoinDrop(14, 1, false);
			Assert.Equal(new[] {1, 1}, new ItemData(0).arr_myCanimalsCoinCount);
			Assert.Single(Game.Active("CoinCanimal_Nia"));
			// The reset clears both the records and the canimal coins on the table.
			factory.canimalsCoinReset();
			Assert.Equal(new[] {0, 0}, new ItemData(0).arr_myCanimalsCoinCount);
			Assert.Empty(Game.Active("CoinCanimal_Ato"));
			Assert.Empty(Game.Active("CoinCanimal_Nia"));
		}
	}

	[Fact]
	public void ItemFactory_NewItemsLandOnTheTable() {
		using (new Game()) {
			Game.Play();
			// Every one of forty new items must land with x between -1 and 1.
			for (int i = 0; i < 40; i++) Game.Get<ItemFactory>().createItem(0, 0);
			Assert.All(Game.Active("CollectionItem"), item => Assert.InRange(item.transform.position.x, -1f, 1f));
		}
	}
}

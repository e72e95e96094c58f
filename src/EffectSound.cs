/*
 * Loads a fixed set of sound-effect clips from Resources into six arrays grouped by category, then
 * plays them on demand through the AudioSource attached to the same GameObject. Start must run
 * before any play method, because the arrays are null until then and indexing a null array throws
 * a NullReferenceException. Each public method plays one hard-coded slot with PlayOneShot.
 * OnDestroy clears the arrays and asks Unity to unload the assets nothing else still references.
 */
using UnityEngine;

public class EffectSound : MonoBehaviour
{
		/// <summary>
		/// Slot positions come only from the load order in Start, and each play method names its
		/// slot by number, so reordering or inserting loads changes which sound those methods play.
		/// </summary>
		private AudioClip[] coinSound;
		private AudioClip[] zoneSound;
		private AudioClip[] effectSound;
		private AudioClip[] rewardSound;
		private AudioClip[] buttonSound;
		private AudioClip[] gotchaSound;
		
		/// <summary>
		/// Clearing the references first matters: while the arrays still hold the clips,
		/// UnloadUnusedAssets would count them as in use and keep them loaded.
		/// </summary>
		void OnDestroy()
		{
				if (coinSound != null) {
						coinSound = null;
				}
				if (zoneSound != null) {
						zoneSound = null;
				}
				if (effectSound != null) {
						effectSound = null;
				}
				if (rewardSound != null) {
						rewardSound = null;
				}
				if (buttonSound != null) {
						buttonSound = null;
				}
				if (gotchaSound != null) {
						gotchaSound = null;
				}
				Resources.UnloadUnusedAssets();
		}

		/// <summary>
		/// Each array is sized to exactly its number of loads, for example six coin clips fill
		/// slots 0 to 5, so a new clip needs a larger size as well as a new line.
		/// </summary>
		void Start()
		{
				coinSound = new AudioClip[6];
				coinSound [0] = (AudioClip)Resources.Load("_Sound/coin/CoinAlone", typeof(AudioClip));
				coinSound [1] = (AudioClip)Resources.Load("_Sound/coin/CoinToCoin", typeof(AudioClip));
				coinSound [2] = (AudioClip)Resources.Load("_Sound/coin/BigAloneCoin", typeof(AudioClip));
				coinSound [3] = (AudioClip)Resources.Load("_Sound/coin/BigCoinToCoin", typeof(AudioClip));
				coinSound [4] = (AudioClip)Resources.Load("_Sound/coin/ManyCoinToCoin", typeof(AudioClip));
				coinSound [5] = (AudioClip)Resources.Load("_Sound/coin/ItemCoinToCoin", typeof(AudioClip));

				zoneSound = new AudioClip[4];
				zoneSound [0] = (AudioClip)Resources.Load("_Sound/zone/GoalZone", typeof(AudioClip));
				zoneSound [1] = (AudioClip)Resources.Load("_Sound/zone/OutZone", typeof(AudioClip));
				zoneSound [2] = (AudioClip)Resources.Load("_Sound/zone/RingZone", typeof(AudioClip));
				zoneSound [3] = (AudioClip)Resources.Load("_Sound/zone/GoalItemZone", typeof(AudioClip));

				effectSound = new AudioClip[4];
				effectSound [0] = (AudioClip)Resources.Load("_Sound/effect/LevelUp", typeof(AudioClip));
				effectSound [1] = (AudioClip)Resources.Load("_Sound/effect/Bonus", typeof(AudioClip));
				effectSound [2] = (AudioClip)Resources.Load("_Sound/effect/WallUp", typeof(AudioClip));
				effectSound [3] = (AudioClip)Resources.Load("_Sound/effect/Themechange", typeof(AudioClip));

				rewardSound = new AudioClip[2];
				rewardSound [0] = (AudioClip)Resources.Load("_Sound/reward/RefillRegenCoin", typeof(AudioClip));
				rewardSound [1] = (AudioClip)Resources.Load("_Sound/reward/RefillRewardCoin", typeof(AudioClip));

				buttonSound = new AudioClip[2];
				buttonSound [0] = (AudioClip)Resources.Load("_Sound/button/DonotTap", typeof(AudioClip));
				buttonSound [1] = (AudioClip)Resources.Load("_Sound/button/ButtonTap", typeof(AudioClip));

				gotchaSound = new AudioClip[3];
				gotchaSound [0] = (AudioClip)Resources.Load("_Sound/gotcha/Open", typeof(AudioClip));
				gotchaSound [1] = (AudioClip)Resources.Load("_Sound/gotcha/Run", typeof(AudioClip));
				gotchaSound [2] = (AudioClip)Resources.Load("_Sound/gotcha/Mix", typeof(AudioClip));
		}

		/// <summary>
		/// This acts on the one shared AudioSource, so it silences every effect played through it,
		/// including clips already sounding.
		/// </summary>
		public void soundMute(bool ismute)
		{
				audio.mute = ismute;
		}

		/// <summary>
		/// PlayOneShot lets repeated calls overlap on the single source instead of cutting off the
		/// clip that is still playing.
		/// </summary>
		public void aloneCoin()
		{
				audio.PlayOneShot(coinSound [0]);
		}

		public void coinToCoin()
		{
				audio.PlayOneShot(coinSound [1]);
		}

		public void bigAloneCoin()
		{
				audio.PlayOneShot(coinSound [2]);
		}

		public void bigCoinToCoin()
		{
				audio.PlayOneShot(coinSound [3]);
		}

		public void manyCointoCoin()
		{
				audio.PlayOneShot(coinSound [4]);
		}

		/// <summary>
		/// Slot 5 holds the ItemCoinToCoin clip.
		/// </summary>
		public void bonusDropSound()
		{
				audio.PlayOneShot(coinSound [5]);
		}

		public void levelUp()
		{
				audio.PlayOneShot(effectSound [0]);
		}

		public void bonusSound()
		{
				audio.PlayOneShot(effectSound [1]);
		}

		public void wallUp()
		{
				audio.PlayOneShot(effectSound [2]);
		}

		public void themeChange()
		{
				audio.PlayOneShot(effectSound [3]);
		}

		public void goalZone()
		{
				audio.PlayOneShot(zoneSound [0]);
		}

		/// <summary>
		/// Slot 3 holds the GoalItemZone clip; the zone slots were loaded in the order Goal, Out,
		/// Ring, GoalItem.
		/// </summary>
		public void goalZoneItem()
		{
				audio.PlayOneShot(zoneSound [3]);
		}

		public void outZone()
		{
				audio.PlayOneShot(zoneSound [1]);
		}

		public void ringZone()
		{
				audio.PlayOneShot(zoneSound [2]);
		}

		public void refillRegen()
		{
				audio.PlayOneShot(rewardSound [0]);
		}

		public void refillReward()
		{
				audio.PlayOneShot(rewardSound [1]);
		}

		/// <summary>
		/// Plays the same RefillRewardCoin clip that refillReward plays.
		/// </summary>
		public void shower()
		{
				audio.PlayOneShot(rewardSound [1]);
		}

		/// <summary>
		/// Plays the DonotTap button clip in slot 0.
		/// </summary>
		public void dropLimitSound()
		{
				audio.PlayOneShot(buttonSound [0]);
		}

		public void tapSound()
		{
				audio.PlayOneShot(buttonSound [1]);
		}

		public void gotchaOpen()
		{
				audio.PlayOneShot(gotchaSound [0]);
		}

		public void gotchaRun()
		{
				audio.PlayOneShot(gotchaSound [1]);
		}

		public void gotchaMix()
		{
				audio.PlayOneShot(gotchaSound [2]);
		}
}

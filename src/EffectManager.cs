/*
 * Plays one-shot visual effects, each with a sound, against objects that already exist in the
 * scene. Awake looks up the effect objects by hierarchy path and loads their alternative materials
 * from Resources into arrays. Each public trigger plays a sound through the EffectSound found in
 * Start, picks a material by index and starts a coroutine. The coroutine moves the effect object
 * to a visible position, plays its legacy Animation, waits while it plays and then moves it back
 * down to hide it. Boolean flags make some triggers ignore calls while an earlier run is still
 * going, and every trigger that plays a sound throws if Start found no EffectSound.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Needs a "Curtain" object and an "Effect" hierarchy in the scene, because every lookup below is
/// by exact path and a missing object makes the next member access throw.
/// </summary>
public class EffectManager : MonoBehaviour {
	
	/// <summary>
	/// Assigned in Start rather than Awake. Every sound in this class goes through it, so it must
	/// be set before any trigger is called.
	/// </summary>
	private EffectSound effectsound;
	
	public Animation curtainAni;
	/// <summary>
	/// Set by getGotchaBallEffect and cleared only when the ball coroutine ends. A second gotcha
	/// request in that window is ignored, not queued.
	/// </summary>
	public bool isGotchaAni;
	
	private GameObject eff_GotchaBallAni;
	private GameObject eff_GotchaBallTop;
	private GameObject eff_GotchaBallBottom;
	/// <summary>
	/// Indexed by rarity: normal 0, rare 1, unique 2, as chosen in the switch in
	/// getGotchaBallEffect.
	/// </summary>
	private Material[] mat_ballKind = new Material[3];
	private GameObject eff_CollectionItem;
	private GameObject eff_ItemGotit;
	/// <summary>
	/// Six rows by six columns, read as [row, column] by both getGotchaBallEffect and
	/// goalZoneItemEffect. Either index outside 0..5 throws IndexOutOfRangeException.
	/// </summary>
	private Material[,] mat_items = new Material[6,6];
	
	private GameObject eff_exp;
	private Material[] mat_exp = new Material[3];
	
	private GameObject eff_ringThrough;
	private GameObject eff_changeTheme;
	private GameObject eff_levelUp;
	/// <summary>
	/// Slot 0 is the left-hand object and slot 1 the right-hand one, matching the paths found in
	/// Awake and the direction argument of ohnoEffect.
	/// </summary>
	private GameObject[] eff_ohno = new GameObject[2];
	private GameObject eff_comboreward;
	private GameObject eff_comboreward2;
	private Material[] mat_combo = new Material[3];
	private Material[] mat_combo2 = new Material[3];
	private GameObject eff_item;
	private GameObject eff_item2;
	/// <summary>
	/// Types 0 to 7 are shown on eff_item alone. Types 8 and 9 are shown on eff_item2 together with
	/// a partner material from mat_item2.
	/// </summary>
	private Material[] mat_item = new Material[10];
	/// <summary>
	/// Indexed by itemcoinType minus 8, so item type 8 pairs with slot 0 and type 9 with slot 1.
	/// </summary>
	private Material[] mat_item2 = new Material[2];
	private GameObject eff_gotcha;
	private Material[] mat_gotcha = new Material[3];
	private GameObject eff_canny;
	private Material[] mat_canny = new Material[4];
	private GameObject eff_reward;
	private Material[] mat_reward = new Material[5];

	/// <summary>
	/// Destroys the found scene objects and components, then drops the material arrays and asks
	/// Unity to unload unreferenced assets. For effectsound and curtainAni, Destroy removes the
	/// component only, not the GameObject that holds it.
	/// </summary>
	void OnDestroy() {
		if(effectsound != null) {
			GameObject.Destroy(effectsound);
		}
		if(curtainAni != null) {
			GameObject.Destroy(curtainAni);
		}
		if(eff_GotchaBallAni != null) {
			GameObject.Destroy(eff_GotchaBallAni);
		}
		if(eff_CollectionItem != null) {
			GameObject.Destroy(eff_CollectionItem);
		}
		if(eff_GotchaBallTop != null) {
			GameObject.Destroy(eff_GotchaBallTop);
		}
		if(eff_GotchaBallBottom != null) {
			GameObject.Destroy(eff_GotchaBallBottom);
		}
		if(eff_ItemGotit != null) {
			GameObject.Destroy(eff_ItemGotit);
		}
		if(eff_exp != null) {
			GameObject.Destroy(eff_exp);
		}
		if(eff_ringThrough != null) {
			GameObject.Destroy(eff_ringThrough);
		}
		if(eff_changeTheme != null) {
			GameObject.Destroy(eff_changeTheme);
		}
		if(eff_levelUp != null) {
			GameObject.Destroy(eff_levelUp);
		}
		if(eff_comboreward != null) {
			GameObject.Destroy(eff_comboreward);
		}
		if(eff_comboreward2 != null) {
			GameObject.Destroy(eff_comboreward2);
		}
		if(eff_item != null) {
			GameObject.Destroy(eff_item);
		}
		if(eff_item2 != null) {
			GameObject.Destroy(eff_item2);
		}
		if(eff_gotcha != null) {
			GameObject.Destroy(eff_gotcha);
		}
		if(eff_canny != null) {
			GameObject.Destroy(eff_canny);
		}
		if(eff_reward != null) {
			GameObject.Destroy(eff_reward);
		}
		
		// The arrays are only dereferenced. The materials in them are reclaimed by
		// UnloadUnusedAssets below, once no other object refers to them.
		if(eff_ohno != null) {
			eff_ohno = null;
		}
		if(mat_ballKind != null) {
			mat_ballKind = null;
		}
		if(mat_items != null) {
			mat_items = null;
		}
		if(mat_exp != null) {
			mat_exp = null;
		}
		if(mat_combo != null) {
			mat_combo = null;
		}
		if(mat_combo2 != null) {
			mat_combo2 = null;
		}
		if(mat_item != null) {
			mat_item = null;
		}
		if(mat_item2 != null) {
			mat_item2 = null;
		}
		if(mat_gotcha != null) {
			mat_gotcha = null;
		}
		if(mat_canny != null) {
			mat_canny = null;
		}
		if(mat_reward != null) {
			mat_reward = null;
		}
		Resources.UnloadUnusedAssets();
	}

	/// <summary>
	/// Runs before this object's Start, so every lookup and material load here is done once, up
	/// front. The trigger methods then reuse the cached references instead of searching.
	/// </summary>
	void Awake () {
		
		// Uses the legacy animation shortcut. If no "Curtain" object exists, Find returns null and
		// this line throws.
		curtainAni = GameObject.Find("Curtain").animation;
		
		eff_GotchaBallAni = GameObject.Find("Effect/ballopenPos/ballopen_ballsmoke");
		// ball00 and ball01 are the two halves of the ball; only the bottom half gets its material
		// changed by rarity.
		eff_GotchaBallTop = GameObject.Find("Effect/ballopenPos/ballopen_ballsmoke/gacha ball/ball00");
		eff_GotchaBallBottom = GameObject.Find("Effect/ballopenPos/ballopen_ballsmoke/gacha ball/ball01");
		// Resources.Load gives null for a path that is not found, so a missing asset shows up only
		// later, when that slot is assigned to a renderer.
		mat_ballKind[0] = (Material) Resources.Load("_Effect/ballopen_ballsmoke/Materials/normal", typeof(Material));
		mat_ballKind[1] = (Material) Resources.Load("_Effect/ballopen_ballsmoke/Materials/rare", typeof(Material));
		mat_ballKind[2] = (Material) Resources.Load("_Effect/ballopen_ballsmoke/Materials/unique", typeof(Material));
		
		eff_CollectionItem = GameObject.Find("Effect/collectionItem");
		eff_ItemGotit = GameObject.Find("Effect/collectionItemPos/collection item_fix thunder");
		// Each row is one group of six collectible items and each column one item within the
		// group. For example, mat_items[2,3] is the fourth item of the third group.
		mat_items[0,0] = (Material) Resources.Load("_Effect/collectionitem/Materials/Soccer Ball", typeof(Material));
		mat_items[0,1] = (Material) Resources.Load("_Effect/collectionitem/Materials/Baseball Bat", typeof(Material));
		mat_items[0,2] = (Material) Resources.Load("_Effect/collectionitem/Materials/Golf Club", typeof(Material));
		mat_items[0,3] = (Material) Resources.Load("_Effect/collectionitem/Materials/BasketBall", typeof(Material));
		mat_items[0,4] = (Material) Resources.Load("_Effect/collectionitem/Materials/Rugby Ball", typeof(Material));
		mat_items[0,5] = (Material) Resources.Load("_Effect/collectionitem/Materials/TableTennis Racket", typeof(Material));
		mat_items[1,0] = (Material) Resources.Load("_Effect/collectionitem/Materials/Ribbon", typeof(Material));
		mat_items[1,1] = (Material) Resources.Load("_Effect/collectionitem/Materials/Crown", typeof(Material));
		mat_items[1,2] = (Material) Resources.Load("_Effect/collectionitem/Materials/Lipstick", typeof(Material));
		mat_items[1,3] = (Material) Resources.Load("_Effect/collectionitem/Materials/Mirror", typeof(Material));
		mat_items[1,4] = (Material) Resources.Load("_Effect/collectionitem/Materials/Dress", typeof(Material));
		mat_items[1,5] = (Material) Resources.Load("_Effect/collectionitem/Materials/Shoes", typeof(Material));
		mat_items[2,0] = (Material) Resources.Load("_Effect/collectionitem/Materials/Cookie", typeof(Material));
		mat_items[2,1] = (Material) Resources.Load("_Effect/collectionitem/Materials/Bread", typeof(Material));
		mat_items[2,2] = (Material) Resources.Load("_Effect/collectionitem/Materials/Juice", typeof(Material));
		mat_items[2,3] = (Material) Resources.Load("_Effect/collectionitem/Materials/Donuts", typeof(Material));
		mat_items[2,4] = (Material) Resources.Load("_Effect/collectionitem/Materials/Icecream", typeof(Material));
		mat_items[2,5] = (Material) Resources.Load("_Effect/collectionitem/Materials/Fried Chicken", typeof(Material));
		mat_items[3,0] = (Material) Resources.Load("_Effect/collectionitem/Materials/Pearl Necklace", typeof(Material));
		mat_items[3,1] = (Material) Resources.Load("_Effect/collectionitem/Materials/Emerald", typeof(Material));
		mat_items[3,2] = (Material) Resources.Load("_Effect/collectionitem/Materials/Diamond Ring", typeof(Material));
		mat_items[3,3] = (Material) Resources.Load("_Effect/collectionitem/Materials/Key", typeof(Material));
		mat_items[3,4] = (Material) Resources.Load("_Effect/collectionitem/Materials/Diamon", typeof(Material));
		mat_items[3,5] = (Material) Resources.Load("_Effect/collectionitem/Materials/Gold", typeof(Material));
		mat_items[4,0] = (Material) Resources.Load("_Effect/collectionitem/Materials/Flower", typeof(Material));
		mat_items[4,1] = (Material) Resources.Load("_Effect/collectionitem/Materials/LadyBug", typeof(Material));
		mat_items[4,2] = (Material) Resources.Load("_Effect/collectionitem/Materials/Dragonfly", typeof(Material));
		mat_items[4,3] = (Material) Resources.Load("_Effect/collectionitem/Materials/Duck", typeof(Material));
		mat_items[4,4] = (Material) Resources.Load("_Effect/collectionitem/Materials/Butterfly", typeof(Material));
		mat_items[4,5] = (Material) Resources.Load("_Effect/collectionitem/Materials/Bee", typeof(Material));
		mat_items[5,0] = (Material) Resources.Load("_Effect/collectionitem/Materials/Sunglasses", typeof(Material));
		mat_items[5,1] = (Material) Resources.Load("_Effect/collectionitem/Materials/Hat", typeof(Material));
		mat_items[5,2] = (Material) Resources.Load("_Effect/collectionitem/Materials/Telescope", typeof(Material));
		mat_items[5,3] = (Material) Resources.Load("_Effect/collectionitem/Materials/Camera", typeof(Material));
		mat_items[5,4] = (Material) Resources.Load("_Effect/collectionitem/Materials/Compass", typeof(Material));
		mat_items[5,5] = (Material) Resources.Load("_Effect/collectionitem/Materials/Luggage", typeof(Material));
		
		eff_exp = GameObject.Find("Effect/expPos/exp");
		mat_exp[0] = (Material) Resources.Load("_Effect/exp/Materials/exp 25", typeof(Material));
		mat_exp[1] = (Material) Resources.Load("_Effect/exp/Materials/exp 50", typeof(Material));
		mat_exp[2] = (Material) Resources.Load("_Effect/exp/Materials/exp 100", typeof(Material));
		
		eff_item = GameObject.Find("Effect/itemcoinPos/itemcoin canimal");
		mat_item[0] = (Material) Resources.Load("_Effect/itemcoin/Materials/long", typeof(Material));
		mat_item[1] = (Material) Resources.Load("_Effect/itemcoin/Materials/speed", typeof(Material));
		mat_item[2] = (Material) Resources.Load("_Effect/itemcoin/Materials/smash", typeof(Material));
		mat_item[3] = (Material) Resources.Load("_Effect/itemcoin/Materials/wall", typeof(Material));
		mat_item[4] = (Material) Resources.Load("_Effect/itemcoin/Materials/gotcha", typeof(Material));
		mat_item[5] = (Material) Resources.Load("_Effect/itemcoin/Materials/silver", typeof(Material));
		mat_item[6] = (Material) Resources.Load("_Effect/itemcoin/Materials/big", typeof(Material));
		mat_item[7] = (Material) Resources.Load("_Effect/itemcoin/Materials/canimal", typeof(Material));
		mat_item[8] = (Material) Resources.Load("_Effect/itemcoin/Materials/luckyeffect", typeof(Material));
		mat_item[9] = (Material) Resources.Load("_Effect/itemcoin/Materials/luckyexp", typeof(Material));
		
		eff_item2 = GameObject.Find("Effect/itemcoinPos/itemcoin star");
		mat_item2[0] = (Material) Resources.Load("_Effect/itemcoin/Materials/shakeeffect", typeof(Material));
		mat_item2[1] = (Material) Resources.Load("_Effect/itemcoin/Materials/shakeexp", typeof(Material));
		
		eff_gotcha = GameObject.Find("Effect/gachaPos/gacha");
		mat_gotcha[0] = (Material) Resources.Load("_Effect/gacha/Materials/one", typeof(Material));
		mat_gotcha[1] = (Material) Resources.Load("_Effect/gacha/Materials/two", typeof(Material));
		mat_gotcha[2] = (Material) Resources.Load("_Effect/gacha/Materials/three", typeof(Material));
		
		eff_canny = GameObject.Find("Effect/cannyPos/canny");
		mat_canny[0] = (Material) Resources.Load("_Effect/canny/Materials/canny3", typeof(Material));
		mat_canny[1] = (Material) Resources.Load("_Effect/canny/Materials/canny5", typeof(Material));
		mat_canny[2] = (Material) Resources.Load("_Effect/canny/Materials/canny10", typeof(Material));
		mat_canny[3] = (Material) Resources.Load("_Effect/canny/Materials/canny20", typeof(Material));
		
		eff_ringThrough = GameObject.Find("Effect/doublePos/double");
		
		eff_changeTheme = GameObject.Find("Effect/changePos/change");
		
		eff_levelUp = GameObject.Find("Effect/levelupPos/levelup");
		
		// Both objects share the name "oh no" under different parents, so the full path is what
		// tells them apart.
		eff_ohno[0] = GameObject.Find("Effect/ohnoPos_Left/oh no");
		eff_ohno[1] = GameObject.Find("Effect/ohnoPos_Right/oh no");
		
		eff_comboreward = GameObject.Find("Effect/textPos/great");
		mat_combo[0] = (Material) Resources.Load("_Effect/text02/Materials/good", typeof(Material));
		mat_combo[1] = (Material) Resources.Load("_Effect/text02/Materials/great", typeof(Material));
		mat_combo[2] = (Material) Resources.Load("_Effect/text02/Materials/excellent", typeof(Material));
		
		eff_comboreward2 = GameObject.Find("Effect/textPos/perpect");
		mat_combo2[0] = (Material) Resources.Load("_Effect/text01/Materials/perpect", typeof(Material));
		mat_combo2[1] = (Material) Resources.Load("_Effect/text01/Materials/crazy", typeof(Material));
		
		eff_reward = GameObject.Find("Effect/bonusPos/bonus");
		mat_reward[0] = (Material) Resources.Load("_Effect/bonus/Materials/combobonus", typeof(Material));
		mat_reward[1] = (Material) Resources.Load("_Effect/bonus/Materials/goldbonus", typeof(Material));
		mat_reward[2] = (Material) Resources.Load("_Effect/bonus/Materials/levelupbonus", typeof(Material));
		mat_reward[3] = (Material) Resources.Load("_Effect/bonus/Materials/luckychance", typeof(Material));
		mat_reward[4] = (Material) Resources.Load("_Effect/bonus/Materials/welcomebonus", typeof(Material));
		
		// Frees any assets that are no longer referenced after loading; the materials just stored
		// in the arrays stay referenced and are kept.
		Resources.UnloadUnusedAssets();
	}
	
	void Start () {
		// Takes the first active EffectSound in the scene. If there is none, the cast leaves the
		// field null and every later sound call throws NullReferenceException.
		effectsound = FindObjectOfType(typeof(EffectSound)) as EffectSound;
	}
	
	
	/***** Gotcha Function ******/
	public void getGotchaSound () {
		// Finds the particle system by path on every call, since it is not cached in Awake.
		effectsound.gotchaMix();
		GameObject.Find("Coins/ItemParticle").GetComponent<ParticleSystem>().Play();
	}
	/// <summary>
	/// Trace for (rare, 2, 3): the bottom half gets mat_ballKind[1], the item mesh gets
	/// mat_items[2,3], and the coroutine starts. An enum value outside the three cases leaves the
	/// ball's previous material in place.
	/// </summary>
	public void getGotchaBallEffect (ItemFactory.TYPE collectionType, int theme, int num) {
		if(!isGotchaAni) {
			isGotchaAni = true;
			switch(collectionType) {
			case ItemFactory.TYPE.normal:
				eff_GotchaBallBottom.GetComponent<MeshRenderer>().material = mat_ballKind[0];
				break;
			case ItemFactory.TYPE.rare:
				eff_GotchaBallBottom.GetComponent<MeshRenderer>().material = mat_ballKind[1];
				break;
			case ItemFactory.TYPE.unique:
				eff_GotchaBallBottom.GetComponent<MeshRenderer>().material = mat_ballKind[2];
				break;
			}
			GameObject.Find("Effect/collectionItem/item").GetComponent<MeshRenderer>().material = mat_items[theme, num];
			StartCoroutine(getGotchaBallEffectShow());
		}
	}
	/// <summary>
	/// Timeline: 1.5 s delay, the ball animation runs at the origin until it stops, then the item
	/// rises to (0,1,2) and scales up. It holds for 3 s, then the item drops to y -2 and scales
	/// down and the ball moves to y -1. The flag clears 2.5 s later, about 7 s plus the animation
	/// length after the call.
	/// </summary>
	IEnumerator getGotchaBallEffectShow () {
		yield return new WaitForSeconds(1.5f);
		
		eff_GotchaBallAni.transform.position = new Vector3 (0.0f, 0.0f, 0.0f);
		eff_GotchaBallAni.animation.Play();
		effectsound.gotchaRun();
		while (eff_GotchaBallAni.animation.isPlaying) {
			yield return null;
		}
		
		eff_CollectionItem.transform.position = new Vector3 (0.0f, 1.0f, 2.0f);
		eff_CollectionItem.GetComponent<TweenScale>().Play(true);
		effectsound.gotchaOpen();
		yield return new WaitForSeconds(3.0f);
		eff_CollectionItem.transform.position = new Vector3 (0.0f, -2.0f, 2.0f);
		eff_CollectionItem.GetComponent<TweenScale>().Play(false);
		eff_GotchaBallAni.transform.position = new Vector3 (0.0f, -1.0f, 0.0f);
		yield return new WaitForSeconds(2.5f);
		isGotchaAni = false;
	}
	/***** Exp Function *****/
	public void dropExp (int expType) {
		// The sound plays even when the index is rejected. For example, expType 3 gives the sound
		// but no animation, because only 0..2 have a material.
		effectsound.goalZone();
		if(expType >= 0 && expType < 3) {
			StartCoroutine(dropExpShow(expType));
		}
	}
	/// <summary>
	/// Showing means moving to the origin and hiding means moving to y -1; the object is never
	/// deactivated. A second call while one is running reuses the same object, so the first run's
	/// hide step can cut the second one short.
	/// </summary>
	IEnumerator dropExpShow (int expType) {
		eff_exp.transform.position = new Vector3 (0.0f, 0.0f, 0.0f);
		GameObject.Find("Effect/expPos/exp/exp 100/1 exp").GetComponent<MeshRenderer>().material = mat_exp[expType];
		eff_exp.animation.Play();
		// Polls once per frame until the legacy Animation reports that it has finished, then holds
		// for half a second before hiding.
		while (eff_exp.animation.isPlaying) {
			yield return null;
		}
		yield return new WaitForSeconds(0.5f);
		eff_exp.transform.position = new Vector3 (0.0f, -1.0f, 0.0f);
	}
	/**** ItemCoin Function *****/
	public void itemCoinEffect (int itemcoinType) {
		effectsound.goalZone();
		// The bound of 10 matches the length of mat_item, so any accepted value has a material.
		if(itemcoinType >= 0 && itemcoinType < 10) {
			StartCoroutine(itemCoinEffectShow(itemcoinType));
		}
	}
	IEnumerator itemCoinEffectShow (int itemcoinType) {
		// For itemcoinType 9, the star variant shows mat_item[9] on the icon and mat_item2[9-8] =
		// mat_item2[1] on the exp part.
		if(itemcoinType >= 8) {
			eff_item2.transform.position = new Vector3 (0.0f, 0.0f, 0.0f);
			GameObject.Find("Effect/itemcoinPos/itemcoin star/itemicon/1 itemcoin star").GetComponent<MeshRenderer>().material = mat_item[itemcoinType];
			GameObject.Find("Effect/itemcoinPos/itemcoin star/itemicon/0 itemcoin star exp").GetComponent<MeshRenderer>().material = mat_item2[itemcoinType-8];
			eff_item2.animation.Play();
			while (eff_item2.animation.isPlaying) {
				yield return null;
			}
			yield return new WaitForSeconds(0.5f);
			eff_item2.transform.position = new Vector3 (0.0f, -1.0f, 0.0f);
		} else {
			// Types 0 to 7 use the single-icon object, so mat_item2 is not touched on this branch.
			eff_item.transform.position = new Vector3 (0.0f, 0.0f, 0.0f);
			GameObject.Find("Effect/itemcoinPos/itemcoin canimal/itemicon/1 itemcoin canimal").GetComponent<MeshRenderer>().material = mat_item[itemcoinType];
			eff_item.animation.Play();
			while (eff_item.animation.isPlaying) {
				yield return null;
			}
			yield return new WaitForSeconds(0.5f);
			eff_item.transform.position = new Vector3 (0.0f, -1.0f, 0.0f);
		}
	}
	/***** Gatcha Function *****/
	public void gotchCoinEffect (int gotchaType) {
		// There is no range check here, unlike dropExp. gotchaType must be 0..2, or the coroutine
		// throws when it indexes mat_gotcha, after the sound has already played.
		effectsound.goalZone();
		StartCoroutine(gotchCoinEffectShow(gotchaType));
	}
	IEnumerator gotchCoinEffectShow(int gotchaType) {
		eff_gotcha.transform.position = new Vector3 (0.0f, 0.0f, 0.0f);
		GameObject.Find("Effect/gachaPos/gacha/gacha/0 gacha +").GetComponent<MeshRenderer>().material = mat_gotcha[gotchaType];
		eff_gotcha.animation.Play();
		while (eff_gotcha.animation.isPlaying) {
			yield return null;
		}
		yield return new WaitForSeconds(0.5f);
		eff_gotcha.transform.position = new Vector3 (0.0f, -1.0f, 0.0f);
	}
	/***** Silver Big Function *****/
	public void silverbigCoinEffect (int cannyType) {
		// cannyType must be 0..3, the four slots of mat_canny; no check is made before the
		// coroutine indexes it.
		effectsound.goalZone();
		StartCoroutine(silverbigCoinEffectShow(cannyType));
	}
	IEnumerator silverbigCoinEffectShow(int cannyType) {
		eff_canny.transform.position = new Vector3 (0.0f, 0.0f, 0.0f);
		GameObject.Find("Effect/cannyPos/canny/canny/1 canny").GetComponent<MeshRenderer>().material = mat_canny[cannyType];
		eff_canny.animation.Play();
		while (eff_canny.animation.isPlaying) {
			yield return null;
		}
		yield return new WaitForSeconds(0.5f);
		eff_canny.transform.position = new Vector3 (0.0f, -1.0f, 0.0f);
	}
	/***** Ring Through Function *****/
	public void ringThroughEffect () {
		// Uses no material, so this trigger takes no argument; the same show, wait and hide
		// pattern runs with a fixed visual.
		effectsound.ringZone();
		StartCoroutine(ringThroughEffectShow());
	}
	IEnumerator ringThroughEffectShow() {
		eff_ringThrough.transform.position = new Vector3 (0.0f, 0.0f, 0.0f);
		eff_ringThrough.animation.Play();
		while (eff_ringThrough.animation.isPlaying) {
			yield return null;
		}
		yield return new WaitForSeconds(0.5f);
		eff_ringThrough.transform.position = new Vector3 (0.0f, -1.0f, 0.0f);
	}
	/***** Theme Change Function *****/
	public void themeChangeEffect () {
		effectsound.themeChange();
		StartCoroutine(themeChangeEffectShow());
	}
	IEnumerator themeChangeEffectShow() {
		// Assumes "Coins/Sparkle Rising" has at least two legacy ParticleEmitter components among
		// itself and its children. Only the first two are switched, and they are looked up again
		// on each access.
		GameObject.Find("Coins/Sparkle Rising").GetComponentsInChildren<ParticleEmitter>()[0].emit = true;
		GameObject.Find("Coins/Sparkle Rising").GetComponentsInChildren<ParticleEmitter>()[1].emit = true;
		
		eff_changeTheme.transform.position = new Vector3 (0.0f, 0.0f, 0.0f);
		eff_changeTheme.animation.Play();
		while (eff_changeTheme.animation.isPlaying) {
			yield return null;
		}
		// Holds for 1 s after the animation ends and hides the object, but the sparkles keep
		// emitting for another 2 s before they are switched off.
		yield return new WaitForSeconds(1.0f);
		eff_changeTheme.transform.position = new Vector3 (0.0f, -1.0f, 0.0f);
		yield return new WaitForSeconds(2.0f);
		GameObject.Find("Coins/Sparkle Rising").GetComponentsInChildren<ParticleEmitter>()[0].emit = false;
		GameObject.Find("Coins/Sparkle Rising").GetComponentsInChildren<ParticleEmitter>()[1].emit = false;
	}
	/***** Level Up Function *****/
	public void levelupEffect () {
		effectsound.levelUp();
		StartCoroutine(levelupEffectShow());
	}
	IEnumerator levelupEffectShow() {
		GameObject.Find("Coins/Sparkle Rising").GetComponentsInChildren<ParticleEmitter>()[0].emit = true;
		GameObject.Find("Coins/Sparkle Rising").GetComponentsInChildren<ParticleEmitter>()[1].emit = true;
		
		// Shown at y -0.3 and hidden at y -2, unlike the 0 and -1 used by most other effects.
		eff_levelUp.transform.position = new Vector3 (0.0f, -0.3f, 0.0f);
		eff_levelUp.animation.Play();
		while (eff_levelUp.animation.isPlaying) {
			yield return null;
		}
		yield return new WaitForSeconds(1.0f);
		eff_levelUp.transform.position = new Vector3 (0.0f, -2.0f, 0.0f);
		yield return new WaitForSeconds(2.0f);
		GameObject.Find("Coins/Sparkle Rising").GetComponentsInChildren<ParticleEmitter>()[0].emit = false;
		GameObject.Find("Coins/Sparkle Rising").GetComponentsInChildren<ParticleEmitter>()[1].emit = false;
	}
	/***** Oh no Function *****/
	public void ohnoEffect (int direction) {
		// direction(0:) path Left !!
		effectsound.outZone();
		// direction 0 picks the left object and 1 the right. Any other value throws
		// IndexOutOfRangeException inside the coroutine, after the sound has played.
		StartCoroutine(ohnoEffectShow(direction));
	}
	IEnumerator ohnoEffectShow(int direction) {
		eff_ohno[direction].transform.position = new Vector3 (0.0f, -0.3f, 0.0f);
		eff_ohno[direction].animation.Play();
		while (eff_ohno[direction].animation.isPlaying) {
			yield return null;
		}
		yield return new WaitForSeconds(1.0f);
		eff_ohno[direction].transform.position = new Vector3 (0.0f, -2.0f, 0.0f);
	}
	/***** Reward Combo Effect *****/
	public void rewardComboEffect (int comboType) {
		effectsound.bonusSound();
		StartCoroutine(rewardComboEffectShow(comboType));
	}
	IEnumerator rewardComboEffectShow (int comboType) {
		GameObject.Find("Coins/Sparkle Rising").GetComponentsInChildren<ParticleEmitter>()[0].emit = true;
		GameObject.Find("Coins/Sparkle Rising").GetComponentsInChildren<ParticleEmitter>()[1].emit = true;
		// comboType 0..2 uses the text02 object and mat_combo. Values 3 and 4 use the text01
		// object through comboType minus 3, so 4 maps to mat_combo2[1]; 5 or more would go past
		// the end of mat_combo2.
		if(comboType >= 3) {
			eff_comboreward2.transform.position = new Vector3 (0.0f, 0.0f, 0.0f);
			GameObject.Find("Effect/textPos/perpect/perpect/0 perpect").GetComponent<MeshRenderer>().material = mat_combo2[comboType-3];
			eff_comboreward2.animation.Play();
			while (eff_comboreward2.animation.isPlaying) {
				yield return null;
			}
			yield return new WaitForSeconds(0.5f);
			eff_comboreward2.transform.position = new Vector3 (0.0f, -1.0f, 0.0f);
		} else {
			eff_comboreward.transform.position = new Vector3 (0.0f, 0.0f, 0.0f);
			GameObject.Find("Effect/textPos/great/great/1 great").GetComponent<MeshRenderer>().material = mat_combo[comboType];
			eff_comboreward.animation.Play();
			while (eff_comboreward.animation.isPlaying) {
				yield return null;
			}
			yield return new WaitForSeconds(0.5f);
			eff_comboreward.transform.position = new Vector3 (0.0f, -1.0f, 0.0f);
		}
		// Whichever branch ran, the sparkles emit for one more second after the text is hidden.
		yield return new WaitForSeconds(1.0f);
		GameObject.Find("Coins/Sparkle Rising").GetComponentsInChildren<ParticleEmitter>()[0].emit = false;
		GameObject.Find("Coins/Sparkle Rising").GetComponentsInChildren<ParticleEmitter>()[1].emit = false;
	}
	/***** Reward Effect *****/
	public void rewardEffect (int rewardType) {
		effectsound.bonusSound();
		// The material is set here, before the coroutine starts, so rewardType must be 0..4 or
		// this call throws before any animation runs.
		GameObject.Find("Effect/bonusPos/bonus/bonus/1 bonus").GetComponent<MeshRenderer>().material = mat_reward[rewardType];
		StartCoroutine(rewardEffectShow());
	}
	IEnumerator rewardEffectShow() {
		eff_reward.transform.position = new Vector3 (0.0f, 0.0f, 0.0f);
		eff_reward.animation.Play();
		while (eff_reward.animation.isPlaying) {
			yield return null;
		}
		yield return new WaitForSeconds(0.5f);
		eff_reward.transform.position = new Vector3 (0.0f, -1.0f, 0.0f);
	}
	/***** Collection Item Effect *****/
	public void goalZoneItemEffect (int canimalidx, int itemidx) {
		effectsound.goalZoneItem();
		// Reads the same mat_items table as the gotcha ball, with canimalidx as the row and
		// itemidx as the column.
		GameObject.Find("Effect/collectionItemPos/collection item_fix thunder/collectionitem/0 collectionitem").GetComponent<MeshRenderer>().material = mat_items[canimalidx, itemidx];
		StartCoroutine(goalZoneItemEffectShow());
		// Uses Unity's legacy iOS utility to vibrate the device right after the effect starts.
		iPhoneUtils.Vibrate();
	}
	/// <summary>
	/// Timeline: the item shows at y 2 until its animation ends, then holds 2 s and hides at y -2.
	/// The sparkles stop 2.5 s later, and trophyTweenScale is called 1.5 s after that, about 6 s
	/// plus the animation length after the start.
	/// </summary>
	IEnumerator goalZoneItemEffectShow() {
		GameObject.Find("Coins/Sparkle Rising").GetComponentsInChildren<ParticleEmitter>()[0].emit = true;
		GameObject.Find("Coins/Sparkle Rising").GetComponentsInChildren<ParticleEmitter>()[1].emit = true;
		
		eff_ItemGotit.transform.position = new Vector3 (0.0f, 2.0f, 0.0f);
		eff_ItemGotit.animation.Play();
		while (eff_ItemGotit.animation.isPlaying) {
			yield return null;
		}
		yield return new WaitForSeconds(2.0f);
		eff_ItemGotit.transform.position = new Vector3 (0.0f, -2.0f, 0.0f);
		yield return new WaitForSeconds(2.5f);
		GameObject.Find("Coins/Sparkle Rising").GetComponentsInChildren<ParticleEmitter>()[0].emit = false;
		GameObject.Find("Coins/Sparkle Rising").GetComponentsInChildren<ParticleEmitter>()[1].emit = false;
		yield return new WaitForSeconds(1.5f);
		trophyTweenScale();
	}
	/// <summary>
	/// Only plays a sound; there is no visual for this event.
	/// </summary>
	public void dropLimit () {
		effectsound.dropLimitSound();
	}
/***** TweenScale Effect *****/
	public void trophyTweenScale() {
		// The sound plays on every call, even when the flag below makes the call skip the pulse.
		effectsound.manyCointoCoin();
		if(!trophyshake) {
			trophyshake = true;
			// Enabling the TweenScale component starts its scaling. trophyAction turns it off
			// after 3 s and resets the scale, since stopping the tween alone would leave the
			// button wherever the tween had reached.
			GameObject.Find("GUI/GUIGame/Right_Anchor/Panel/world_button").GetComponent<TweenScale>().enabled = true;
			StartCoroutine(trophyAction());
		}
	}
	IEnumerator trophyAction () {
		yield return new WaitForSeconds(3.0f);
		GameObject.Find("GUI/GUIGame/Right_Anchor/Panel/world_button").GetComponent<TweenScale>().enabled = false;
		// The reset scale has z set to 0, the same value used for the shop button below.
		GameObject.Find("GUI/GUIGame/Right_Anchor/Panel/world_button").transform.localScale = new Vector3(1.0f, 1.0f, 0.0f);
		trophyshake = false;
	}
	/// <summary>
	/// Same guard, enable, wait 3 s and reset sequence as the trophy button, applied to the shop
	/// button with its own flag.
	/// </summary>
	public void shopTweenScale() {
		effectsound.dropLimitSound();
		if(!shopshake) {
			shopshake = true;
			GameObject.Find("GUI/GUIGame/Left_Anchor/Panel/shop_button").GetComponent<TweenScale>().enabled = true;
			StartCoroutine(shopAction());
		}
	}
	IEnumerator shopAction () {
		yield return new WaitForSeconds(3.0f);
		GameObject.Find("GUI/GUIGame/Left_Anchor/Panel/shop_button").GetComponent<TweenScale>().enabled = false;
		GameObject.Find("GUI/GUIGame/Left_Anchor/Panel/shop_button").transform.localScale = new Vector3(1.0f, 1.0f, 0.0f);
		shopshake = false;
	}
	public void gotchaTweenScale() {
		effectsound.tapSound();
		if(!gotchashake) {
			gotchashake = true;
			// Plays the tween forward here, and gotchaAction plays it back 0.1 s later, giving a
			// short press-like pulse.
			GameObject.Find("GUI/GUIGame/Right_Anchor/Panel/gotchaButton").GetComponent<TweenScale>().Play(true);
			StartCoroutine(gotchaAction());
		}
	}
	IEnumerator gotchaAction () {
		yield return new WaitForSeconds(0.1f);
		GameObject.Find("GUI/GUIGame/Right_Anchor/Panel/gotchaButton").GetComponent<TweenScale>().Play(false);
		gotchashake = false;
	}
	/// <summary>
	/// Plays no sound, unlike the other button pulses. The reverse play follows after 0.05 s, and
	/// calls during that window are dropped by coinshake.
	/// </summary>
	public void coinTweenScale() {
		if(!coinshake) {
			coinshake = true;
			GameObject.Find("GUI/GUIGame/Top_Anchor/Panel/CoinImage").GetComponent<TweenScale>().Play(true);
			StartCoroutine(coinAction());
		}
	}
	IEnumerator coinAction () {
		yield return new WaitForSeconds(0.05f);
		GameObject.Find("GUI/GUIGame/Top_Anchor/Panel/CoinImage").GetComponent<TweenScale>().Play(false);
		coinshake = false;
	}
/***** Sound *****/
	public void wallUp () {
		// From here on, most methods only forward to EffectSound so that other scripts need just
		// this one reference.
		effectsound.wallUp();
	}
	public void bonusCoinSound () {
		effectsound.bonusDropSound();
	}
	public void shower () {
		effectsound.shower();
	}
	/// <summary>
	/// Calls the same shower sound as shower() above, not the EffectSound method named
	/// manyCointoCoin.
	/// </summary>
	public void manyCointoCoin () {
		effectsound.shower();
	}
	public void refillRegen () {
		effectsound.refillRegen();
	}
	public void refillReward () {
		effectsound.refillReward();
	}
	/// <summary>
	/// Each flag is set by its tween method and cleared only by the matching coroutine, so one
	/// pulse per button can run at a time.
	/// </summary>
	private bool trophyshake = false;
	private bool shopshake = false;
	private bool gotchashake = false;
	private bool coinshake = false;
	public void aloneCoin () {
		effectsound.aloneCoin();
	}
	public void coinToCoin () {
		effectsound.coinToCoin();
	}
	public void bigAloneCoin () {
		effectsound.bigAloneCoin();
	}
	public void bigCoinToCoin () {
		effectsound.bigCoinToCoin();
	}
	
}

using UnityEngine;

/// <summary>
/// The Google Play products of the canny shop, in the order of MainManager's shop_Sprites, and what
/// each one gives: canny for the first four, lucky capsules for the last.
/// </summary>
public class ShopManager : MonoBehaviour {
	public string[] googleplay_productId = {"oblanix.canimals.80canny", "oblanix.canimals.160canny", "oblanix.canimals.320canny", "oblanix.canimals.960canny", "oblanix.canimals.12luckycapsules"};
	public string[] googleplay_canny = {"80", "160", "320", "960", "12"};
}

/*
 * Mirrors ZoneLeftOut with ohno effect 1: DozerWall and DozerStage colliders are ignored, others
 * not tagged CoinBasic play the effect, and each of them goes to GameManager as reward kind 0.
 */
using UnityEngine;

public class ZoneRightOut : MonoBehaviour {
	GameManager gameManager;
	EffectManager effectmanager;
	
	// Use this for initialization
	void Start () {
		gameManager = FindObjectOfType(typeof(GameManager)) as GameManager;
		effectmanager = FindObjectOfType(typeof(EffectManager)) as EffectManager;
	}

	void OnDestroy () {
		if( gameManager != null ) {
			Destroy( gameManager );	
		}
		Resources.UnloadUnusedAssets();
	}
	
	void OnTriggerEnter(Collider col) {
		if (col.tag == "DozerWall" ||col.tag == "DozerStage") {
			//블럭, 월, 마진블럭
		} else {
			if (col.gameObject.tag != "CoinBasic") { // 동전 레프트 아웃후 오노 사라짐
				effectmanager.ohnoEffect(1);
			}
			gameManager.triggerReward(0, col);
		}
	}		
}

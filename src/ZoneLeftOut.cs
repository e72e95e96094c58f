/*
 * Reacts to colliders entering this trigger: those tagged DozerWall or DozerStage are ignored; any
 * other plays ohno effect 0 unless it is tagged CoinBasic, and is then passed to GameManager as
 * reward kind 0.
 */
using UnityEngine;

public class ZoneLeftOut : MonoBehaviour {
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
		if( effectmanager != null ) {
			Destroy( effectmanager );	
		}
		Resources.UnloadUnusedAssets();
	}
	
	void OnTriggerEnter(Collider col) {
		if (col.tag == "DozerWall" || col.tag == "DozerStage") {
			//블럭, 월, 마진블럭
		} else {	
			if (col.gameObject.tag != "CoinBasic") { // 동전 레프트 아웃후 오노 사라짐
				effectmanager.ohnoEffect(0);
			}   
			gameManager.triggerReward(0, col);
		}
	}		
}

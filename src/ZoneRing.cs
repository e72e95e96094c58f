using UnityEngine;
using System.Collections;

public class ZoneRing : MonoBehaviour {
	GameManager gameManager;
	
	// Use this for initialization
	void Start () {
		gameManager = FindObjectOfType(typeof(GameManager)) as GameManager;
	}

	void OnDestroy () {
		if( gameManager != null ) {
			Destroy( gameManager );	
		}
		Resources.UnloadUnusedAssets();
	}
	
	void OnTriggerEnter(Collider col) {
		// Reward kind 2 fires on every entry, then sparks emit for half a second.
		gameManager.triggerReward(2, col);
		GetComponentInChildren<ParticleEmitter>().emit = true;
		// A new entry restarts the half second, so an earlier timer does not cut its sparks short.
		StopAllCoroutines();
		StartCoroutine(sparkTime());
	}
	
	IEnumerator sparkTime() {
		// The emitter is looked up again here, so it must still be a child when the half second
		// ends.
		yield return new WaitForSeconds(0.5f);
		GetComponentInChildren<ParticleEmitter>().emit = false;
	}	
}

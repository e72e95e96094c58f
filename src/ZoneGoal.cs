/*
 * Reports every collider leaving this trigger to the scene's GameManager as reward kind 1.
 */
using UnityEngine;

public class ZoneGoal : MonoBehaviour {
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
	
	void OnTriggerExit(Collider col) {
		gameManager.triggerReward(1, col);
	}
}

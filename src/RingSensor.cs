/*
 * Pushes a collider's rigidbody once more than three seconds have passed since the latest trigger
 * entry, then stops counting until the next entry; one clock is shared by all colliders, so any
 * new entry restarts it.
 */
using UnityEngine;

public class RingSensor : MonoBehaviour {
	private float startTime;
	private bool isCounting;
	
	void Start() {
		isCounting = false;
	}
	
	void OnDestroy () {
		Resources.UnloadUnusedAssets();
	}
	
	void OnTriggerEnter (Collider col) {
		isCounting = true;
		startTime = Time.time;
	}
	
	void OnTriggerStay (Collider col) {
		if (isCounting == true && (Time.time - startTime) > 3) {
			if(col.attachedRigidbody)
			{
				col.attachedRigidbody.AddForce(Random.Range(-1,1), Random.Range(50,100), Random.Range(-10,-20));
			}
			isCounting = false;
		}
	}
}

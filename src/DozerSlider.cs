/*
 * Runs queued pushes one at a time. setPush appends a push type and, only when the slider is idle,
 * starts the head of pushQueue. doPush resets the position, may start an iTween move, and always
 * starts counter. counter removes the finished head, then starts the next push or marks the slider
 * idle. While idle, Update bobs the object along z.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DozerSlider : MonoBehaviour {
	
	public enum PushType {normal, fast, longer};
	
	private Transform myTransform;
	public bool isPush = true;
	
	
	private Vector3 pos;
	public List<PushType> pushQueue = new List<PushType>();
	
	void OnDestroy(){
		if (myTransform != null){
			Destroy(myTransform);
		}
		
		
		if (pushQueue != null){
			pushQueue = null;
		}
		
		
		Resources.UnloadUnusedAssets();
	}
	
	void Awake() {
		myTransform = transform;
		
	}
	
	void Start () {
		myTransform = transform;
		
		// doPush snaps to this position before each push.
		pos = new Vector3(0f, 0f, -2.2f);
		
	}

	void Update () {	
		
	if (!isPush) {
			// When idle, z swings between -2.7 and -2.0.
			myTransform.position = new Vector3(myTransform.position.x, myTransform.position.y, Mathf.PingPong(Time.time*0.5f, 0.7f)-2.7f);
		}
	}
	
	public void setPush(PushType pt){
		
		pushQueue.Add(pt);
				
		// If a push is already running, counter starts the new entry once the earlier ones finish.
		if (!isPush){
			isPush = true;
			doPush(pushQueue[0]);
		}
		
	}
	
	private void doPush(PushType pt){
		transform.position = pos;
		switch (pt){
		case PushType.normal:
			// A normal push has no move of its own: it ends at once and the next queued push runs.
			StartCoroutine(counter(pt));
			break;
		case PushType.fast:
			transform.position = pos;
			iTween.MoveBy(gameObject, iTween.Hash("y", 0.6, "easeType", "linear", "loopType", "pingPong", "delay", 0, "time", 0.5));
			StartCoroutine(counter(pt));
			break;
		case PushType.longer:
			transform.position = pos;
			iTween.MoveBy(gameObject, iTween.Hash("y", -1.4, "easeType", "easeInOutSine", "loopType", "none", "delay", 1, "time", 6));
			StartCoroutine(counter(pt));
			break;
		}
	}
	
	/// <summary>
	/// A fast push loops for 15 s and is then stopped. A longer push waits 7 s (1 s delay plus the
	/// 6 s move), moves back up 1.4 and waits 4 s.
	/// </summary>
	IEnumerator counter(PushType pt){
		switch (pt){
		case PushType.fast:
			yield return new WaitForSeconds(15);
			iTween.Stop(gameObject);
			break;
		case PushType.longer:
			yield return new WaitForSeconds(7);
			iTween.MoveBy(gameObject, iTween.Hash("y", 1.4, "easeType", "easeInOutSine", "loopType", "none", "delay", 1, "time", 3));
			yield return new WaitForSeconds(4);
			break;
		}
		
		// The head is removed only here, so the running push stays at index 0 until its counter
		// ends.
		pushQueue.RemoveAt(0);
		if (pushQueue.Count > 0){
			doPush(pushQueue[0]);
		} else {
			isPush = false;
		}
	}
}

/*
 * Slides the object back and forth along x while isMove is set; on destroy it destroys its cached
 * transform and unloads unused assets.
 */
using UnityEngine;

public class DozerRing : MonoBehaviour {

	public bool isMove = false;
	
	private Transform myTransform;
	private float randomSpeed;
	private float speedRandomTime;

	void Awake() {
		myTransform = transform;
	}
	
	void Start () {
	}
	
	void FixedUpdate () {
		if(isMove){
			// PingPong returns 0 to 1.34, so x swings between -0.67 and 0.67, while y and z stay
			// as they are.
			transform.position = new Vector3(Mathf.PingPong(Time.time*0.15f, 1.34f)-0.67f, transform.position.y, transform.position.z);
		}
	}


	void OnDestroy(){
		if (myTransform != null){
			Destroy(myTransform);
		}
		Resources.UnloadUnusedAssets();
	}
}

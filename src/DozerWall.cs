using UnityEngine;

public class DozerWall : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	}
	
	/// <summary>
	/// Once the stay runs out the wall is lowered a single time, because isWall is cleared right
	/// after.
	/// </summary>
	void FixedUpdate () {
		if (isWall == true) {
			if (Time.time-startTime > stayTime) {
				closeWall();
				isWall = false;
			} else {
				// Whole seconds left, truncated; with stayTime 90 and 25.4 s elapsed this gives
				// 64, shown as "1:04".
				restSecond = (int)(stayTime-(Time.time-startTime));
				if (restSecond>=60) {
					str_restMinute = ((restSecond)/60).ToString();
				} else {
					str_restMinute = "0";
				}
				
				if (restSecond%60>9) {
					wallTimer.GetComponentInChildren<UILabel>().text = str_restMinute+":"+(restSecond%60).ToString();
				} else {
					wallTimer.GetComponentInChildren<UILabel>().text = str_restMinute+":0"+(restSecond%60).ToString();  //1자리수는 0을 붙인다
				}
			}
		}
	}
	private GameObject wallTimer;
	int stayTime = 0;
	float startTime = 0;
	bool isWall = false;
	int restSecond = 0;
	string str_restMinute = string.Empty;
	
	void OnDestroy () {
		if( wallTimer != null ) {
			Destroy( wallTimer );	
		}
		Resources.UnloadUnusedAssets();
	}
	
	void Awake () {
		wallTimer = GameObject.FindGameObjectWithTag("WallTimer");
		Resources.UnloadUnusedAssets();
	}
	
	public void setWall (int delayTime) {
		// Each call extends the remaining time by delayTime; the clock runs from the first call, so
		// calls while the wall is up add time rather than replace it.
		stayTime = stayTime+delayTime;
		// The wall is raised, the clock started and the timer label slid in only on the first call;
		// later calls just lengthen the stay.
		if (isWall == false) {
			startTime = Time.time;
			iTween.MoveBy (gameObject, iTween.Hash ("y", 2.5, "easeType", "linear", "loopType", "none",  "delay", 0,  "time", 3));
			wallTimer.GetComponent<TweenPosition>().Play(false);
			isWall = true;
		}
	}
	
	void closeWall() {
		stayTime = 0;
		iTween.MoveBy (gameObject, iTween.Hash ("y", -2.5, "easeType", "linear", "loopType", "none",  "delay", 0,  "time", 3));
		wallTimer.GetComponent<TweenPosition>().Play(true);
	}
}

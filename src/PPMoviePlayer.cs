/*
 * Creates the AdMob smart banner at the bottom center, plays the logo movie full screen, then
 * after one second loads the Movie_Canimals scene asynchronously, yielding each frame until it is
 * done. Escape quits the app. Pause, resume and quit are reported to Flurry, and this scene's
 * resume branch opens the Flurry session.
 */
using UnityEngine;
using System.Collections;

public class PPMoviePlayer : MonoBehaviour {
		
	// Use this for initialization
	void Start () {
		//Ad Mob
		AdMobAndroid.init("YOUR_ADMOB_PUBLISHER_ID");
		AdMobAndroid.createBanner(AdMobAndroidAd.smartBanner,AdMobAdPlacement.BottomCenter);
		//Movie Play
		Handheld.PlayFullScreenMovie ("logo.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput);
		StartCoroutine(loadScene ());
	}

	void FixedUpdate () 
	{
		if(Input.GetKey("escape"))  
        {  
            Application.Quit();  
        } 
	}
	
	//UnityWebPlayer loadlevel을 위해 AysncOperation 사용
	private AsyncOperation async = null; // level 비동기 처리 

	void OnDestroy () {
		if( async != null ) {
			async = null;	
		}
	
		Resources.UnloadUnusedAssets();
	}

	
	//AysncOperation 사용, Movie Scene
	IEnumerator loadScene () {
		yield return new WaitForSeconds (1.0f);
		//Movie scene으로 넘어감
		async = Application.LoadLevelAsync ("Movie_Canimals");
		while (!async.isDone) {
			yield return null;			
		}
	}
	
	void OnApplicationQuit(){
		FlurryAndroid.endTimedEvent("Dozer Time");
		FlurryAndroid.onEndSession();
	}

	/// <summary>
	/// Resuming starts the Flurry session and opens "Dozer Time" as a timed event (the true
	/// argument), which the pause branch and OnApplicationQuit end.
	/// </summary>
	void OnApplicationPause (bool pause) {
		if(pause){
			FlurryAndroid.endTimedEvent("Dozer Time");
		}else{
			FlurryAndroid.enableAppCircle("com.oblanix.canimals");
			FlurryAndroid.onStartSession("YOUR_FLURRY_API_KEY");
			FlurryAndroid.logEvent("Dozer Time",true);
			FlurryAndroid.logEvent("1.Oblanix Logo");
			FlurryAndroid.onPageView();
		}
	}
}

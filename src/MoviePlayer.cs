/*
 * Plays the logo movie full screen, where a touch can cancel it, then waits one second and loads
 * the Login scene asynchronously, yielding each frame until the load is done. Escape quits the app
 * at any point, and pause, resume and quit are reported to Flurry.
 */
using UnityEngine;
using System.Collections;

public class MoviePlayer : MonoBehaviour {
		
	void Start () {
		//Movie Play 1. Logo
		Handheld.PlayFullScreenMovie ("01.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput);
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
	
	//AysncOperation 사용, Login Scene
	IEnumerator loadScene () {
		yield return new WaitForSeconds (1.0f);
		//Login scene으로 넘어감
		async = Application.LoadLevelAsync ("Login");
		while (!async.isDone) {
			yield return null;			
		}
	}
	
	void OnApplicationQuit(){
		FlurryAndroid.endTimedEvent("Dozer Time");
		FlurryAndroid.onEndSession();
	}

	/// <summary>
	/// Pausing closes the timed "Dozer Time" event; resuming only logs this scene's page event.
	/// </summary>
	void OnApplicationPause (bool pause) {
		if(pause){
			FlurryAndroid.endTimedEvent("Dozer Time");
		}else{
			FlurryAndroid.logEvent("2.solvorix club Logo");
			FlurryAndroid.onPageView();
		}
	}
}

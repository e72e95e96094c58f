/*
 * Loads a single background clip from Resources on Awake, plays it through the attached audio
 * source on Start, and lets callers mute or unmute it.
 */
using UnityEngine;

public class BackgroundMusic : MonoBehaviour {
	
	private AudioClip bgMusic;
	
	void OnDestroy()
	{
		if( bgMusic != null )
			bgMusic = null;
		
		Resources.UnloadUnusedAssets();
	}
	
	void Awake()
	{
		// Load background music
		bgMusic = Resources.Load("_Sound/bgm/Play1", typeof(AudioClip)) as AudioClip;
		
		// Call to unused memory
		Resources.UnloadUnusedAssets();
	}
	
	void Start() {
		audio.clip = bgMusic;
		audio.Play();
	}
	
	
	
	public void musicMute( bool ismute )
	{
		audio.mute = ismute;
	}
	
}

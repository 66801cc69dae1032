using UnityEngine;

/// <summary>
/// Mutes this source when the sound pref is 1. Once the level-end flag is set it mutes on every
/// physics step and never unmutes during the scene.
/// </summary>
public class SManager : MonoBehaviour {  // other scenes sounds , gameplay sound controls here..
	const string soundMusicExitPreference = "somuexprefs";// if the player pause the game , the sound and game sound music are disappear..
	const string musicPreference = "muprefs";
    const string soundPreference = "soundPreferences";
    void Start () {
        
		if (PlayerPrefs.GetInt (soundPreference) == 1) 
		{
			gameObject.GetComponent<AudioSource> ().mute = true;
		} 
		else 
		{
			gameObject.GetComponent<AudioSource> ().mute = false;
		}
	}
	void FixedUpdate()
	{
		if (PlayerPrefs.GetInt (soundMusicExitPreference) == 1) 
		{
			gameObject.GetComponent<AudioSource> ().mute = true;
		}
	}
	// Update is called once per frame
	void Update () {
		
	}
}

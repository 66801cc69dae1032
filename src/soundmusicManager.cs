using UnityEngine;

/// <summary>
/// Menu music follows the music pref. The level-end flag is cleared at start so music coming back
/// from a finished level is not muted.
/// </summary>
public class soundmusicManager : MonoBehaviour {  // main menu music , sound controls here..
	const string soundMusicExitPreference = "somuexprefs";
	const string musicPreference = "musicPreferences";
	const string soundPreference = "soprefs";
	// Use this for initialization
	void Start () {
		PlayerPrefs.SetInt (soundMusicExitPreference, 0);
		// sounds setup started...
		if (PlayerPrefs.GetInt (musicPreference) == 1) 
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
            Debug.Log(PlayerPrefs.GetInt(soundMusicExitPreference));
		}
	}
	// Update is called once per frame
	void Update () {
		
	}
}

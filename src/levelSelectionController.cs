/*
 * Unlocks level buttons for three level sets from counts saved in PlayerPrefs and loads the scene
 * for the chosen level. Start seeds each count to at least 1, collects each set's buttons and
 * enables the first N in each set. A click stores the level number, parsed from the button's name,
 * under one shared key and then loads that set's scene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class levelSelectionController : MonoBehaviour
{
	AsyncOperation async;
	public GameObject [] locksC;
	public GameObject [] locksR;

	private const string oldLockPreference = "olloPrefs";
	private const string unlockedLevelNo = "unlockedLevelNo";
	private const string unlockedLevelNoR = "unlockedLevelNoR";
	private const string unlockedLevelNoH = "unlockedLevelNoH";
	private const string helicopterLevelLoadPrefs = "helelopreferences";
	private const string levelNo = "levelToLoad";

	public GameObject loadingPanel;
	public GameObject levelPanelC;
	public GameObject levelPanelR;

	public GameObject cartoonCityLevels;
	public GameObject realisticCityLevels;
	public GameObject helicopterCityLevels;

	Button [] CCL;
	Button [] RCL;
	Button [] HCL;


	public GameObject levelLockedPanel;

	int unlockedLevels;
	int unlockedLevelsR;
	int unlockedLevelsH;

	// Use this for initialization
	void Start () {
        startingFunction();
		unlockingLevels ();
	}

	void Update () {
	}

	void startingFunction()
	{
		// GetInt returns 0 for a missing key, so a fresh install starts with one unlocked level in
		// each set.
		if (PlayerPrefs.GetInt (unlockedLevelNo) == 0) {
			PlayerPrefs.SetInt (unlockedLevelNo, 1);
		}
		if (PlayerPrefs.GetInt (unlockedLevelNoR) == 0) {
			PlayerPrefs.SetInt (unlockedLevelNoR, 1);
		}
		if (PlayerPrefs.GetInt (unlockedLevelNoH) == 0) {
			PlayerPrefs.SetInt (unlockedLevelNoH, 1);
		}
		unlockedLevels = PlayerPrefs.GetInt (unlockedLevelNo);
		unlockedLevelsR = PlayerPrefs.GetInt (unlockedLevelNoR);
		unlockedLevelsH = PlayerPrefs.GetInt (unlockedLevelNoH);

		// Buttons come back in hierarchy order, so unlocking the first N assumes the buttons under
		// each container are ordered by level.
		CCL = cartoonCityLevels.gameObject.GetComponentsInChildren<Button> ();
		RCL = realisticCityLevels.gameObject.GetComponentsInChildren<Button> ();
		HCL = helicopterCityLevels.gameObject.GetComponentsInChildren<Button> ();
	}

    void unlockingLevels()
    {
		// With 14 or more realistic levels unlocked this flag is stored as 1; nothing here sets it
		// back.
		if (unlockedLevelsR > 13) 
		{
			PlayerPrefs.SetInt (oldLockPreference, 1);
		}
			
		// Unlocking enables the Button, shows its child named text and hides its child named Lock;
		// buttons past the count keep their state from the scene.
		for (int i = 0; i < unlockedLevels; i++) 
		{
			CCL[i].gameObject.GetComponent<Button> ().enabled = true;
			CCL [i].gameObject.transform.Find ("text").gameObject.SetActive (true);
			CCL [i].gameObject.transform.Find ("Lock").gameObject.SetActive (false);
		}

		for (int i = 0; i < unlockedLevelsR; i++) 
		{
			RCL[i].gameObject.GetComponent<Button> ().enabled = true;
			RCL [i].gameObject.transform.Find ("text").gameObject.SetActive (true);
			RCL [i].gameObject.transform.Find ("Lock").gameObject.SetActive (false);
		}

		for (int i = 0; i < unlockedLevelsH; i++) 
		{
			HCL[i].gameObject.GetComponent<Button> ().enabled = true;
			HCL [i].gameObject.transform.Find ("text").gameObject.SetActive (true);
			HCL [i].gameObject.transform.Find ("Lock").gameObject.SetActive (false);
		}
	}

	public void cartoonCityLevelsButtonClick(Button B)
	{
		loadingPanel.SetActive (true);
		// The button name must be a plain integer such as 7; Convert.ToInt32 throws
		// FormatException for any other name.
		int levelNumber = System.Convert.ToInt32 (B.name);
		PlayerPrefs.SetInt (levelNo, levelNumber);
		StartCoroutine (LevelCoroutine ("cartooncity"));
	}

	public void realisticCityLevelsButtonClick(Button B)
	{
		// Written on every realistic or helicopter load, 0 here and 1 there, so the value never
		// carries over from an earlier choice.
		PlayerPrefs.SetInt (helicopterLevelLoadPrefs, 0);
		loadingPanel.SetActive (true);
		int levelNumber = System.Convert.ToInt32 (B.name);
		PlayerPrefs.SetInt (levelNo, levelNumber);
		StartCoroutine (LevelCoroutine("realisticcity"));
	}

	public void helicopterCityLevelsButtonClick(Button B)
	{
		PlayerPrefs.SetInt (helicopterLevelLoadPrefs, 1);
		loadingPanel.SetActive (true);
		int levelNumber = System.Convert.ToInt32 (B.name);
		PlayerPrefs.SetInt (levelNo, levelNumber);
		// Loads without LevelCoroutine, so async is not set on this path.
		SceneManager.LoadSceneAsync ("realisticcityheli");
	}

	IEnumerator LevelCoroutine(string str)
	{
		// With allowSceneActivation true the scene activates as soon as loading finishes; the loop
		// yields once per frame until then.
		async = SceneManager.LoadSceneAsync (str);
		async.allowSceneActivation = true;
		float perc = 0.01f;
		while (!async.isDone) {
			yield return null;
			perc = Mathf.Lerp (perc,1.0f,0.015f);
		}
	}
}

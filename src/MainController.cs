/*
 * Drives the gameplay scene around one loaded level. Start reads the level number from
 * PlayerPrefs, instantiates that level's prefab and the chosen truck, and takes its name and time
 * limit from arrays indexed by level minus one. Once startTimerFunction or the messageoff button
 * sets startTimer, Update counts down until the timer is stopped (a pass) or runs out (a fail).
 * Winning unlocks the next level, stores a star rating from the share of time left and adds 200
 * coins; buttons switch steering mode, pause, and load scenes through LevelCoroutine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;





public class MainController : MonoBehaviour {

	AsyncOperation async;
	private const string CselectedTruckPreference="csetuprefs";
	private const string soundMusicExitPreference="somuexprefs";
	private const string levelNo="levelToLoad";
	private const string unlockedLevelNo="unlockedLevelNo";
	private const string soundPrefs="soundPreferences";
	private const string calculatingTimePrefs="TIMECALCULATING";
	private const string levelstarspreferences="CARTOONCITYSTARSPREFS";
	private const string vehicleController="vehicleController";
	private const string remainingHealth="REMAININGHEALTH";
    private const string CoinsPrefs = "COINPREFS";

	/// <summary>
	/// Static, so it keeps its value across scene reloads and any script can set it; while true the
	/// countdown is frozen.
	/// </summary>
	public static bool MissionTimerOff=false;

	public Text missionText;
	public GameObject levelCompletePanel;
	public GameObject levelFailedPanel;
	public Text levelTimerText;
	public GameObject fireExtinguishedImage;
	public GameObject pausePanel;
	public GameObject loadingPanel;
	public GameObject addsGameObject;
	public GameObject RataUsPanel;
    public Text CoinsText;

	int loadedLevelNo;
	bool counterStopped=false;
	int LevelTime;
	GameObject playerTruck;
	public GameObject loadedLevelGameObject;
	public GameObject[] fireTrucks;
	public GameObject[] Levels;
	public string[] missionsName;
	public float[] levelsTimers;

	float currentLevelTimer;
	/// <summary>
	/// Field values reset with each scene load, so this blocks only a second unlock within the same
	/// play of a level.
	/// </summary>
	bool levelCompleted=true;
	bool startTimer=false;
	/// <summary>
	/// Lets the extinguish sound and time share be recorded once after the countdown stops; a
	/// failure clears it first so nothing is recorded.
	/// </summary>
	bool timeroff=true;


	public GameObject fireExtinguishedAudioGameObject;
	AudioSource fireExtinguishedAudioSource;
	public GameObject gameWinSoundGameObject;
	public GameObject gameLoseSoundGameObject;



	// controller  buttons...
	public GameObject tiltButton;
	public GameObject moveButton;
	public GameObject steeringButton;


	public GameObject characterGameObject;
	public GameObject characterGameObject2;
	public GameObject callingbuttonGameObject;

	public GameObject buttonClicksoundGameObject;


	// Use this for initialization
	void Start () {

		AudioListener.volume = 1;

		onStarting();
		Debug.Log (loadedLevelNo);
		Debug.Log (PlayerPrefs.GetInt (unlockedLevelNo));
		Invoke ("hideBanner", 0.2f);
		// Reset to 0 on each start; closeAllSoundsOnWinOrLose sets it to 1 when the level ends.
		PlayerPrefs.SetInt (soundMusicExitPreference , 0);

	}

	void hideBanner(){

	}

	void playButtonClickSound () {

		buttonClicksoundGameObject.gameObject.GetComponent<AudioSource>().Play();


	}

	// Update is called once per frame
	void Update () {
		
		if (startTimer && !MissionTimerOff) {
			countDownTimer ();
		}
	
	}






	public void showlevelCompleteDialogue(){

		// Once time has run out and the fail panel is up, a later completion call cannot also show
		// the win panel.
		if (levelFailedPanel.activeSelf)
			return;

		levelCompletePanel.SetActive (true);

		// closing all sounds on win or level fail...
		closeAllSoundsOnWinOrLose ();

		if(PlayerPrefs.GetInt (soundPrefs) == 0){
			gameWinSoundGameObject.gameObject.GetComponent<AudioSource>().Play();
		}

		// A level is only unlocked when the one just won is the highest unlocked one; replaying
		// older levels changes nothing, and level 15 has no next level to unlock.
		if (PlayerPrefs.GetInt (unlockedLevelNo) == loadedLevelNo) {

			if (PlayerPrefs.GetInt (unlockedLevelNo) == 2 && loadedLevelNo == 2) {
			}
			
			if (levelCompleted && loadedLevelNo < 15) {
				PlayerPrefs.SetInt (unlockedLevelNo, PlayerPrefs.GetInt (unlockedLevelNo) + 1);
				Debug.Log(PlayerPrefs.GetInt (unlockedLevelNo));
				levelCompleted = false;
			}

			
		}

		calculatingStarsFunc();

        // The label shows the new total before it is saved; both read the same stored coins, so
        // 350 becomes 550.
        CoinsText.text = Convert.ToString(PlayerPrefs.GetInt(CoinsPrefs) + 200);
        PlayerPrefs.SetInt(CoinsPrefs, PlayerPrefs.GetInt(CoinsPrefs) + 200);


	}

	void AllSoundsOnResume(){
		if(PlayerPrefs.GetInt (soundPrefs) == 0){
			playerTruck.GetComponent<MainTruckController> ().carsoundOn ();
		}
	}



	void closeAllSoundsOnWinOrLose(){

		PlayerPrefs.SetInt (soundMusicExitPreference , 1);
		playerTruck.GetComponent<MainTruckController> ().carsound ();

	}


	public void controllerButtonClick(Button B){

		playButtonClickSound();


		// The visible button marks the current mode; clicking it hides it, shows the next one and
		// stores that mode: handle button for 0 (steering wheel), move button for 2 (neither),
		// tilt button for 1 (accelerometer).
		switch (B.name) {
		case "Tilt": 
			
			tiltButton.SetActive(false);
			steeringButton.SetActive(true);
			PlayerPrefs.SetInt(vehicleController, 0);
			TruckControlls ();
			break;

		case "handle": 
			
			steeringButton.SetActive(false);
			moveButton.SetActive(true);
			PlayerPrefs.SetInt(vehicleController, 2);
			TruckControlls ();
			break;

		case "move": 
				
			moveButton.SetActive(false);
			tiltButton.SetActive(true);
			PlayerPrefs.SetInt(vehicleController, 1);
			TruckControlls ();
			break;

		default : break;

		}







	}


	void TruckControlls(){


		if (PlayerPrefs.GetInt (vehicleController) == 0) {

			playerTruck.GetComponent<RCCCarControllerV2> ().useAccelerometerForSteer = false;
			playerTruck.GetComponent<RCCCarControllerV2> ().steeringWheelControl = true;

		}

		if (PlayerPrefs.GetInt (vehicleController) == 1) {
			playerTruck.GetComponent<RCCCarControllerV2> ().useAccelerometerForSteer = true;
			playerTruck.GetComponent<RCCCarControllerV2> ().steeringWheelControl = false;
		}


		if (PlayerPrefs.GetInt (vehicleController) == 2) {

			playerTruck.GetComponent<RCCCarControllerV2> ().useAccelerometerForSteer = false;
			playerTruck.GetComponent<RCCCarControllerV2> ().steeringWheelControl = false;

		}

	}

	void calculatingStarsFunc(){

		int tempRemainingHealth = PlayerPrefs.GetInt (remainingHealth);
		int tempCalculatingTime = PlayerPrefs.GetInt (calculatingTimePrefs);

		int stars ;
		// tempCalculatingTime is the percent of time left saved by countDownTimer: 50 or more
		// gives 3 stars, 30 to 49 gives 2, anything less 1. The key uses the level minus one, so
		// level 4 writes levelstarspreferences + 3.
		if (tempCalculatingTime >= 50) {
			
			stars = 3;

		}else if (tempCalculatingTime >= 30 && tempCalculatingTime < 50) {
			
			stars = 2;

		}else {
			
			stars = 1;

		}

		Debug.Log (stars);
		int adjustingLVL ;

		adjustingLVL = loadedLevelNo - 1;

		PlayerPrefs.SetInt (levelstarspreferences + adjustingLVL , stars);

	}


	public void showLevelFailedDialogue(){

		levelFailedPanel.SetActive (true);
		// A failure ends the countdown, without the win sound and the time share.
		timeroff = false;
		stopCountDownTimer ();

		if(PlayerPrefs.GetInt (soundPrefs) == 0){
			gameLoseSoundGameObject.gameObject.GetComponent<AudioSource> ().Play();
		}
		closeAllSoundsOnWinOrLose ();
		

	}

	void onStarting(){
		
		fireExtinguishedAudioSource = fireExtinguishedAudioGameObject.GetComponent<AudioSource> ();

		Time.timeScale = 1;
		counterStopped = false;
		loadedLevelNo = PlayerPrefs.GetInt (levelNo);
		// Saved levels start at 1 while arrays start at 0, so level 1 uses element 0; a level of 0
		// or beyond the array length throws.
		loadedLevelGameObject = Instantiate (Levels [loadedLevelNo - 1]);
		missionText.text = missionsName [loadedLevelNo - 1];
		currentLevelTimer = levelsTimers [loadedLevelNo - 1];
		LevelTime = (int)currentLevelTimer;
		// The saved truck index selects from fireTrucks directly, with no minus-one shift.
		playerTruck = Instantiate(fireTrucks [PlayerPrefs.GetInt (CselectedTruckPreference)]);

	}

	public void startTimerFunction(){

		startTimer = true;

	}

	void stopCountDownTimer(){

		counterStopped = true;

	}

	void countDownTimer(){

		if (!counterStopped) {
			currentLevelTimer -= Time.deltaTime;
			if (currentLevelTimer > 0) {
				// Runs while time is left; once it reaches zero the level fails.
				levelTimerText.text = string.Format ("Time: {000}" ,(int)currentLevelTimer );
			} else {
				showLevelFailedDialogue ();
			}

		}
		else {

			if (timeroff) {

				if(PlayerPrefs.GetInt (soundPrefs) == 0){
					fireExtinguishedAudioSource.Play ();
				}
				
				timeroff = false;
				// Example: a 120 s limit with 66.4 s left gives 0.553, times 100 is 55.3, rounded
				// to 55, which later earns 3 stars.
				float percentage = currentLevelTimer / LevelTime;
				percentage *= 100;
				int val =Convert.ToInt32 (percentage);
		

				PlayerPrefs.SetInt (calculatingTimePrefs, val );




			}

			// Update keeps calling this because startTimer stays true, so the timer text stays
			// hidden every frame after the stop.
			levelTimerText.gameObject.SetActive (false);

		}

	}
		




	public void GamePlayButtonClick(Button B){


		switch (B.name) {
		case "raterate": 
			RataUsPanel.SetActive (false);
			break;
		case "rateclose": 
			RataUsPanel.SetActive (false);
			break;
		case "messageoff": 
			startTimer=true;
			break;

		case "pause": 
			AudioListener.volume = 0;
			
			pausePanel.SetActive (true);
			// A timeScale of 0 makes deltaTime zero, so the countdown pauses along with the game.
			Time.timeScale = 0;
			break;

		case "resume":
			AudioListener.volume = 1;
			pausePanel.SetActive (false);
			Time.timeScale = 1;
			break;

		case "next": 

			
			
			// After level 15 the next level wraps to 1; the current scene is reloaded and
			// onStarting then instantiates the newly saved level.
			if (PlayerPrefs.GetInt (levelNo) < 15) {
				PlayerPrefs.SetInt (levelNo, PlayerPrefs.GetInt (levelNo) + 1);
			} else {
				PlayerPrefs.SetInt (levelNo, 1);
			}
			StartCoroutine (LevelCoroutine (SceneManager.GetActiveScene ().name));
			break;

		case "mainmenu": 
			loadingPanel.SetActive (true);
			Time.timeScale = 1;
			StartCoroutine (LevelCoroutine ("mainmenu"));
			SceneManager.LoadSceneAsync ("mainmenu");
			break;

		case "restart": 

			loadingPanel.SetActive (true);
			StartCoroutine (LevelCoroutine (SceneManager.GetActiveScene ().name));
			break;

		default:
			break;


		}

	}


	/// <summary>
	/// Starts an async load of the named scene with activation allowed at once, then yields frame
	/// by frame until loading is done.
	/// </summary>
	IEnumerator LevelCoroutine(string str){

		async = SceneManager.LoadSceneAsync (str);
		async.allowSceneActivation = true;
		float perc = 0.01f;
		while (!async.isDone) {

			yield return null; 
			perc = Mathf.Lerp (perc, 1f, 0.015f);

		}

	}



}

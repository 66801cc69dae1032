using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;
using UnityEngine.SceneManagement;
using com.brirevio.ad;
/// <summary>
/// Runs one level scene: reads the level number from prefs, spawns that level and the chosen truck,
/// counts the mission time down, then shows the win or lose panel and stores stars, coins and
/// unlocks.
/// </summary>
public class RealisticCityMainController : MonoBehaviour {

	// LoadOperation.. 
	AsyncOperation async;
	//Player Preferences name..
    const string RselectedTruckPreference = "rsetuprefs"; 
	/// <summary>
	/// Set to 1 when a level ends; SManager and soundmusicManager check it every physics step and
	/// mute their sources while it is 1.
	/// </summary>
	const string soundMusicExitPreference = "somuexprefs"; // if the player pause the game , the sound and game sound music are disappear..
	const string levelNo = "levelToLoad";   // currently levels ..
	const string unlockedLevelNo = "unlockedLevelNoR"; // Unlocked levels
    const string unlockedLevelNoH = "unlockedLevelNoH";
	const string soundPrefs = "soundPreferences"; // sound preferserences..
    const string levelstarspreferencesRealistic = "RealisticCITYSTARSPREFS";   // Realistic level stars
    const string levelstarspreferencesHelicopter = "HelicopterCITYSTARSPREFS";   // Helicopter level stars
    const string remainingHealth = "REMAININGHEALTH";  // remaining health of truck
    const string vehicleController = "vehicleController";  //what control player has chosen
    const string CoinsPrefs = "COINPREFS";   // Coins
    const string calculatingTimePrefs = "TIMECALCULATING";  // showing time
    const string helicopterLevelLoadPrefs = "helelopreferences";   

    //public game objects here..
    public Text missionText;
	public GameObject messagePanel;
	public GameObject levelCompletePanel;
	public GameObject levelFailedPanel;
	public Text levelTimerText;							// level timer for mission
	public GameObject fireExtinguishedImage;
	public GameObject touchHelpPanel;
	public GameObject pausePanel;
	public GameObject loadingPanel;
	public GameObject addsGameObject;
    public Text CoinsText;
    public Text EfficiencyText;
    public Text DamageText;
    public Text LevelText;

    /// <summary>
    /// Static, so it keeps its value across scene loads; while true, Update never runs the
    /// countdown.
    /// </summary>
    public static bool MissionTimerOff =false;

	private int loadedLevelNo;
	private bool counterStopped;
    /// <summary>
    /// Lets one scene load unlock at most one level.
    /// </summary>
    private bool levelCompleted = true;
    private bool timeroff = true;

    public GameObject tiltButton;
    public GameObject moveButton;
    public GameObject steeringButton;
	//.....
	private GameObject playerTruck;
	public GameObject loadedLevelGameObject;
	public GameObject[] fireTrucks;
	public GameObject[] Levels;
	public float[] levelsTimers;
	private float currentLevelTimer;
	private bool startTimer;
	private int LevelTime;
    public GameObject heliTutorial;
    public GameObject truckTutorial;

    //Sounds gameobject here..

    public GameObject fireExtinguishedAudioGameObject;
	private AudioSource fireExtinguishedAudioSource;
	public GameObject gameWinSoundGameObject;
	public GameObject gameLoseSoundGameObject;
	public GameObject sirenGameObjectAudio;
	public GameObject buttonClicksoundGameObject;

    void Start()
	{
		// Cleared on every level start so a mute left over from the last win or loss does not
		// carry over.
		PlayerPrefs.SetInt (soundMusicExitPreference, 0);
		AudioListener.volume = 1;
		onStarting (); // event giving here...when start
	}

	void playButtonClickSound()
	{
		buttonClicksoundGameObject.gameObject.GetComponent<AudioSource> ().Play ();
	}

	public void TimerStartingFunction()
	{
		startTimer = true;
	}
	void Update()
	{
		if((startTimer) && (!MissionTimerOff))
			countDownTimer();
		else
		{
			
		}
	}

	void AllSoundsOnResume() // on resume sound enable here.. 
	{  
		// A sound pref of 0 means sound is on, which is also what a missing key reads as.
		if(PlayerPrefs.GetInt(soundPrefs) == 0)
		{
			playerTruck.GetComponent<MainTruckControllerR> ().carsoundOn();
		}
	}
	void closeAllSoundsOnWinOrLose() // sound off function on level end or game win here... 
	{
		PlayerPrefs.SetInt (soundMusicExitPreference, 1);
		// These levels spawn no truck and playerTruck stays null, so the truck sound call must be
		// skipped. Keep this list the same as the one in onStarting.
		if (loadedLevelNo == 6 || loadedLevelNo == 9 || loadedLevelNo == 10 || loadedLevelNo == 12 || loadedLevelNo == 15) {
		} else {
			playerTruck.GetComponent<MainTruckControllerR> ().carsound ();
		}
	}

	public void showlevelCompleteDialogue()  // level complete panel is showing here...
	{
		if (levelFailedPanel.activeSelf)
			return;
        levelCompletePanel.SetActive(true);
		SuperSDK.getInstance().instl(transform.name);

        closeAllSoundsOnWinOrLose();
		if (PlayerPrefs.GetInt (soundPrefs) == 0) 
		{
			gameWinSoundGameObject.gameObject.GetComponent<AudioSource> ().Play ();
		}

		// Unlocks only in truck mode, and only when the level just won is the highest one
		// unlocked. Replaying an earlier level unlocks nothing. The count is capped at 15.
		if ((PlayerPrefs.GetInt (helicopterLevelLoadPrefs) == 0) && (PlayerPrefs.GetInt (unlockedLevelNo) == loadedLevelNo) && (levelCompleted)) 
		{
			
			PlayerPrefs.SetInt (unlockedLevelNo, (PlayerPrefs.GetInt (unlockedLevelNo) + 1));
			if (PlayerPrefs.GetInt (unlockedLevelNo) >= 15) 
			{
				PlayerPrefs.SetInt (unlockedLevelNo, 15);
			}
            levelCompleted = false;
        }
        // Reads the time percentage that countDownTimer stores after the counter stops.
        calculatingStarsFunc();
        // Adds 200 on every call. Unlike the unlock above, nothing stops a second call in the same
        // load from adding again.
        CoinsText.text= System.Convert.ToString(PlayerPrefs.GetInt(CoinsPrefs) + 200);
        PlayerPrefs.SetInt(CoinsPrefs,(PlayerPrefs.GetInt(CoinsPrefs) + 200));
    }

/// <summary>
/// The buttons cycle Tilt, handle, move, Tilt. Each case hides its own button and shows the next
/// one, then saves the mode and applies it to the truck.
/// </summary>
public void controllerButtonClick(Button B)     // Player controls here...
    {
        switch (B.name)
        {
            case "Tilt":
                tiltButton.SetActive(false);
                steeringButton.SetActive(true);
                PlayerPrefs.SetInt(vehicleController, 0);
                TruckControlls();
                break;
            case "handle":
                steeringButton.SetActive(false);
                moveButton.SetActive(true);
                PlayerPrefs.SetInt(vehicleController,2);
                TruckControlls();
                break;
            case "move":
                moveButton.SetActive(false);
                tiltButton.SetActive(true);
                PlayerPrefs.SetInt(vehicleController,1);
                TruckControlls();
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Saved mode 0 is the steering wheel, 1 is the accelerometer, and 2 is neither. Any other
    /// value leaves the controller as it is. This needs playerTruck to exist.
    /// </summary>
    void TruckControlls()       // these are the controllers methods here...
    {
        if (PlayerPrefs.GetInt(vehicleController) == 0)
        {
            playerTruck.GetComponent<RCCCarControllerV2>().useAccelerometerForSteer = false;
            playerTruck.GetComponent<RCCCarControllerV2>().steeringWheelControl = true;
        }
        if (PlayerPrefs.GetInt(vehicleController) == 1)
        {
            playerTruck.GetComponent<RCCCarControllerV2>().useAccelerometerForSteer = true;
            playerTruck.GetComponent<RCCCarControllerV2>().steeringWheelControl = false;
        }
        if (PlayerPrefs.GetInt(vehicleController) == 2)
        {
            playerTruck.GetComponent<RCCCarControllerV2>().useAccelerometerForSteer = false;
            playerTruck.GetComponent<RCCCarControllerV2>().steeringWheelControl = false;
        }
    }
    public void showLevelFailedDialogue() // level complete failed panel is showing here...
	{
		levelFailedPanel.SetActive (true);
		// A failure ends the countdown, without the win sound and the time share.
		timeroff = false;
		stopCountDownTimer ();
		SuperSDK.getInstance().instl(transform.name);
		if (PlayerPrefs.GetInt (soundPrefs) == 0) 
		{
			gameLoseSoundGameObject.gameObject.GetComponent<AudioSource> ().Play ();
		}
		closeAllSoundsOnWinOrLose ();
	}

	void onStarting()  // Event giving here...which loads the level geometry , mainTruck 
	{
		fireExtinguishedAudioSource = fireExtinguishedAudioGameObject.GetComponent<AudioSource>();
		Time.timeScale = 1; // game default time scale...

		counterStopped = false;
		// Level numbers start at 1. Levels and levelsTimers are indexed by level minus 1, so a
		// level of 0 or a missing key gives index -1 and throws.
		loadedLevelNo = PlayerPrefs.GetInt (levelNo);  // the levelNo comes from the precedent scene , here assigned to this variable...
		loadedLevelGameObject = Instantiate (Levels [loadedLevelNo - 1]); // level which is going to load is loaded here...

		currentLevelTimer = levelsTimers [loadedLevelNo - 1];  // time of total mission is here assigned...
		// Whole seconds of the full timer, later used as the divisor for the time percentage; for
		// example 90.5 becomes 90.
		LevelTime = (int)currentLevelTimer;			// this is for parsing

		// Levels without a truck; the siren is stopped and no truck is spawned.
		if (loadedLevelNo == 6 || loadedLevelNo == 9 || loadedLevelNo == 10 || loadedLevelNo == 12 || loadedLevelNo == 15) 
		{
			sirenGameObjectAudio.gameObject.GetComponent<AudioSource> ().Stop ();

		} 
		else 
		{

            // The saved truck index must lie within fireTrucks.
            playerTruck = Instantiate(fireTrucks[PlayerPrefs.GetInt(RselectedTruckPreference)]);  // selected truck is loaded here...
            TruckControlls();
        }
		if (loadedLevelNo == 1) {			// truck tutorial on the first level, helicopter tutorial on the first helicopter level...
			truckTutorial.SetActive (true);
		} else if (loadedLevelNo == 6) {
			heliTutorial.SetActive (true);
		}
    }

    public void TruckTutorial_Off_Btn_Clk()
    {
       truckTutorial.SetActive(false);
    }

    public void HeliTutorial_Off_Btn_Clk()
    {
        heliTutorial.SetActive(false);
    }

    void stopCountDownTimer()
	{
		counterStopped = true;
	}
	void calculatingStarsFunc() // stars are calculating here...
	{   // starts initialization here
		int tempRemainingHealth = PlayerPrefs.GetInt (remainingHealth);
		int tempCalculatingTime = PlayerPrefs.GetInt (calculatingTimePrefs);
		int stars;
		// At least 50% of the time left gives 3 stars, 30 to 49% gives 2, and anything less gives
		// 1.
		if (tempCalculatingTime >= 50) {
			stars = 3;
		}
		else if (tempCalculatingTime >= 30 && tempCalculatingTime < 50) {
			stars = 2;
		}
		else {
			stars = 1;
		}
		// The stars key is the prefix plus the zero-based index, so level 3 writes
		// RealisticCITYSTARSPREFS2.
		int adjustingLVL = loadedLevelNo - 1; 
		if (PlayerPrefs.GetInt (helicopterLevelLoadPrefs) == 1) 
		{
			PlayerPrefs.SetInt (levelstarspreferencesHelicopter + adjustingLVL, stars);
		}
		else if (PlayerPrefs.GetInt (helicopterLevelLoadPrefs) == 0) 
		{
			PlayerPrefs.SetInt (levelstarspreferencesRealistic + adjustingLVL, stars);
		}
	}
	void countDownTimer()  // mission time is counting here...
	{
		if (!counterStopped) {                     
			// Uses scaled time, so a pause with timeScale 0 freezes the countdown.
			currentLevelTimer = currentLevelTimer - Time.deltaTime;
			if (currentLevelTimer > 0) {
				// In {000} the zeros are the argument index, not padding, so 7 seconds shows as 7.
				levelTimerText.text = string.Format ("时间: {000}", (int)currentLevelTimer);
			} else {
				showLevelFailedDialogue ();
            }
		} else {
			// timeroff limits the sound and the percentage save to a single frame; the timer text
			// is hidden on every frame.
			if (timeroff) 
			{
				if (PlayerPrefs.GetInt (soundPrefs) == 0) 
				{
					fireExtinguishedAudioSource.Play ();
				}
				timeroff = false;
				// Share of the full time left, as a rounded percent: 45 s left of 90 gives 50,
				// which is worth 3 stars.
				float temp = currentLevelTimer / LevelTime;
				temp *= 100;
				int percentageTime = System.Convert.ToInt32 (temp);
				PlayerPrefs.SetInt (calculatingTimePrefs, percentageTime);
			}
			levelTimerText.gameObject.SetActive (false);
		}
	}
	IEnumerator LevelCoroutine(string str) // levels loading function has here...
	{
		async = SceneManager.LoadSceneAsync(str);
		// The new scene activates as soon as it has loaded.
		async.allowSceneActivation = true;
		float perc = 0.01f;
		while (!async.isDone) {
			yield return null;
            perc = Mathf.Lerp(perc, 1, 0.015f);
		} 
	}
	void hideTouchPanel()
	{
		Destroy (touchHelpPanel);
	}
	public void GamePlayButtonClick(Button B) // all game play buttons are clicking here...
	{
		playButtonClickSound ();
		switch (B.name) {
		case "messageoff": // this panel is off here...
			startTimer = true;
			break;
		case "pause": // pause the game here...

            // The pause mutes everything through the global listener, and timeScale 0 stops
            // physics and the countdown. Resume restores both.
            AudioListener.volume = 0;   // for smoothness ...

			pausePanel.SetActive (true);
			SuperSDK.getInstance().instl (transform.name);
			Time.timeScale = 0;
			break;
		case "resume": // resume pause game  here...

            AudioListener.volume = 1;   // for smoothness ...

            pausePanel.SetActive (false);
			Time.timeScale = 1;

			break;
		case "next":  // next method is calling here...
			// Only truck mode moves to the next level, wrapping from 15 back to 1. Helicopter mode
			// reloads the same level number.
			if (PlayerPrefs.GetInt (helicopterLevelLoadPrefs) == 0) 
			{
				if(PlayerPrefs.GetInt (levelNo)<15)
				{
					PlayerPrefs.SetInt (levelNo, PlayerPrefs.GetInt (levelNo) + 1);
				}
				else
				{
					PlayerPrefs.SetInt (levelNo, 1);
				}
			}
			StartCoroutine (LevelCoroutine (SceneManager.GetActiveScene ().name));   
			break;
		case "mainmenu": // mainmenu loading function has calling....
			// timeScale carries over between scenes, so it is reset here in case the game left
			// from the pause panel.
			Time.timeScale = 1;
			loadingPanel.SetActive (true);
			StartCoroutine (LevelCoroutine ("mainmenu"));   

			break;
		case "restart":    // on this restart button press , the same level is starting from the start... 
			Time.timeScale = 1;
			loadingPanel.SetActive (true);
			StartCoroutine (LevelCoroutine (SceneManager.GetActiveScene ().name));   
			// we are issuing async because when the scene is heavier then the uneven appearnce of geometry here...
			break;

		default:			
			break;
		}
	}
}

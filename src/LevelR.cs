/*
 * Runs one level's mission sequence. Awake sets the skybox, hides the briefing children, builds a
 * message number from the saved level times ten, and either initializes traffic or disables the
 * traffic objects; Start starts truck or helicopter mode on the mainController's
 * RealisticCityController. Each levelCompleteFunc call spends hurdles: while some remain it
 * advances the fire index and message number, sends praise and asks the briefing to call again
 * after 15 s. When none remain it sends a final message, stops the main timer and, a second later,
 * shows the completion dialogue.
 */
using UnityEngine;

public class LevelR : MonoBehaviour {
	private const string levelNo="levelToLoad";


	public GameObject brefingTextGameObject;
	public GameObject[] firesGameObject;
	public int messageIdentificationNumber;
	public int hurdlesCountDown;

	private GameObject mainController;

	public int Hurdles;


	private GameObject trafficController;
	private GameObject itsManager;


	public bool trafficOn;

	public bool TruckMission;
	public bool HelicopterMission;

	public bool Night;

	public Material NightSkyBox;
	public Material DaySkyBox;


	void Awake () {

		daynightsettings ();


		brefingTextGameObject = GameObject.FindGameObjectWithTag ("BT");
		brefingTextGameObject.GetComponent<brefingTextR> ().hideChildGameObjects ();
			
		messageIdentificationNumber = PlayerPrefs.GetInt (levelNo);

		// Level 3 gives 30, so its starting message uses 3000 and later gameplay messages count up
		// through 31, 32 as hurdles are cleared.
		messageIdentificationNumber *=10;

		// traffic & its manager...

		trafficController = GameObject.FindGameObjectWithTag ("TrafficManager");
		itsManager = GameObject.FindGameObjectWithTag ("ITSManager");

		if (trafficOn) {
			trafficController.GetComponent<TSTrafficSpawner> ().InitializeMe ();
		} else {
			trafficController.SetActive (false);
			itsManager.SetActive (false);
		}

		Invoke ("sendstartingMessage", 5);
	}

	void daynightsettings(){


		if (Night) {
		
			RenderSettings.skybox = NightSkyBox;

		} else {

			RenderSettings.skybox = DaySkyBox;

		}

	}




	void Start () {

		mainController = GameObject.FindGameObjectWithTag ("mainController");

		if (TruckMission) {
			mainController.GetComponent<RealisticCityController> ().truckStartingFunction ();
		}else if (HelicopterMission) {
			mainController.GetComponent<RealisticCityController> ().heliCopterstartingFunction ();
		}

	}

	 public void levelCompleteFunc(int N){

		// With Hurdles = 3 and N = 1 on each call, the first two calls move on to the next fire
		// and the third reaches zero and ends the mission.
		Hurdles -=N;

		if (Hurdles <=0) {

			sendMessageToBrefing (-2, 1);

			Invoke ("stopTimer", 1);
			return;
		}


		hurdlesCountDown++;
		messageIdentificationNumber++;

		goodJobOfficerMessage ();

		Invoke ("nextCallOfMission", 15);


	}

	void stopTimer(){

		mainController.SendMessage ("stopCountDownTimer");

		Invoke ("MissionComplete", 1);

	}



	void MissionComplete(){


		mainController.SendMessage ("showlevelCompleteDialogue");
	
	}




	public void startingCurrentMission(){


		// hurdlesCountDown indexes firesGameObject directly, so it has to stay below the array
		// length.
		firesGameObject [hurdlesCountDown].gameObject.SetActive (true);
		
	}

	void goodJobOfficerMessage(){

		// Numbers 9 to 18, which only level 1 reaches (10 plus cleared hurdles), get praise code
		// -3; every other level gets -1.
		if (messageIdentificationNumber < 19 && messageIdentificationNumber > 8) {

			sendMessageToBrefing (-3,1);
			return;

		}

		sendMessageToBrefing (-1,1);

	}

	void nextCallOfMission(){


		brefingTextGameObject.gameObject.GetComponent<brefingTextR> ().callFireBrigade ();

	}






	void sendstartingMessage(){


		// Levels without their own branch, such as 8 and 11 (80 and 110), fall through to the
		// generic code 0.
		if (messageIdentificationNumber == 10) {
			sendMessageToBrefing (1000,1);
		}else if(messageIdentificationNumber == 20){
			sendMessageToBrefing (2000,1);
		}else if(messageIdentificationNumber == 30){
			sendMessageToBrefing (3000,1);
		}else if(messageIdentificationNumber == 40){
			sendMessageToBrefing (4000,1);
		}else if(messageIdentificationNumber == 50){
			sendMessageToBrefing (5000,1);
		}else if(messageIdentificationNumber == 60){
			sendMessageToBrefing (6000,1);
		}else if(messageIdentificationNumber == 70){
			sendMessageToBrefing (7000,1);
		}else if(messageIdentificationNumber == 90){
			sendMessageToBrefing (9000,1);
		}else if(messageIdentificationNumber == 100){
			sendMessageToBrefing (10000,1);
		}else if(messageIdentificationNumber == 120){
			sendMessageToBrefing (12000,1);
		}else if(messageIdentificationNumber == 130){
			sendMessageToBrefing (13000,1);
		}else if(messageIdentificationNumber == 140){
			sendMessageToBrefing (14000,1);
		}else if(messageIdentificationNumber == 150){
			sendMessageToBrefing (15000,1);
		}

		else{


			sendMessageToBrefing (0 ,1);

		}


	}





	public void sendGamePlayMessages(){

		sendMessageToBrefing (messageIdentificationNumber , 2);

	}

	public void sendMessageToBrefing(int message , int dialogeNumber){


		brefingTextGameObject.GetComponent<brefingTextR> ().StartTyping (message,dialogeNumber);

	}





}

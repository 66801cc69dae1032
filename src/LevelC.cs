using UnityEngine;

/// <summary>
/// Drives a level: the briefing messages, the fire missions one at a time, and the optional
/// traffic.
/// </summary>
public class LevelC : MonoBehaviour{
	private const string levelNo = "levelToLoad";
	public GameObject brefingTextGameObject;
	private GameObject mainController;
	public GameObject[] firesGameObject;

	public int messageIdentificationNumber;

	//Fires Count and counter to know which hurdles going on
	public int Hurdles,hurdlesCountDown;

	GameObject trafficController,itsManager;

	public bool trafficOn;

	void Awake(){
		brefingTextGameObject = GameObject.FindGameObjectWithTag ("BT");
		brefingTextGameObject.GetComponent<brefingText> ().hideChildGameObjects ();

		//Setup Level scenarios no.
		messageIdentificationNumber = (PlayerPrefs.GetInt (levelNo));
		// The message base is the saved level times ten, so level 4 gives 40. It rises by one for
		// each finished fire.
		messageIdentificationNumber *=10;

		//Traffic setup
		trafficController = GameObject.FindGameObjectWithTag ("TrafficManager");
		itsManager = GameObject.FindGameObjectWithTag ("ITSManager");
		// trafficOn is read only once here, so changing it later has no effect on traffic.
		if (trafficOn) {
			trafficController.GetComponent<TSTrafficSpawner> ().InitializeMe ();
		} else {
			trafficController.SetActive (false);
			itsManager.SetActive (false);
		}
			
		Invoke("sendstartingMessage",5f);
	}
	public void startingCurrentMission(){
		// hurdlesCountDown indexes firesGameObject, so the array needs one entry per mission.
		firesGameObject[hurdlesCountDown].gameObject.SetActive(true);
	}
	void Start(){
		mainController = GameObject.FindGameObjectWithTag ("mainController");
	}
	public void levelCompleteFunc(int N){
		// N is how many hurdles this completion counts for. Reaching zero or below ends the level.
		Hurdles -= N;
		if (Hurdles <= 0) {
			// The briefing message is sent now, the timer stops one second later, and the
			// completion dialogue appears one second after that.
			sendMessageToBrefing (-2, 1);
			Invoke ("stopTimer", 1f);
		} else {
			hurdlesCountDown++;
			// The message id advances with the mission, so later gameplay messages use the new id.
			messageIdentificationNumber++;
			goodJobOfficerMessage ();
			//Then request next mission from Fire Brigade
			Invoke ("nextCallOfMission",15f);
		}
	}
	void goodJobOfficerMessage(){
		// Only ids 10 to 14, which come from level 1, get the "fix this mistake fast" message.
		if (messageIdentificationNumber > 9 && messageIdentificationNumber<15) {
			//You Have been Good job but fix this mistake Fast
			sendMessageToBrefing (-3, 1);
		} else {
			//Good Job Officer
			sendMessageToBrefing (-1, 1);
		}
	}
	void nextCallOfMission(){
		brefingTextGameObject.gameObject.GetComponent<brefingText> ().callFireBrigade ();
	}

	void stopTimer(){
			mainController.SendMessage ("stopCountDownTimer");
			Invoke ("MissionComplete",1f);
	}

	void MissionComplete(){
		mainController.SendMessage ("showlevelCompleteDialogue");
	}

	void sendstartingMessage(){
		// A base with no branch here, such as 30, falls through to the default briefing 0.
		if (messageIdentificationNumber == 20) {
			//Easy
			sendMessageToBrefing (2000, 1);
		} else if (messageIdentificationNumber == 40) {
			//Easy << continue of Level 2
			sendMessageToBrefing (4000 , 1);
		}
		else if (messageIdentificationNumber == 50) {
			//Traffic
			sendMessageToBrefing (5000 , 1);
		}
		else if (messageIdentificationNumber == 70) {
			//Parking Lot
			sendMessageToBrefing (7000 , 1);
		}
		else if (messageIdentificationNumber == 80) {
			//Collect the Courage
			sendMessageToBrefing (8000 , 1);
		}
		else if (messageIdentificationNumber == 100) {
			//Fire At the Last
			sendMessageToBrefing (10000 , 1);
		}
		else if (messageIdentificationNumber == 120) {
			//Closed Garage Door
			sendMessageToBrefing (12000 , 1);
		}
		else if (messageIdentificationNumber == 130) {
			//Tale Of Two Trucks
			sendMessageToBrefing (13000 , 1);
		}
		else if (messageIdentificationNumber == 140) {
			//Save The Children
			sendMessageToBrefing (14000, 1);
		}
		else {
			//Bed Room hit with fire
			sendMessageToBrefing (0 , 1);
		}
	}

	public void sendGamePlayMessages(){
		// Dialogue 2 carries the current mission message id.
		sendMessageToBrefing (messageIdentificationNumber , 2);
	}
	public void sendMessageToBrefing(int message , int dialogeNumber){
		brefingTextGameObject.GetComponent<brefingText> ().StartTyping (message , dialogeNumber);
	}
}

/*
 * Types a numbered mission briefing into a UI text one character at a time and then runs the
 * follow-up call sequence. StartTyping gets the text from missionBrefings, shows one of two
 * dialogue panels, and starts a repeating tick in getBrefingStringText that ends through
 * stopTyping. A button press routed to GamePlayButtonClick hides the briefing. It then either
 * starts the mission, or schedules a call button that fails the level after 60 seconds unless
 * callOffFireBrigade runs first. MainController's static MissionTimerOff flag is shared state
 * written here.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class brefingText : MonoBehaviour {

	/// <summary>
	/// PlayerPrefs key read as a sound switch: 0 means sound on, and GetInt returns 0 for a missing
	/// key, so sound is on until another value is stored.
	/// </summary>
	private const string soundPrefs = "soundPreferences";
	private const string levelToLoadPreferences = "letoloPrefs";

	public string[] MissionStatements;
	/// <summary>
	/// Full text of the current briefing; missionBrefings writes it and getBrefingStringText reads
	/// it by index i.
	/// </summary>
	string brefingtext;
	public Text brefingTextGameObject;
	/// <summary>
	/// The part of brefingtext shown so far; getBrefingStringText adds one character to it per
	/// tick.
	/// </summary>
	string tempString;

    /// <summary>
    /// Counts how often the closewc2 button has scheduled the call button; only the first press
    /// schedules it, and nothing in this class resets the count.
    /// </summary>
    int callingCounter;
	/// <summary>
	/// Index of the next character to type; hideChildGameObjects sets it back to 0 along with
	/// tempString.
	/// </summary>
	int i;

	public GameObject callHintGameObject;
	public GameObject mainController;
	public GameObject sirenSound;
	public GameObject callingbuttonGameObject;
	public GameObject loadedLevelGameObject;
	public GameObject [] dialogues;
	public GameObject typingsound;
	public GameObject buttonClicksoundGameObject;

	// Use this for initialization
	void Start () {
		// The siren starts muted and is unmuted only when the GotIt button starts the mission with
		// sound on.
		sirenSound.GetComponent<AudioSource> ().mute = true;
		// The tagged objects are looked up half a second after Start, so any call that uses
		// mainController or loadedLevelGameObject before then sees whatever the inspector
		// assigned.
		Invoke ("gettingLevelGameobject", 0.5f);
	}

	void gettingLevelGameobject()
	{
		mainController = GameObject.FindGameObjectWithTag ("mainController");
		loadedLevelGameObject = GameObject.FindGameObjectWithTag ("LLG");
	}

	void playButtonClickSound()
	{
		buttonClicksoundGameObject.gameObject.GetComponent<AudioSource> ().Play ();
	}

	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// Typing continues from the current i and tempString, so hideChildGameObjects must run between
	/// two briefings; without it the new text is read from the old index and added after the old
	/// text.
	/// </summary>
	public void StartTyping(int MissionStatementNumber,int DialogueNumber) {
		// This behaviour's own AudioSource is the typing sound; it is unmuted only when sound is
		// on, and stopTyping mutes it again.
		if (PlayerPrefs.GetInt (soundPrefs) == 0) { 
			gameObject.GetComponent<AudioSource> ().mute = false;
		}

        brefingtext = missionBrefings(MissionStatementNumber);

        // One character every 0.05 seconds: a 40-character briefing takes 40 ticks, about two
        // seconds, and the 41st tick calls stopTyping.
        InvokeRepeating("getBrefingStringText", 0.05f, 0.05f);

		// dialogues needs at least two entries; a DialogueNumber other than 1 or 2 leaves both
		// panels as they were.
		if (DialogueNumber == 1) {
			dialogues [0].SetActive (true);
			dialogues [1].SetActive (false);
		}
		else if (DialogueNumber == 2)
	    {
			dialogues [1].SetActive (true);
			dialogues [0].SetActive (false);
		}
		brefingTextGameObject.gameObject.SetActive (true);

	}

	/// <summary>
	/// Cancels every pending getBrefingStringText call but keeps i and tempString, so the typed
	/// text stays on screen.
	/// </summary>
	public void stopTyping() {
		gameObject.GetComponent<AudioSource> ().mute = true;
		CancelInvoke ("getBrefingStringText");

    }

	/// <summary>
	/// Runs on the repeating tick from StartTyping. When brefingtext is an empty string, the first
	/// tick goes straight to stopTyping and nothing is shown.
	/// </summary>
	public void getBrefingStringText() {
        if (i < brefingtext.Length)
        {
            tempString += brefingtext[i];
            i += 1;
            brefingTextGameObject.text = tempString;
        }
        else
        {
			stopTyping ();

        }
    }

	/// <summary>
	/// Resets the typing state, then hides the text and every dialogue panel; both button cases in
	/// GamePlayButtonClick run it first.
	/// </summary>
	public void hideChildGameObjects() {
		i = 0;
        brefingtext = string.Empty;
        tempString = string.Empty;
        brefingTextGameObject.gameObject.SetActive (false);
		foreach (GameObject G in dialogues) {
			G.SetActive (false);
		}
    }

    /// <summary>
    /// Shows the call button, then the hint image after 3 seconds and the level-failed dialogue
    /// after 60 seconds; callOffFireBrigade cancels both pending calls.
    /// </summary>
    public void showCallButton()
    {
        callingbuttonGameObject.SetActive(true);
        Invoke("showCallHintImage", 3F);
        Invoke ("callNotPickedLevelFailed", 60f);
    }

    void showCallHintImage()
    {
		callHintGameObject.SetActive (true);
	}

	/// <summary>
	/// Cancels a hint image that is still waiting to appear and hides one that is already shown.
	/// </summary>
	void dontShowHideCallHintButton()
    {
		CancelInvoke ("showCallHintImage");
		callHintGameObject.SetActive (false);
	}

    /// <summary>
    /// Same sequence as showCallButton. Each call adds another pending pair, and CancelInvoke by
    /// name in callOffFireBrigade removes all of them.
    /// </summary>
    public void callFireBrigade()
    {
		callingbuttonGameObject.gameObject.SetActive (true);
		Invoke ("showCallHintImage", 3F);
		Invoke ("callNotPickedLevelFailed", 60f);
    }

    /// <summary>
    /// Runs 60 seconds after the call button appears, unless callOffFireBrigade has cancelled it.
    /// </summary>
    void callNotPickedLevelFailed()
    {
        mainController.gameObject.GetComponent<MainController>().showLevelFailedDialogue();
    }

    public void callOffFireBrigade()
    {
		// Cancelled first so the failure dialogue cannot fire once the call is taken.
		CancelInvoke ("callNotPickedLevelFailed");

		playButtonClickSound ();
		dontShowHideCallHintButton ();
		callingbuttonGameObject.gameObject.SetActive (false);

		// The level object is read from the tag lookup or the inspector, so this needs the
		// half-second lookup in Start to have run.
		loadedLevelGameObject.GetComponent<LevelC> ().sendGamePlayMessages ();
		MainController.MissionTimerOff = true;
    }

	/// <summary>
	/// Dispatches on the pressed button's GameObject name; any other name only plays the click
	/// sound.
	/// </summary>
	public void GamePlayButtonClick(Button B)
	{
		playButtonClickSound ();

		switch (B.name) 
		{
		// Closes the briefing and starts the mission: the timer starts, the level mission starts,
		// the typing sound is muted, the siren is unmuted when sound is on, and the timer flag is
		// cleared.
		case "GotIt":
			hideChildGameObjects ();
			mainController.gameObject.GetComponent<MainController>().startTimerFunction ();
			loadedLevelGameObject.GetComponent<LevelC> ().startingCurrentMission ();
			gameObject.GetComponent<AudioSource> ().mute = true;
			if (PlayerPrefs.GetInt (soundPrefs) == 0) 
			{
				sirenSound.gameObject.GetComponent<AudioSource> ().mute = false;
			}
			MainController.MissionTimerOff = false;
			break;
		// Closes the briefing. On the first press only, the call button appears 5 seconds later,
		// the hint 8 seconds after the press, and the failure 65 seconds after it.
		case "closewc2":
			hideChildGameObjects ();
			if (callingCounter == 0) {
				callingCounter++;
				Invoke ("showCallButton", 5F);
			}
			gameObject.GetComponent<AudioSource> ().mute = true;
			MainController.MissionTimerOff = false;
			break;
		default:
			break;
		}
	}

    // MISSION BRIEFINGS HERE

    string missionBrefings(int F)
    {
        // Maps a briefing number to text by writing brefingtext and returning it. An unlisted
        // number leaves the field as it was, so after hideChildGameObjects it returns an empty
        // string and nothing is typed.
        switch (F)
        {
		//CONGRATULATIONS MESSAGE 
		case -3:
            brefingtext = "做得好的官员，改变相机模式。你已经拯救了许多生命，保持良好的工作";
            break;
        case -2:
            brefingtext = "完成了好的工作人员任务";
            break;
        case -1:
            brefingtext = "做得好的官员，改变相机模式。你已经拯救了许多生命，保持良好的工作";
            break;
        //REGULAR BRIEFING 
        case 0:
            brefingtext = "早安官员，驾驶车辆到消防局";
            break;
		//TRAINING BRIEFING
		case 2000:
			brefingtext = "这是你作为救援人员的训练日。小心驾驶并遵循所有指示。";
			break;
		case 4000:
			brefingtext = "早安官，这是所有消防员的月度培训，为培训做好准备";
			break;
		case 5000:
			brefingtext = "中午之后的好人，今天似乎是一个宁静的环境。但要确保紧急情况可以在任何时间打勾";
			break;
		case 7000:
			brefingtext = "凭借更好的装备，消防员不再包围并淹死他们进入的火灾。";
			break;
		case 8000:
			brefingtext = "早上好，警官。这是所有消防员的每月训练。";
			break;
		case 10000:
			brefingtext = "早安官，你做得很好。坚持你的职责";
			break;
		case 12000:
			brefingtext = "早安官，这是所有消防员的月度培训，为培训做好准备";
			break;
		case 13000:
			brefingtext = "早安官，日子似乎很平静";
			break;
		case 14000:
			brefingtext = "早安官，这是所有消防员的月度培训，为培训做好准备";
			break;
        //MISSION START BRIEFING
        case 1:
            brefingtext = "训练任务";
            break;
        case 10:
            brefingtext = "官员，在开普路主要公路附近发生紧急情况，尽快到达那里";
            break;
        case 11:
            brefingtext = "返回消防站寻求更多帮助。";
            break;
        case 20:
            brefingtext = "将车辆驶向地图上的点，俯视道路上的地雷被用作交通管制驾驶训练";
            break;
        case 30:
            brefingtext = "官员，镇边附近的一所房子起火，试图尽快到达那里";
            break;
        case 31:
            brefingtext = "返回消防站寻求更多帮助。";
            break;
        case 40:
            brefingtext = "开车前往指定地点，避开路上的地雷。";
            break;
        case 41:
            brefingtext = "返回消防站寻求更多帮助。";
            break;
        case 50:
            brefingtext = "海湾附近有紧急情况，小心驾驶并拯救你的同胞";
            break;
        case 51:
            brefingtext = "让您的消防站直接转向，可以提供更多帮助";
            break;
        case 60:
            brefingtext = "在当地的理发店里，电线起火，小心驾驶并拯救你的同胞";
            break;
        case 61:
            brefingtext = "在超级市场视频租赁店发生火灾，请务必尽快履行职责";
            break;
        case 62:
            brefingtext = "返回消防站寻求更多帮助。";
            break;
        case 70:
            brefingtext = "桥附近有一起事故报告，汽车引擎着火了";
            break;
        case 71:
            brefingtext = "Rave Town主厅区的房子着火了。尽快到达那里";
            break;
        case 72:
            brefingtext = "返回消防站，警官。";
            break;
        case 80:
            brefingtext = "开车前往指定地点，避开路上的地雷。";
            break;
        case 90:
            brefingtext = "主要大都会银行官员着火，许多人的生命都处于紧急状态";
            break;
        case 91:
            brefingtext = "返回消防站，警官。";
            break;
        case 100:
            brefingtext = "官员，蓝色区域的Rayfer购物中心着火。尽快开车到商场";
            break;
		case 101:
			brefingtext = "官员，在你的路线健身房大厅基地着火了。试着到达那里救人";
			break;
		case 102:
			brefingtext = "返回消防站，警官。";
			break;
        case 110:
            brefingtext = "官员，严重交通拥堵是城市交通匆忙的障碍，飞机上发生的事故主要引起发动机起火。";
            break;
        case 111:
            brefingtext = "返回消防站，警官。";
            break;
        case 120:
            brefingtext = "开车前往指定地点，避开路上的地雷。";
            break;
        case 130:
            brefingtext = "官员，废品店运气不好。据报道，典当行附近发生紧急情况";
            break;
		case 131:
			brefingtext = "官员，在你的路线上，视频租赁起火了，试图到达那里救援人员";
			break;
        case 132:
            brefingtext = "视频租赁附属建筑也起火了。其他消防员正忙着。你们在同一条路上";
            break;
		case 133:
			brefingtext = "回到消防局。你是一名真正的消防员";
			break;
        case 140:
            brefingtext = "开车前往指定地点，避开路上的地雷。";
            break;
        case 150:
            brefingtext = "军官，D镇的一所房子着火了。一定要尽快赶到他们家;";
            break;
		case 151:
			brefingtext = "官员，在你的路线上，另一所房子被报告为你的职责，试图到达那里救援人员";
			break;
		case 152:
			brefingtext = "一些机构袭击了安全大楼的火灾。所有重要记录都在火上浇油。";
			break;
		case 153:
			brefingtext = "回到消防局。你是一个真正的消防员";
			break;
			//TRAINING INSTRUCTIONS 
		case 6569:
			brefingtext = "按相机按钮打开水相机模式以获得更好的视野。";
			break;
		case 6568:
			brefingtext = "总是避开这些地雷，它们会摧毁你的车辆";
			break;
		case 6567:
			brefingtext = "击中锥体将降低您的驾驶技能和卡车健康";
			break;
		case 6566:
			brefingtext = "优秀的工作人员，这些障碍将训练你在快速交通中运行车辆";
			break;
		}
            // Returns the field itself, so the assignment in StartTyping writes the same value
            // back.
            return brefingtext;
    }
}

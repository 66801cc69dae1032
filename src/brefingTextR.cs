/*
 * Types a numbered mission briefing into a UI text one character at a time, with a typing sound
 * that plays and stops with it, and then runs the follow-up call sequence. StartTyping gets the
 * text from missionBrefings, shows one of two dialogue panels, and ticks getBrefingStringText
 * until stopTyping. GamePlayButtonClick hides the briefing, then either starts the level mission
 * and RealisticCityMainController's timer, or schedules a call button. That button fails the level
 * after 60 seconds unless callOffFireBrigade runs first. RealisticCityMainController's static
 * MissionTimerOff flag is shared state written here.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class brefingTextR : MonoBehaviour {

	/// <summary>
	/// PlayerPrefs key read as a sound switch: 0 means sound on, and GetInt returns 0 for a missing
	/// key, so sound is on by default.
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
    /// Lets only the first closewc2 press schedule the call button; nothing in this class resets
    /// it.
    /// </summary>
    int callingCounter;
	/// <summary>
	/// Index of the next character to type; hideChildGameObjects sets it back to 0.
	/// </summary>
	int i;

	public GameObject callHintGameObject;
	/// <summary>
	/// Private and not serialized, so the inspector cannot set it; the tag lookup in Start is its
	/// only source.
	/// </summary>
	GameObject mainController;
	public GameObject sirenSoundGameObject;
	public GameObject callingbuttonGameObject;
	public GameObject loadedLevelGameObject;
	public GameObject [] dialogues;
	public GameObject typingsound;
	public GameObject buttonClicksoundGameObject;

	// Use this for initialization
	void Start () {
		// The siren starts muted and is unmuted only by the GotIt button when sound is on.
		sirenSoundGameObject.GetComponent<AudioSource> ().mute = true;
		// Found at once in Start, so callNotPickedLevelFailed and the GotIt case can use it from
		// the first frame.
		mainController = GameObject.FindGameObjectWithTag ("mainController");
		// The level object is looked up half a second later, so callOffFireBrigade and the GotIt
		// case need that delay to have passed unless the inspector assigned it.
		Invoke ("gettingLevelGameobject", 0.5f);
	}

	void gettingLevelGameobject()
	{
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
	/// briefings or the new text is read from the old index and added after the old text.
	/// </summary>
	public void StartTyping(int MissionStatementNumber,int DialogueNumber) {
		if (PlayerPrefs.GetInt (soundPrefs) == 0) { 
			// Play restarts this behaviour's typing clip for each briefing, and only when sound is
			// on; stopTyping both mutes and stops it.
			gameObject.GetComponent<AudioSource> ().Play ();
			gameObject.GetComponent<AudioSource> ().mute = false;
		}

        brefingtext = missionBrefings(MissionStatementNumber);

        // One character every 0.05 seconds: a 30-character briefing takes 30 ticks, 1.5 seconds,
        // and the 31st tick calls stopTyping.
        InvokeRepeating("getBrefingStringText", 0.05f, 0.05f);

		// dialogues needs at least two entries; a DialogueNumber other than 1 or 2 leaves both
		// panels unchanged.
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
	/// text stays visible.
	/// </summary>
	public void stopTyping() {
		gameObject.GetComponent<AudioSource> ().mute = true;
		gameObject.GetComponent<AudioSource> ().Stop ();
		CancelInvoke ("getBrefingStringText");
    }

	/// <summary>
	/// Runs on the repeating tick from StartTyping; an empty brefingtext makes the first tick stop
	/// typing at once.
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
	/// Resets the typing state and hides the text and all dialogue panels; both button cases in
	/// GamePlayButtonClick call it first.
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
    /// Shows the call button, then the hint after 3 seconds and the failure dialogue after 60
    /// seconds, unless callOffFireBrigade cancels them.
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
    /// Same sequence as showCallButton. Repeated calls add more pending calls, and CancelInvoke by
    /// name removes all of them together.
    /// </summary>
    public void callFireBrigade()
    {
		callingbuttonGameObject.gameObject.SetActive (true);
		Invoke ("showCallHintImage", 3F);
		Invoke ("callNotPickedLevelFailed", 60f);
    }

	/// <summary>
	/// Cancels a hint that is still pending and hides one that is already visible.
	/// </summary>
	void dontShowHideCallHintButton()
    {
		CancelInvoke ("showCallHintImage");
		callHintGameObject.SetActive (false);
	}

    /// <summary>
    /// Handles the call being taken: the pending failure is cancelled before anything else, the
    /// hint and button are hidden, the level sends its messages, and the mission timer is paused
    /// through the shared flag.
    /// </summary>
    public void callOffFireBrigade()
    {
		CancelInvoke ("callNotPickedLevelFailed");
		playButtonClickSound ();
		dontShowHideCallHintButton ();
		callingbuttonGameObject.gameObject.SetActive (false);

		loadedLevelGameObject.GetComponent<LevelR>().sendGamePlayMessages ();
    	RealisticCityMainController.MissionTimerOff = true;
    }

	/// <summary>
	/// Fires 60 seconds after the call button appears unless it was cancelled first.
	/// </summary>
	void callNotPickedLevelFailed()
	{
		mainController.gameObject.GetComponent<RealisticCityMainController> ().showLevelFailedDialogue ();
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
		// Hides the briefing, starts the level mission and the timer, unmutes the siren when sound
		// is on, clears the timer flag, and then mutes the typing sound.
		case "GotIt":
			hideChildGameObjects ();
			loadedLevelGameObject.GetComponent<LevelR> ().startingCurrentMission ();
			mainController.GetComponent<RealisticCityMainController> ().TimerStartingFunction ();
			if (PlayerPrefs.GetInt (soundPrefs) == 0) 
			{
				sirenSoundGameObject.gameObject.GetComponent<AudioSource> ().mute = false;
			}
			RealisticCityMainController.MissionTimerOff = false;
			gameObject.GetComponent<AudioSource> ().mute = true;
			break;
		// Hides the briefing. On the first press only, the call button appears after 5 seconds,
		// the hint after 8 and the failure after 65. MissionTimerOff is not touched here and keeps
		// its current value.
		case "closewc2":
			hideChildGameObjects ();
			if (callingCounter == 0) {
				callingCounter++;
				Invoke ("showCallButton", 5F);
			}
			gameObject.GetComponent<AudioSource> ().mute = true;
			break;
		default:
			break;
		}
	}

    // MISSION BRIEFINGS HERE

    string missionBrefings(int F)
    {
        // Maps a briefing number to text by writing brefingtext and returning it; an unlisted
        // number leaves the field unchanged, so after hideChildGameObjects nothing is typed.
        switch (F)
        {
		//CONGRATULATIONS MESSAGE 
		case -3:
            brefingtext = "做的好，警官。可以关掉你的水枪了。你救了很多人，继续保持！";
            break;
        case -2:
            brefingtext = "做的好，警官，任务成功完成。";
            break;
        case -1:
            brefingtext = "做的好，警官。你救了很多人，继续保持！";
            break;
        //REGULAR BRIEFING 
        case 0:
            brefingtext = "早上好，警官。请开车到消防站。";
            break;
		//TRAINING BRIEFING
		case 1000:
			brefingtext = "早上好，警官。这是你的第一次值班救援任务，请开车到消防站。";
			break;
		case 2000:
			brefingtext = "早上好，警官。这是所有消防员的每月训练。";
			break;
		case 3000:
			brefingtext = "特拉华州的消防员每天都在危险生活，以保证家人的安全";
			break;
		case 4000:
			brefingtext = "早上好，警官。这是所有消防员的每月训练。";
			break;
		case 5000:
			brefingtext = "下午好，警官。今天好像很平静，但是随时都会发生紧急状况。";
			break;
		case 6000:
			brefingtext = "早上好，警官。飞行救援部门有任务。请驾驶直升机到指定建筑的顶楼。";
			break;
		case 7000:
			brefingtext = "我们消防员是防卫的底线。";
			break;
		case 9000:
			brefingtext = "作为一名消防员，就好像在自己的祖国当一名现代化军人。";
			break;
		case 10000:
			brefingtext = "请大声赞美我们这些不怕危险的高尚消防员，并颁予胜利者的王冠。";
			break;
		case 12000:
			brefingtext = "早上好，警官。你的救援队做的很好。";
			break;
		case 13000:
			brefingtext = "一个好的消防员知道怎么发生，而一个有经验的消防员知道为什么发生。";
			break;
		case 14000:
			brefingtext = "早上好，警官。这是所有消防员的每月训练。准备训练吧";
			break;
		case 15000:
			brefingtext = "警官你做的很好，你现在是一名有经验的消防员了！";
			break;
        //MISSION START BRIEFING
        case 1:
            brefingtext = "训练任务";
            break;
        case 10:
            brefingtext = "警官，加油站发生紧急状况，尽量快点到达那里";
            break;
        case 11:
            brefingtext = "返回消防站寻求更多帮助";
            break;
        case 20:
            brefingtext = "开车前往指定地点，避开路上的地雷。";
            break;
        case 30:
            brefingtext = "报告称交易中心旁的医院发生火灾，快去救援你的同伴";
            break;
        case 31:
            brefingtext = "返回消防站，警官";
            break;
        case 40:
            brefingtext = "开车前往飞天公园上方";
            break;
        case 50:
            brefingtext = "国会大楼有紧急情况，发出红色火警讯号";
            break;
        case 51:
            brefingtext = "报告称您的路线上有一所房子发生紧急状况。 务必尽快到达那里 ";
            break;
        case 52:
            brefingtext = "返回消防站警官";
            break;
        case 60:
            brefingtext = "警官，保安局楼顶上的电线起火了。";
            break;
        case 61:
            brefingtext = "高塔建筑是整个城市的财产，报告称那里发生火灾";
            break;
        case 62:
            brefingtext = "返回消防站，警官HeliPad";
            break;
        case 70:
            brefingtext = "一辆快速行驶的汽车撞毁了一座发动机着火的建筑物";
            break;
        case 71:
            brefingtext = "返回消防站，警官。";
            break;
        case 80:
            // The trailing newline is typed as the last character, which adds one tick and ends
            // the text with a line break.
            brefingtext = "开车前往指定地点，避开路上的地雷。\n";
            break;
        case 90:
            brefingtext = "警官，有个办公室顶楼发生火灾。";
            break;
        case 91:
            brefingtext = "海湾边的高层建筑顶楼发生火灾，请尽快派出直升机到现场。";
            break;
        case 92:
            brefingtext = "返回消防站，警官HeliPad。";
            break;
        case 100:
            brefingtext = "警官，有个办公室顶楼发生火灾。";
            break;
        case 101:
            brefingtext = "海湾边的高层建筑顶楼发生火灾，请尽快派出直升机到现场。";
            break;
        case 102:
            brefingtext = "联盟边的房子着火了，没有消防车可以到达那里。";
            break;
        case 103:
            brefingtext = "返回消防站，警官HeliPad。";
            break;
        case 110:
            brefingtext = "警官，雷武镇后面有一栋建筑着火了，确保能按时赶到现场。";
            break;
        case 111:
            brefingtext = "警官，加油站旁边的糖果店发生紧急状况，马上赶往现场并确定情况。";
            break;
        case 112:
            brefingtext = "报告称您的路线上有一所房子发生紧急状况。 务必尽快到达那里。";
            break;
        case 113:
            brefingtext = "返回消防站，警官。";
            break;
        case 120:
            brefingtext = "警官，报告称海边的房子发生紧急状况，确保能按时赶往现场。";
            break;
        case 121:
            brefingtext = "报告称您的路线上有一所房子发生紧急状况。 务必尽快到达那里。";
            break;
        case 122:
            brefingtext = "赶往蓝色区域，桥下的建筑发生火灾。";
            break;
        case 123:
            brefingtext = "返回消防站，警官HeliPad。";
            break;
        case 130:
            brefingtext = "警官，工业街上的米厂机器起火了。";
            break;
        case 131:
            brefingtext = "警官，位于印第安纳镇的小屋发生紧急状况。";
            break;
        case 132:
            brefingtext = "返回消防站。";
            break;
        case 140:
            brefingtext = "开车前往指定地点，避开路上的地雷。";
            break;
        case 150:
            brefingtext = "报告称城市里最主要的广告牌发生火灾。你马上赶到现场展开救援。";
            break;
		case 151:
			brefingtext = "警官，有另外一栋建筑发生火灾。";
			break;
		case 152:
			brefingtext = "你是消防局重要的财产，你的健康对美国人民而言也很重要，马上返回消防局。";
			break;
			//TRAINING INSTRUCTIONS 
		case 6568:
			brefingtext = "小心别碰到路上的地雷，会降低你的驾驶技术和减少消防车的血量。";
			break;
		case 6567:
			brefingtext = "碰到路上的地雷会降低你的驾驶技术和减少消防车的血量。";
			break;
		case 6566:
			brefingtext = "按洒水按钮可以切换洒水模式和开车模式。";
			break;
		}
            // Returns the field itself, so the assignment in StartTyping writes the same value
            // back.
            return brefingtext;
    }
}

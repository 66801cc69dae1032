/*
 * Drives the truck garage screen, which shows one truck at a time from either the realistic or the
 * cartoonish set. The player can page through the trucks, buy locked ones with coins, and store
 * the chosen truck before the main menu loads. Which set is used is decided once in Start; from
 * then on nevCounter indexes the matching truck, properties and price arrays for every button
 * press. Coins, unlock flags and the selected truck all live in PlayerPrefs. Reward feedback
 * objects are shown by PayReward and FzInertADResult, and Update hides each one again after about
 * one second.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.SceneManagement;
using LitJson;
using com.brirevio.ad;


public class GarageController : MonoBehaviour {

	/// <summary>
	/// Key for the coin balance, which both the buy path and the reward path read and write.
	/// </summary>
	private const string CoinsPrefs = "COINPREFS";
	private const string garagePreferences = "gaprefs";
	/// <summary>
	/// Selected-truck index keys, one for each set, written by the select button just before the
	/// main menu loads.
	/// </summary>
	private const string CselectedTruckPreference = "csetuprefs";
	private const string RselectedTruckPreference = "rsetuprefs";
	/// <summary>
	/// Unlock keys are prefixes with a truck index appended: realisticTruckUnlockPrefs + 2 gives
	/// "retuunprefs2". A stored 1 marks the truck unlocked, and the default 0 means locked.
	/// </summary>
	private const string realisticTruckUnlockPrefs = "retuunprefs";
	private const string cartoonishTruckUnlockPrefs = "catuunprefs";

    // Trucks Diffrent Types Arrays
    public GameObject[] realisticTrucks;
    /// <summary>
    /// Indexed in parallel with realisticTrucks by nevCounter, so this array and
    /// realisticTruckPrices need at least as many entries as realisticTrucks.
    /// </summary>
    public GameObject[] realisticTrucksProperties;

	public int[] realisticTruckPrices;

    public GameObject[] cartoonishTrucks;
    /// <summary>
    /// Indexed in parallel with cartoonishTrucks by nevCounter, so this array and
    /// cartoonishTruckPrices need at least as many entries as cartoonishTrucks.
    /// </summary>
    public GameObject[] cartoonishTrucksProperties;

    /// <summary>
    /// True picks the realistic set and false the cartoonish set; it is fixed in Start and decides
    /// which arrays every button handler uses.
    /// </summary>
    bool realisticTruckSelected;

	public int[] cartoonishTruckPrices;

	//info panel text
	public Text infoText;

	//truck lock game object
	public GameObject lockGameObject;

	//Coins Game Object
	public Text coinsText;

	//Price Text
	public Text priceText;

	//Counter
	int nevCounter;

    public GameObject loadingPanel;
    AsyncOperation async;
    public GameObject audioButtonClick;

    //奖励的按键
    public GameObject rewardButton;

    // 激励广告播放成功是的文字
    public GameObject onRewardClick;
    /// <summary>
    /// Each timer counts the seconds its feedback object has been active, and Update hides the
    /// object and resets the timer once it reaches 1.
    /// </summary>
    private float timerClick;

    public GameObject onRewardFail;
    private float timerFail;

    public GameObject onRewardSuccess;
    private float timerSuccess;

    // Use this for initialization
    void Start()
    {

        // Status 0 or 1 hides the reward button; any other status leaves it as it was placed in
        // the scene.
        if (AdManager.displayStatus==0 
            || AdManager.displayStatus==1){
                rewardButton.SetActive(false);
            }
        // Index 0 of both sets is marked unlocked on every Start, so the first truck shown never
        // needs a purchase.
        PlayerPrefs.SetInt(realisticTruckUnlockPrefs + 0, 1);
        PlayerPrefs.SetInt(cartoonishTruckUnlockPrefs + 0, 1);
        realisticTruckSelected = false;
        // A saved 1 picks the realistic set; 2 or any other value, including the unset default 0,
        // leaves the cartoonish set.
        if (PlayerPrefs.GetInt(garagePreferences) == 1)
            realisticTruckSelected = true;
        else if (PlayerPrefs.GetInt(garagePreferences) == 2)
            realisticTruckSelected = false;

        

        // nevCounter starts at 0, so truck 0 of the chosen set is shown, and because it was just
        // unlocked the lock and price are hidden.
        if (realisticTruckSelected)
        {
            realisticTrucks[0].SetActive(true);
            realisticTrucksProperties[0].SetActive(true);
            lockGameObject.SetActive(false);
            priceText.gameObject.SetActive(false);
        }
        else
        {
            cartoonishTrucks[0].SetActive(true);
            cartoonishTrucksProperties[0].SetActive(true);
            lockGameObject.SetActive(false);
            priceText.gameObject.SetActive(false);
        }

        updatingCoinText();
    }


    public void playUnityRewardedVideo()
    {

    }

    //处理文字的显示
	private void Update(){
        // The timer grows by frame time only while the object is active. When it reaches 1 the
        // object is hidden and the timer is reset, so the next showing starts from zero.
        if(onRewardClick.activeInHierarchy){
            timerClick += Time.deltaTime;
            if(timerClick>=1){
                onRewardClick.SetActive(false);
                timerClick = 0;
            }
        }

        if (onRewardSuccess.activeInHierarchy)
        {
            timerSuccess += Time.deltaTime;
            if (timerSuccess >= 1)
            {
                onRewardSuccess.SetActive(false);
                timerSuccess = 0;
            }
        }

        if (onRewardFail.activeInHierarchy)
        {
            timerFail += Time.deltaTime;
            if (timerFail >= 1)
            {
                onRewardFail.SetActive(false);
                timerFail = 0;
            }
        }
    }



	void playButtonTapSound(){
        audioButtonClick.gameObject.GetComponent<AudioSource>().Play();
	}

	/// <summary>
	/// Shows the message, then hides the info text two seconds later through an Invoke of
	/// hideInFoText.
	/// </summary>
	void showInfoText(string message){
		infoText.gameObject.SetActive (true);
		infoText.text = message;
		Invoke ("hideInFoText", 2f);
	}

	void hideInFoText(){
		infoText.gameObject.SetActive (false);
	}

	

	/// <summary>
	/// Deactivates every truck and properties object in both sets, so the caller can then activate
	/// exactly one index.
	/// </summary>
	void hidingTrucks(){
        for (int i = 0; i < cartoonishTrucks.Length; i++)
            cartoonishTrucks[i].SetActive(false);
        for (int i = 0; i < cartoonishTrucksProperties.Length; i++)
            cartoonishTrucksProperties[i].SetActive(false);
        for (int i = 0; i < realisticTrucks.Length; i++)
            realisticTrucks[i].SetActive(false);
        for (int i = 0; i < realisticTrucksProperties.Length; i++)
            realisticTrucksProperties[i].SetActive(false);
	}

    // Updating Coins Text
    public void updatingCoinText()
    {
        coinsText.text = PlayerPrefs.GetInt(CoinsPrefs).ToString();
    }


    // Buying The Truck
    public void TruckBuySystem(int selectedTruck)
    {
        // If the coins cover the price of truck selectedTruck in the active set, its unlock flag
        // is set, the lock and price are hidden and the price is deducted; otherwise only a
        // message is shown. Buying neither selects the truck nor loads a scene.
        if (realisticTruckSelected)
        {
            if (PlayerPrefs.GetInt(CoinsPrefs) >= realisticTruckPrices[selectedTruck])
            {
                PlayerPrefs.SetInt(realisticTruckUnlockPrefs + selectedTruck, 1);
                lockGameObject.SetActive(false);
                priceText.gameObject.SetActive(false);
                // The price comes off a fresh read of the balance: 1200 coins and a price of 1000
                // leave 200, and a balance equal to the price passes the check and leaves 0.
                PlayerPrefs.SetInt(CoinsPrefs, PlayerPrefs.GetInt(CoinsPrefs) - realisticTruckPrices[selectedTruck]);
                updatingCoinText();
                showInfoText("购买成功");
            }
            else
            {
                showInfoText("金币不足");
            }
        }
        else
        {
            if (PlayerPrefs.GetInt(CoinsPrefs) >= cartoonishTruckPrices[selectedTruck])
            {
                PlayerPrefs.SetInt(cartoonishTruckUnlockPrefs + selectedTruck, 1);
                lockGameObject.SetActive(false);
                priceText.gameObject.SetActive(false);
                PlayerPrefs.SetInt(CoinsPrefs, PlayerPrefs.GetInt(CoinsPrefs) - cartoonishTruckPrices[selectedTruck]);
                updatingCoinText();
                showInfoText("购买成功");
            }
            else
            {
                showInfoText("金币不足");
            }
        }
    }
	

    /// <summary>
    /// Hides the other two feedback objects, shows the click feedback and zeroes all three timers
    /// before asking for the SDK interstitial, so the click feedback gets its full second.
    /// </summary>
    public void PayReward(){
        onRewardFail.SetActive(false);
        onRewardSuccess.SetActive(false);
        onRewardClick.SetActive(true);
        timerClick = timerFail = timerSuccess = 0;
        SuperSDK.getInstance().instl(this.transform.name);

    }

    //发放奖励
     void FzInertADResult(string json) {
        // Expects JSON with a boolean "result" field; false shows the fail feedback and true shows
        // the success feedback.
        JsonData jsd = JsonMapper.ToObject(json);
        bool result = (bool)jsd["result"];
        if (!result) {
            Debug.Log ( "show inert fail" );
            onRewardSuccess.SetActive(false);
            onRewardClick.SetActive(false);
            onRewardFail.SetActive (true);
        } else {
            Debug.Log ( "show inert success" );
            onRewardClick.SetActive(false);
            onRewardFail.SetActive(false);
            onRewardSuccess.SetActive(true);
            // Success adds 500 coins to the stored balance and refreshes the label, so each
            // successful result pays out again.
            PlayerPrefs.SetInt(CoinsPrefs, PlayerPrefs.GetInt(CoinsPrefs) + 500);
            updatingCoinText();   
        }
    }

    /// <summary>
    /// Starts an async load of the named scene with activation allowed, then yields one frame at a
    /// time until the load reports done.
    /// </summary>
    IEnumerator LevelCoroutine(string str)
    {
        async = SceneManager.LoadSceneAsync(str);
        async.allowSceneActivation = true;
        float perc = 0.01f;
        while (!async.isDone)
        {
            yield return null;
            perc = Mathf.Lerp(perc, 1.0f, 0.015f);
        }
    }

	//button trigger function
	public void garageButtonClick(Button B){        

		// Buttons are told apart by GameObject name ("right", "left", "select" or "back"); any
		// other name only plays the tap sound.
		playButtonTapSound ();

		if (B.name == "right") {
            if (realisticTruckSelected)
            {
                hidingTrucks();
                // Right steps forward and wraps around: with 4 trucks, nevCounter goes 0, 1, 2, 3
                // and then back to 0.
                if (nevCounter < (realisticTrucks.Length - 1)){
                    nevCounter++;
                }
                else{
                    nevCounter = 0;
                }

                realisticTrucks[nevCounter].SetActive(true);
                realisticTrucksProperties[nevCounter].SetActive(true);
                priceText.text = "价格" + realisticTruckPrices[nevCounter];
                // A stored 0 for this index means locked, so the lock and price label are shown;
                // any other value hides them.
                if (PlayerPrefs.GetInt(realisticTruckUnlockPrefs + nevCounter) == 0)
                {
                    lockGameObject.SetActive(true);
                    priceText.gameObject.SetActive(true);
                }
                else
                {
                    lockGameObject.SetActive(false);
                    priceText.gameObject.SetActive(false);
                }
            }
            else if (!realisticTruckSelected)
            {
                hidingTrucks();
                if (nevCounter < (cartoonishTrucks.Length - 1)){
                    nevCounter++;
                }
                else{
                    nevCounter = 0;
                }
                cartoonishTrucks[nevCounter].SetActive(true);
                cartoonishTrucksProperties[nevCounter].SetActive(true);
                priceText.text = "价格 " + cartoonishTruckPrices[nevCounter];
                if (PlayerPrefs.GetInt(cartoonishTruckUnlockPrefs + nevCounter) == 0)
                {
                    lockGameObject.SetActive(true);
                    priceText.gameObject.SetActive(true);
                }
                else
                {
                    lockGameObject.SetActive(false);
                    priceText.gameObject.SetActive(false);
                }
            }


		}
		// Left steps back and wraps around: from 0 it jumps to the last index, for example 3 when
		// there are 4 trucks.
		if (B.name == "left") {
            if (realisticTruckSelected)
            {
                hidingTrucks();
                if (nevCounter > 0) {
                    nevCounter--;
                }
                else {
                    nevCounter = realisticTrucks.Length - 1;
                }
                    
                realisticTrucks[nevCounter].SetActive(true);
                realisticTrucksProperties[nevCounter].SetActive(true);
                priceText.text = "价格 " + realisticTruckPrices[nevCounter];
                if (PlayerPrefs.GetInt(realisticTruckUnlockPrefs + nevCounter) == 0)
                {
                    lockGameObject.SetActive(true);
                    priceText.gameObject.SetActive(true);
                }
                else
                {
                    lockGameObject.SetActive(false);
                    priceText.gameObject.SetActive(false);
                }
            }

            else if (!realisticTruckSelected)
            {
                hidingTrucks();
                if (nevCounter > 0){
                    nevCounter--;
                }
                else{
                    nevCounter = cartoonishTrucks.Length - 1;
                }
                    
                cartoonishTrucks[nevCounter].SetActive(true);
                cartoonishTrucksProperties[nevCounter].SetActive(true);
                priceText.text = "价格 " + cartoonishTruckPrices[nevCounter];
                if (PlayerPrefs.GetInt(cartoonishTruckUnlockPrefs + nevCounter) == 0)
                {
                    lockGameObject.SetActive(true);
                    priceText.gameObject.SetActive(true);
                }
                else
                {
                    lockGameObject.SetActive(false);
                    priceText.gameObject.SetActive(false);
                }
            }
		}

		if (B.name == "select") {
            if (realisticTruckSelected)
            {
                // Select on a locked truck only tries to buy it; after a successful purchase the
                // player has to press select again to use it.
                if (PlayerPrefs.GetInt(realisticTruckUnlockPrefs + nevCounter) == 0){
                    TruckBuySystem(nevCounter);
                }
                else
                {
                    // An unlocked truck's index is saved under the realistic key before the main
                    // menu loads.
                    PlayerPrefs.SetInt(RselectedTruckPreference, nevCounter);
                    rewardButton.SetActive(false);
                    loadingPanel.SetActive(true);
                    StartCoroutine(LevelCoroutine("mainmenu"));
                }
            }
            else if (PlayerPrefs.GetInt(cartoonishTruckUnlockPrefs + nevCounter) == 0){
                TruckBuySystem(nevCounter);
            }
            else{
                rewardButton.SetActive(false);
                loadingPanel.SetActive(true);
                // The cartoonish path saves under its own key, so each set keeps its own selected
                // index.
                PlayerPrefs.SetInt(CselectedTruckPreference, nevCounter);
                StartCoroutine(LevelCoroutine("mainmenu"));
            }	
		}

		// Back loads the main menu without saving any selection.
		if (B.name == "back") {
            rewardButton.SetActive(false);
            loadingPanel.SetActive(true);
            StartCoroutine(LevelCoroutine("mainmenu"));
		}
	}

	
}

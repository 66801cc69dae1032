/*
 * Drives the main menu scene by switching UI panels and keeping settings and progress in
 * PlayerPrefs: coins, sound and music switches, control scheme, mode locks and per-level stars.
 * Start draws the saved stars and reopens a level panel if a garage trip left a flag. It then
 * applies the saved sound settings and starts a coin refresh every second and a staggered reveal
 * of the menu buttons. MainMenuButtonClick picks its action from the clicked button's GameObject
 * name, so renaming a button in the scene makes its click fall silently to the default case.
 * Opening a level panel for an unlocked city goes through ShowAd, which counts those openings in
 * AdManager and asks SuperSDK for an interstitial every second or third time, depending on
 * AdManager.displayStatus.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using com.brirevio.ad;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class mainMenuController : MonoBehaviour
{
    /// <summary>
    /// Return flag for the garage trip: 2 reopens levelSelectionPanelC, 1 reopens
    /// levelSelectionPanelR, and 0 (also the value when unset) leaves the main menu showing.
    /// </summary>
    private const string garagePreferences = "gaprefs";
    private const string rewardedVideoPrefs = "reviprefs";
    /// <summary>
    /// Key prefixes: the level index 0 to 14 is appended, e.g. level 3 reads
    /// "CARTOONCITYSTARSPREFS3".
    /// </summary>
    private const string levelstarspreferences = "CARTOONCITYSTARSPREFS";
    private const string levelstarspreferencesRealistic = "RealisticCITYSTARSPREFS";
    private const string levelstarspreferencesHelicopter = "HelicopterCITYSTARSPREFS";
    /// <summary>
    /// Control scheme key: the settings buttons write 0 for steering, 1 for tilt and 2 for UI
    /// buttons.
    /// </summary>
    private const string vehicleController = "vehicleController";
    /// <summary>
    /// For both keys, 0 (the unset default) means on and 1 means off.
    /// </summary>
    private const string soundPrefs = "soundPreferences";
    private const string musicPrefs = "musicPreferences";
    private const string starsprefs = "STARSPREFERENCES";
    private const string remainingHealth = "REMAININGHEALTH";
    /// <summary>
    /// Coin balance; showingCoins resets any negative value to 0.
    /// </summary>
    private const string CoinsPrefs = "COINPREFS";
    /// <summary>
    /// Written as 0 by "rewardvideomenu" and as 2 when a locked helicopter mode is clicked.
    /// </summary>
    private const string unlockingModePreferences = "unmoprefs";
    public GameObject levelLockedDialogue;
    public GameObject mainMenuPanel;
    public GameObject coinsText;
    public GameObject addsGameObject;
    public GameObject levelSelectionPanelC;
    public GameObject levelSelectionPanelR;
    public GameObject levelSelectionPanelH;
    public GameObject levelSelectionPanelHeli;
    public GameObject settingsPanel;
    public GameObject quitPanel;
    public GameObject truckSettingsController;
    public GameObject backGroundImage;
    public GameObject CitySelectionPanel;
    public GameObject GaragePanel;
    public GameObject lockedModePanelLowCash;
    public GameObject lockedModeHighCash;
    public GameObject unlockWithCoins;
    private bool HeliCity;
    /// <summary>
    /// Lock keys: 1 means unlocked, while 0 or an unset key means locked.
    /// </summary>
    private const string oldLockPreference = "olloPrefs";
    private const string realisticLockPreference = "reloPrefs";
    private const string helicopterLockPreference = "heloPrefs";

    public Button oldCityButton;
    public Button realisticCityButton;
    public Button helicopterCityButton;


    public GameObject loadingPanel;
    private AsyncOperation async;
    public GameObject[] ref_Levels;
    public GameObject[] ref_Levels_Realistic;
    public GameObject[] ref_Levels_Helicopter;
    public GameObject backgroundMusicGameObject;
    private AudioSource backgroundmusicAudioSource;
    public GameObject sirenGameObject;
    private AudioSource sirenAudioSource;
    public GameObject soundon;
    public GameObject soundoff;
    public GameObject musicon;
    public GameObject musicoff;
    public GameObject[] mainMenuButtonAaimation;
    /// <summary>
    /// Index of the next menu button to reveal; playAnimationOfButtons advances it.
    /// </summary>
    private int buttonAnimCounter = 0;
    public GameObject ButtonClickSoundGameObject;
    public MainSceneAds ads;


    // Use this for initialization
    void Start()
    {
        // Resets the listener volume first, because a volume of 0 left by a sound-off setting
        // carries over between scenes; startingSoundSettings may then set it to 0 again.
        AudioListener.volume = 1;
        HeliCity = false;
        showingStars();
        if (PlayerPrefs.GetInt(CoinsPrefs) == 0)
        {

        }

        // Must run before the player sees the menu, so that returning from the garage lands
        // directly on the level panel that was open.
        garageShowingLevelPanels();

        startingSoundSettings();



        // Refreshes the coin label every second, so a change such as the 5000-coin unlock shows up
        // within a second.
        InvokeRepeating("showingCoins", 0.0f, 1f);

        // Reveals one button every 0.2 s, starting at 0.2 s.
        InvokeRepeating("playAnimationOfButtons", 0.2f, 0.2f);
    }

    void playButtonClickSound()
    {
        ButtonClickSoundGameObject.gameObject.GetComponent<AudioSource>().Play();
    }

    void garageShowingLevelPanels()
    {
        // The flag is cleared as soon as it is read, so later entries to this scene show the main
        // menu again.
        if (PlayerPrefs.GetInt(garagePreferences) == 1)
        {
            PlayerPrefs.SetInt(garagePreferences, 0);

            mainMenuPanel.SetActive(false);
            CitySelectionPanel.SetActive(false);
            levelSelectionPanelR.SetActive(true);
        }
        else if (PlayerPrefs.GetInt(garagePreferences) == 2)
        {
            PlayerPrefs.SetInt(garagePreferences, 0);

            mainMenuPanel.SetActive(false);
            CitySelectionPanel.SetActive(false);
            levelSelectionPanelC.SetActive(true);

        }
    }




    void Update()
    {
        // Escape is also the Android back key; it triggers the SDK exit only while the main menu
        // panel is active, and other panels ignore it.
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            if (mainMenuPanel.activeInHierarchy)
            {
                SuperSDK.getInstance().exit();
            }
        }
    }



    void playAnimationOfButtons()
    {
        // Needs at least one element. The invoke is cancelled once the last one is shown, so with
        // 4 buttons they appear at 0.2, 0.4, 0.6 and 0.8 s and the counter stops at 4.
        mainMenuButtonAaimation[buttonAnimCounter].SetActive(true);
        buttonAnimCounter++;
        if (buttonAnimCounter >= mainMenuButtonAaimation.Length)
        {
            CancelInvoke("playAnimationOfButtons");
        }
    }
    void showingCoins()
    {
        int coins = PlayerPrefs.GetInt(CoinsPrefs);
        // A negative balance is written back as 0 before it is displayed.
        if (coins < 0)
        {
            PlayerPrefs.SetInt(CoinsPrefs, 0);
            coins = PlayerPrefs.GetInt(CoinsPrefs);
        }
        coinsText.GetComponent<Text>().text = Convert.ToString(coins);
    }

    void startingSoundSettings()
    {
        backgroundmusicAudioSource = backgroundMusicGameObject.GetComponent<AudioSource>();
        sirenAudioSource = sirenGameObject.GetComponent<AudioSource>();
        // 0, the default for an unset key, means sound on. 1 mutes music and siren and sets the
        // global listener volume to 0. The music stays muted while the music setting is off.
        if (PlayerPrefs.GetInt(soundPrefs) == 0)
        {
            backgroundmusicAudioSource.mute = PlayerPrefs.GetInt(musicPrefs) == 1;
            sirenAudioSource.mute = false;
            soundon.SetActive(true);
            soundoff.SetActive(false);
            AudioListener.volume = 1;
        }
        else
        {
            sirenAudioSource.mute = true;
            backgroundmusicAudioSource.mute = true;
            AudioListener.volume = 0;
            soundon.SetActive(false);
            soundoff.SetActive(true);
        }
        // The music icons follow only the music key, even when sound is off.
        musicon.SetActive(PlayerPrefs.GetInt(musicPrefs) == 0);
        musicoff.SetActive(PlayerPrefs.GetInt(musicPrefs) == 1);
    }

    void showingStars()
    {
        // Assumes 15 levels per mode; each of the three level arrays needs at least 15 entries,
        // each with a StarProgress component.
        for (int i = 0; i < 15; i++)
        {
            int starsCartoon = PlayerPrefs.GetInt(levelstarspreferences + i);
            int starsRealistic = PlayerPrefs.GetInt(levelstarspreferencesRealistic + i);
            int starsHelicopter = PlayerPrefs.GetInt(levelstarspreferencesHelicopter + i);
            ref_Levels[i].GetComponent<StarProgress>().ShowStars(starsCartoon);
            ref_Levels_Realistic[i].GetComponent<StarProgress>().ShowStars(starsRealistic);
            ref_Levels_Helicopter[i].GetComponent<StarProgress>().ShowStars(starsHelicopter);
        }
    }
    string MyEscapeURL(string url)
    {
        return WWW.EscapeURL(url).Replace("+", "%20");
    }



    /// <summary>
    /// Only updates the city buttons' Lock and Text children to match the lock keys. The realistic
    /// and helicopter locks are only hidden here, never shown again.
    /// </summary>
    void modeUnlockingSystem()
    {
        if (PlayerPrefs.GetInt(oldLockPreference) == 1)
        {
            oldCityButton.gameObject.GetComponent<Button>().enabled = true;
            oldCityButton.gameObject.transform.Find("Lock").gameObject.SetActive(false);

        }
        else if (PlayerPrefs.GetInt(oldLockPreference) == 0)
        {
            // The old-city button stays clickable while locked, so the click still reaches
            // "oldcity", which then opens lockedModeHighCash.
            oldCityButton.gameObject.transform.Find("Lock").gameObject.SetActive(true);

        }
        if (PlayerPrefs.GetInt(realisticLockPreference) == 1)
        {
            realisticCityButton.gameObject.transform.Find("Lock").gameObject.SetActive(false);
            realisticCityButton.gameObject.transform.Find("Text").gameObject.SetActive(true);

        }
        if (PlayerPrefs.GetInt(helicopterLockPreference) == 1)
        {
            helicopterCityButton.gameObject.transform.Find("Lock").gameObject.SetActive(false);
            helicopterCityButton.gameObject.transform.Find("Text").gameObject.SetActive(true);
        }




    }
    /// <summary>
    /// Matches the exact, case-sensitive GameObject name of the clicked button; unknown names do
    /// nothing.
    /// </summary>
    public void MainMenuButtonClick(Button B)
    {
        playButtonClickSound();
        switch (B.name)
        {

            case "cgarage":

                // Sets the return flag before loading the Garage scene, so this scene reopens
                // panel C when it starts again.
                PlayerPrefs.SetInt(garagePreferences, 2);
                loadingPanel.SetActive(true);
                StartCoroutine(LevelCoroutine("Garage"));
                break;

            case "rgarage":

                PlayerPrefs.SetInt(garagePreferences, 1);
                loadingPanel.SetActive(true);
                StartCoroutine(LevelCoroutine("Garage"));
                break;


            case "rewardvideomenu":
                PlayerPrefs.SetInt(unlockingModePreferences, 0);

                break;

            case "garage":

                GaragePanel.SetActive(true);
                break;

            case "play":

                // Refreshes the lock visuals before the city selection panel appears.
                modeUnlockingSystem();
                mainMenuPanel.SetActive(false);
                CitySelectionPanel.SetActive(true);
                break;


            case "oldcity":
                // ShowAd is counted only when the city actually opens, not when the locked dialog
                // appears.
                if (PlayerPrefs.GetInt(oldLockPreference) == 1)
                {
                    CitySelectionPanel.SetActive(false);
                    levelSelectionPanelC.SetActive(true);
                    ShowAd();
                }
                else if (PlayerPrefs.GetInt(oldLockPreference) == 0)
                {
                    lockedModeHighCash.SetActive(true);
                }
                break;

            case "newcity":
                // This city has no lock check and always opens its level panel.
                CitySelectionPanel.SetActive(false);
                levelSelectionPanelR.SetActive(true);
                ShowAd();
                break;

            case "helicity":

                HeliCity = true;
                if (PlayerPrefs.GetInt(helicopterLockPreference) == 1)
                {
                    CitySelectionPanel.SetActive(false);
                    levelSelectionPanelHeli.SetActive(true);
                }
                else if (PlayerPrefs.GetInt(helicopterLockPreference) == 0)
                {
                    PlayerPrefs.SetInt(unlockingModePreferences, 2);
                    // The unlock price is 5000 coins: the purchase panel appears at 5000 or more,
                    // and the low-cash panel appears otherwise.
                    if (PlayerPrefs.GetInt(CoinsPrefs) >= 5000)
                    {
                        unlockWithCoins.SetActive(true);
                    }
                    else if (PlayerPrefs.GetInt(CoinsPrefs) < 5000)
                    {
                        lockedModePanelLowCash.SetActive(true);

                    }
                }
                break;


            case "unlockhelimode":
                unlockWithCoins.SetActive(false);
                // Deducts the price without checking again; this case is reached from
                // unlockWithCoins, which opens only when the balance is at least 5000.
                PlayerPrefs.SetInt(CoinsPrefs, PlayerPrefs.GetInt(CoinsPrefs) - 5000);
                PlayerPrefs.SetInt(helicopterLockPreference, 1);
                modeUnlockingSystem();
                break;






            case "unlockmode":

                PlayerPrefs.SetInt(rewardedVideoPrefs, 1);
                lockedModeHighCash.SetActive(false);


                // Rewrites the lock visuals from PlayerPrefs after the panel closes.
                modeUnlockingSystem();
                break;


            case "cityselectionpanelback":

                CitySelectionPanel.SetActive(false);
                mainMenuPanel.SetActive(true);
                // Calls the MainSceneAds component, not this class's counting ShowAd.
                ads.ShowAd();
                break;


            case "modelockok":
                lockedModeHighCash.SetActive(false);
                lockedModePanelLowCash.SetActive(false);
                break;

            case "rateus":
                Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.rescuegame");
                break;

            case "feedback":
                string emailAddress = "feedback@studio.example";
                string subject = MyEscapeURL("FEEDBACK/SUGGESTION");
                // Appends the device model and OS under a marked section, and escapes the whole
                // body for the mailto link.
                string body = MyEscapeURL("Please Enter your message here" + "\n\n\n\n" + "________" + "\n\n" + "Please Do Not Modify This\n\n" + "Model: " + SystemInfo.deviceModel + "\n\n" + "OS: " + SystemInfo.operatingSystem + "\n\n" + "________");
                Application.OpenURL("mailto:" + emailAddress + "?subject=" + subject + "&body=" + body);
                break;

            case "moregames":
                Application.OpenURL("https://play.google.com/store/apps/dev?id=0000000000000000000&hl=en");
                break;

            case "settings":
                backGroundImage.SetActive(true);
                mainMenuPanel.SetActive(false);
                settingsPanel.SetActive(true);

                break;

            case "quit":
                backGroundImage.SetActive(true);
                mainMenuPanel.SetActive(false);
                quitPanel.SetActive(true);

                break;



            case "truckcontrollersettings":
                truckSettingsController.SetActive(true);
                mainMenuPanel.SetActive(false);

                break;

            case "Csettingsback":
                truckSettingsController.SetActive(false);
                backGroundImage.SetActive(false);
                mainMenuPanel.SetActive(true);
                break;

            case "settingsback":
                backGroundImage.SetActive(false);
                settingsPanel.SetActive(false);
                mainMenuPanel.SetActive(true);
                ads.ShowAd();
                break;

            // Cases are named for the icon currently shown: clicking "soundon" turns sound off,
            // saves 1, zeroes the listener volume and mutes both sources.
            case "soundon":
                soundon.SetActive(false);
                soundoff.SetActive(true);
                PlayerPrefs.SetInt(soundPrefs, 1);
                AudioListener.volume = 0;
                backgroundmusicAudioSource.mute = true;
                sirenAudioSource.mute = true;
                break;
            case "soundoff":
                soundon.SetActive(true);
                soundoff.SetActive(false);
                PlayerPrefs.SetInt(soundPrefs, 0);
                AudioListener.volume = 1;
                // Turning sound back on still leaves the music muted if the music key is 1.
                backgroundmusicAudioSource.mute = PlayerPrefs.GetInt(musicPrefs) == 1;
                sirenAudioSource.mute = false;
                break;

            // Turning music off also zeroes the global listener volume and mutes the siren, not
            // only the music source.
            case "musicon":
                musicon.SetActive(false);
                musicoff.SetActive(true);
                PlayerPrefs.SetInt(musicPrefs, 1);
                backgroundmusicAudioSource.mute = true;
                AudioListener.volume = 0;
                sirenAudioSource.mute = true;
                break;

            // The listener and the siren come back only while sound is on.
            case "musicoff":
                musicon.SetActive(true);
                musicoff.SetActive(false);
                PlayerPrefs.SetInt(musicPrefs, 0);
                backgroundmusicAudioSource.mute = false;
                if (PlayerPrefs.GetInt(soundPrefs) == 0)
                {
                    AudioListener.volume = 1;
                    sirenAudioSource.mute = false;
                }
                break;

            // Each of the three control-scheme buttons saves its value, then closes the settings
            // and controller panels and returns to the main menu.
            case "steering":
                backGroundImage.SetActive(false);
                settingsPanel.SetActive(false);
                mainMenuPanel.SetActive(true);
                PlayerPrefs.SetInt(vehicleController, 0);
                truckSettingsController.SetActive(false);
                mainMenuPanel.SetActive(true);
                break;

            case "tilt":
                backGroundImage.SetActive(false);
                settingsPanel.SetActive(false);
                mainMenuPanel.SetActive(true);
                PlayerPrefs.SetInt(vehicleController, 1);
                truckSettingsController.SetActive(false);
                mainMenuPanel.SetActive(true);
                break;


            case "uibuttons":
                backGroundImage.SetActive(false);
                settingsPanel.SetActive(false);
                mainMenuPanel.SetActive(true);
                PlayerPrefs.SetInt(vehicleController, 2);
                truckSettingsController.SetActive(false);
                mainMenuPanel.SetActive(true);
                break;




            case "levelselectionpanelcback":
                levelSelectionPanelC.SetActive(false);
                CitySelectionPanel.SetActive(true);
                break;

            // Also hides levelSelectionPanelH, so one back button serves both panels.
            case "levelselectionpanelrback":
                levelSelectionPanelR.SetActive(false);
                levelSelectionPanelH.SetActive(false);
                CitySelectionPanel.SetActive(true);
                break;

            case "lockedlevelok":
                levelLockedDialogue.SetActive(false);
                break;


            case "quityes":

                // Application.Quit has no effect in the editor; it closes the player only in a
                // build.
                Application.Quit();
                break;


            case "quitno":
                backGroundImage.SetActive(false);
                quitPanel.SetActive(false);
                mainMenuPanel.SetActive(true);

                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Handles only the garage panel's back button, which closes that panel; every other name does
    /// nothing.
    /// </summary>
    public void GarageButtonClick(Button B)
    {
        switch (B.name)
        {
            case "garagepanelback":
                GaragePanel.SetActive(false);
                break;

            default:
                break;
        }
    }

    // Load next scene asynchronously
    IEnumerator LevelCoroutine(string str)
    {
        // With allowSceneActivation true, the scene switches as soon as loading finishes.
        async = SceneManager.LoadSceneAsync(str);
        async.allowSceneActivation = true;
        float perc = 0.01f;
        while (!async.isDone)
        {
            yield return null;
            // Eases toward 1 by 1.5% of the remaining gap per frame: 0.01 + 0.99 × 0.015 = 0.02485
            // after the first frame.
            perc = Mathf.Lerp(perc, 1f, 0.015f);
        }
    }
    /// <summary>
    /// AdManager.selcetLevelCount is static, so the count carries across menu visits. With status 2
    /// the third call requests an interstitial and resets the count to 0; with status 3 every
    /// second call does. Any other status leaves the count untouched.
    /// </summary>
    void ShowAd()
    {
        if (AdManager.displayStatus == 2)
        {
            AdManager.selcetLevelCount++;
            if (AdManager.selcetLevelCount == 3)
            {
                SuperSDK.getInstance().instl(gameObject.name);
                AdManager.selcetLevelCount = 0;
            }
        }
        else if (AdManager.displayStatus == 3)
        {
            AdManager.selcetLevelCount++;
            if (AdManager.selcetLevelCount == 2)
            {
                SuperSDK.getInstance().instl(gameObject.name);
                AdManager.selcetLevelCount = 0;
            }
        }
    }
}

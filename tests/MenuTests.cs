/*
 * Loads the splash and main-menu scenes and checks the menu's timed button reveal, coin and star
 * display, sound, music and control settings, city and level selection with their locks and
 * prices, the outside links, the quit flow and the return from the garage. Most of this state
 * lives in PlayerPrefs, so tests store prefs before loading and read them back afterwards. The
 * helpers reach a level button through its panel's Levels child named by its number, and count
 * stars as the active objects in its StarProgress list.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Game
{
    static string Scene => SceneManager.GetActiveScene().name;
    static Button LevelButton(string panel, int n) => Find(panel).transform.Find("Levels").Find(n.ToString()).GetComponent<Button>();
    static int Stars(string panel, int n) => LevelButton(panel, n).GetComponent<StarProgress>().ref_Stars.Count(s => s.activeSelf);

    [Fact]
    public void SplashLoadsTheMenuAfterOneSecond()
    {
        Engine.LoadScene("splash");
        // The splash scene hands over to the menu between 0.9 and 1.1 s after it loads.
        Host.Wait(0.9f);
        Assert.Equal("splash", Scene);
        Host.Wait(0.2f);
        Assert.Equal("mainmenu", Scene);
    }

    [Fact]
    public void MenuShowsCoinsAndStarsAndRevealsButtonsOneByOne()
    {
        PlayerPrefs.SetInt("COINPREFS", 1234);
        PlayerPrefs.SetInt("CARTOONCITYSTARSPREFS0", 3);
        PlayerPrefs.SetInt("RealisticCITYSTARSPREFS4", 2);
        PlayerPrefs.SetInt("HelicopterCITYSTARSPREFS14", 1);
        Load("mainmenu");
        Assert.Equal("1234", TextOf("Coins"));
        // The buttons are revealed one at a time: play after 0.2 s, garage after 0.4 s, and
        // moregames by 1 s.
        Assert.False(Shown("play"));
        Host.Wait(0.2f);
        Assert.True(Shown("play"));
        Assert.False(Shown("garage"));
        Host.Wait(0.2f);
        Assert.True(Shown("garage"));
        Host.Wait(0.6f);
        Assert.True(Shown("moregames"));
        Host.Click("play");
        Host.Click("newcity");
        // Star keys are indexed by level minus one: RealisticCITYSTARSPREFS4 shows on button 5,
        // and the others on buttons 1 and 15.
        Assert.Equal(2, Stars("LevelSelectionPanelR", 5));
        Assert.Equal(0, Stars("LevelSelectionPanelR", 1));
        // The cartoon and helicopter panels are locked at this point, so they are turned on by
        // hand to read their stars.
        Find("LevelSelectionPanelR").SetActive(false);
        Find("Canvas").transform.Find("LevelSelectionPanelC").gameObject.SetActive(true);
        Find("Canvas").transform.Find("LevelSelectionPanelHeli").gameObject.SetActive(true);
        Assert.Equal(3, Stars("LevelSelectionPanelC", 1));
        Assert.Equal(1, Stars("LevelSelectionPanelHeli", 15));
    }

    [Fact]
    public void NegativeCoinsAreSavedBackAsZeroEachSecond()
    {
        Load("mainmenu");
        // The coins are stored after the menu has loaded; within a second the menu has written a
        // negative count back as 0 and shown it.
        PlayerPrefs.SetInt("COINPREFS", -40);
        Host.Wait(1);
        Assert.Equal(0, Pref("COINPREFS"));
        Assert.Equal("0", TextOf("Coins"));
    }

    [Fact]
    public void SoundAndMusicSettingsAreStoredAndAppliedAtTheNextStart()
    {
        Menu();
        var music = Find("BackgroundMusic").GetComponent<AudioSource>();
        Host.Click("settings");
        // A soundPreferences of 1 means sound off: it mutes the music and the siren, sets the
        // listener volume to 0 and swaps the button shown.
        Host.Click("soundon");
        Assert.Equal(1, Pref("soundPreferences"));
        Assert.True(Shown("soundoff") && !Shown("soundon"));
        Assert.True(music.mute && Find("Siren").GetComponent<AudioSource>().mute);
        Assert.Equal(0, AudioListener.volume);
        Host.Click("soundoff");
        Assert.Equal(0, Pref("soundPreferences"));
        Assert.False(music.mute);
        Assert.Equal(1, AudioListener.volume);
        Host.Click("musicon");
        Assert.Equal(1, Pref("musicPreferences"));
        // A musicPreferences of 1 mutes only the background music.
        Assert.True(Shown("musicoff") && music.mute);

        // The next start applies the stored music setting while sound stays on.
        Menu();
        Assert.True(Find("BackgroundMusic").GetComponent<AudioSource>().mute);
        Assert.False(Find("Siren").GetComponent<AudioSource>().mute);
        Host.Click("settings");
        Assert.True(Shown("musicoff") && !Shown("musicon"));
        Host.Click("soundon");
        // Reloading with sound stored as off starts with the listener at 0, the siren muted and
        // the soundoff button showing.
        Load("mainmenu");
        Assert.Equal(0, AudioListener.volume);
        Assert.True(Find("Siren").GetComponent<AudioSource>().mute);
        Assert.True(One<mainMenuController>().soundoff.activeSelf);
    }

    [Fact]
    public void SManagerMutesWhenSoundIsOffAndOnceTheLevelHasEnded()
    {
        PlayerPrefs.SetInt("levelToLoad", 2);
        Load("realisticcity");
        var sounds = Find("CitySounds").GetComponent<AudioSource>();
        Assert.False(sounds.mute);
        // Once the level has failed, the city sounds are muted on the next frame.
        One<RealisticCityMainController>().showLevelFailedDialogue();
        Host.Wait(Host.Frame);
        Assert.True(sounds.mute);

        // With sound stored as off, the city sounds are muted from the moment the scene loads.
        PlayerPrefs.SetInt("soundPreferences", 1);
        Load("realisticcity");
        Assert.True(Find("CitySounds").GetComponent<AudioSource>().mute);
    }

    [Fact]
    public void ControlSchemeSettingsAreStoredAndCloseTheSettings()
    {
        Menu();
        foreach (var (button, scheme) in new[] { ("tilt", 1), ("uibuttons", 2), ("steering", 0) })
        {
            Host.Click("settings");
            Host.Click("truckcontrollersettings");
            Host.Click(button);
            // tilt stores 1, uibuttons 2 and steering 0, and each choice closes both settings
            // panels back to the main menu.
            Assert.Equal(scheme, Pref("vehicleController"));
            Assert.False(Shown("SettingsPanel") || Shown("TruckControllerPanel"));
            Assert.True(Shown("MainMenuPanel"));
        }
    }

    [Fact]
    public void CitySelectionShowsLocksAndOpensTheRealisticLevels()
    {
        Menu();
        Host.Click("play");
        Assert.False(Shown("MainMenuPanel"));
        // On a fresh start both the old city and the helicopter city show their lock; the new city
        // opens its level panel.
        Assert.True(Find("oldcity").transform.Find("Lock").gameObject.activeSelf);
        Assert.True(Find("helicity").transform.Find("Lock").gameObject.activeSelf);
        Host.Click("oldcity");
        Assert.True(Shown("LockedModePanel"));
        Host.Click("modelockok");
        Assert.False(Shown("LockedModePanel"));
        Host.Click("newcity");
        Assert.True(Shown("LevelSelectionPanelR"));
        Host.Click("levelselectionpanelrback");
        Host.Click("cityselectionpanelback");
        Assert.True(Shown("MainMenuPanel"));
    }

    [Theory]
    [InlineData(13, "LockedModePanel")]
    [InlineData(14, "LevelSelectionPanelC")]
    public void TheOldCityOpensOnceMoreThan13RealisticLevelsAreUnlocked(int unlocked, string opens)
    {
        // The old city needs at least 14 realistic levels unlocked: 13 still shows the locked
        // panel.
        PlayerPrefs.SetInt("unlockedLevelNoR", unlocked);
        Menu();
        Host.Click("play");
        Host.Click("oldcity");
        Assert.True(Shown(opens));
    }

    [Fact]
    public void HelicopterCityCostsFiveThousandCoins()
    {
        PlayerPrefs.SetInt("COINPREFS", 4999);
        Menu();
        Host.Click("play");
        Host.Click("helicity");
        // 4999 coins are one short, so the low-cash panel shows instead of the unlock panel.
        Assert.True(Shown("LowCashPanel"));
        Assert.False(Shown("UnlockWithCoinsPanel"));
        Host.Click("modelockok");

        PlayerPrefs.SetInt("COINPREFS", 5000);
        Host.Click("helicity");
        Assert.True(Shown("UnlockWithCoinsPanel"));
        Host.Click("unlockhelimode");
        // Unlocking takes all 5000 coins, stores heloPrefs as 1 and hides the lock, after which
        // the city opens its level panel.
        Assert.Equal(0, Pref("COINPREFS"));
        Assert.Equal(1, Pref("heloPrefs"));
        Assert.False(Find("helicity").transform.Find("Lock").gameObject.activeSelf);
        Host.Click("helicity");
        Assert.True(Shown("LevelSelectionPanelHeli"));
    }

    [Fact]
    public void UnlockedLevelButtonsLoadTheirCity()
    {
        PlayerPrefs.SetInt("unlockedLevelNoR", 3);
        Menu();
        Host.Click("play");
        Host.Click("newcity");
        // With 3 realistic levels unlocked, button 3 is enabled and shows its text, while button 4
        // is disabled and clicking it stays on the menu.
        Assert.True(LevelButton("LevelSelectionPanelR", 3).enabled);
        Assert.False(LevelButton("LevelSelectionPanelR", 4).enabled);
        Assert.True(LevelButton("LevelSelectionPanelR", 3).transform.Find("text").gameObject.activeSelf);
        Host.Click("4");
        Assert.Equal("mainmenu", Scene);
        Host.Click("3");
        Assert.Equal("realisticcity", Scene);
        Assert.Equal(3, Pref("levelToLoad"));
        Assert.Equal(0, Pref("helelopreferences"));
    }

    [Fact]
    public void FirstRunUnlocksLevelOneOfTheCartoonAndHelicopterCities()
    {
        PlayerPrefs.SetInt("unlockedLevelNoR", 14);
        PlayerPrefs.SetInt("heloPrefs", 1);
        foreach (var (city, panel, scene) in new[] { ("helicity", "LevelSelectionPanelHeli", "realisticcityheli"), ("oldcity", "LevelSelectionPanelC", "cartooncity") })
        {
            Menu();
            Host.Click("play");
            Host.Click(city);
            // Without any unlock pref for these cities, level 1 is still playable and level 2 is
            // not.
            Assert.False(LevelButton(panel, 2).enabled);
            Host.Click("1");
            Assert.Equal(scene, Scene);
        }
        Assert.Equal(1, Pref("helelopreferences"));
        Assert.Equal(1, Pref("levelToLoad"));
    }

    [Fact]
    public void LinksQuitAndTheBackKey()
    {
        Menu();
        Host.Click("rateus");
        Host.Click("moregames");
        Assert.True(Logged("OpenURL https://play.google.com/store/apps/details?id="));
        Assert.True(Logged("OpenURL https://play.google.com/store/apps/dev?id="));
        Host.Click("feedback");
        var mail = Engine.log.Last(l => l.StartsWith("OpenURL mailto:"));
        Assert.Contains("subject=FEEDBACK%2FSUGGESTION&body=Please%20Enter%20your%20message%20here", mail);
        Assert.Contains("Model%3A%20" + WWW.EscapeURL(SystemInfo.deviceModel).Replace("+", "%20"), mail);
        Assert.DoesNotContain("+", mail);

        // Escape on the main menu logs the ad manager's exit call.
        Engine.PressKey(KeyCode.Escape);
        Host.Wait(Host.Frame);
        Assert.True(Logged("ADManager.getInstance().onExit(com.unity3d.player.UnityPlayer.currentActivity)"));

        Host.Click("quit");
        Engine.log.Clear();
        // The log is cleared so that a second Escape, pressed while the quit panel is open, can be
        // shown to log no exit call.
        Engine.PressKey(KeyCode.Escape);
        Host.Wait(Host.Frame);
        Assert.False(Logged("onExit"));
        Host.Click("quitno");
        Assert.True(Shown("MainMenuPanel") && !Shown("QuitPanel"));
        Host.Click("quit");
        Host.Click("quityes");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void GaragePanelAndBackFromTheGarageReopensTheLevelPanelOnce()
    {
        Menu();
        Host.Click("garage");
        Assert.True(Shown("GaragePanel"));
        Host.Click("garagepanelback");
        Assert.False(Shown("GaragePanel"));
        Host.Click("garage");
        Host.Click("rgarage");
        Assert.Equal("Garage", Scene);
        // The realistic garage stores gaprefs 1 and the cartoon garage 2; back from the garage
        // opens the matching level panel one frame after the menu loads.
        Assert.Equal(1, Pref("gaprefs"));
        Host.Click("back");
        Assert.Equal("mainmenu", Scene);
        Host.Wait(Host.Frame);
        Assert.True(Shown("LevelSelectionPanelR"));
        Assert.False(Shown("MainMenuPanel"));
        // A plain reload afterwards shows the main menu, so the level panel is only reopened once
        // after a garage visit.
        Load("mainmenu");
        Assert.True(Shown("MainMenuPanel"));

        // Waits for the menu's buttons, since garage is only revealed after 0.4 s.
        Host.Wait(1);
        Host.Click("garage");
        Host.Click("cgarage");
        Assert.Equal(2, Pref("gaprefs"));
        Host.Click("back");
        Host.Wait(Host.Frame);
        Assert.True(Shown("LevelSelectionPanelC"));
    }
}

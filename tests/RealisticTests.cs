/*
 * Plays the realistic city mode through the Game test harness. Each test stores PlayerPrefs, loads
 * a scene with City, then drives it with timed waits, clicks, trigger entries and sprays. It then
 * checks visible objects, briefing text, stored prefs, audio and camera parenting. Many waits sit
 * just before and just after a scene threshold, so the assertions pin the exact timing.
 */
using System.Linq;
using com.brirevio.ad;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class RealisticTests : Game
{
    /// <summary>
    /// Levels that must spawn no truck. The loop over levels 1 to 15 expects a truck exactly when
    /// the level is outside this set: level 7 gets one, level 6 does not.
    /// </summary>
    static readonly int[] noTruck = { 6, 9, 10, 12, 15 };

    /// <summary>
    /// Prefs are written before Load so the new scene already sees them. Only a helicopter flag of
    /// 1 picks the helicopter scene; any other value is still stored but loads the truck scene.
    /// </summary>
    static void City(int level, int helicopter = 0)
    {
        PlayerPrefs.SetInt("levelToLoad", level);
        PlayerPrefs.SetInt("helelopreferences", helicopter);
        Load(helicopter == 1 ? "realisticcityheli" : "realisticcity");
    }

    /// <summary>
    /// Each property searches again on every access, so after City it refers to the newly loaded
    /// scene. Holding a result across City calls would keep objects from the old scene.
    /// </summary>
    static LevelR Level => One<LevelR>();
    static RealisticCityMainController Main => One<RealisticCityMainController>();
    static GameObject Player => GameObject.FindWithTag("Player");
    static Transform Camera => Find("Main Camera").transform;

    /// <summary>
    /// The 6 s and 5 s gaps give each button time to appear before it is clicked. MissionFlow shows
    /// the call button is there by 5.1 s after the welcome panel closes.
    /// </summary>
    static void StartMission()
    {
        Host.Wait(6);
        Host.Click("closewc2");
        Host.Wait(5);
        Host.Click("call");
        Host.Wait(5);
        Host.Click("GotIt");
    }

    // Ends the level at once: the last hurdle, then the timer stops and the panel shows 2 s later.
    static void Finish()
    {
        Level.levelCompleteFunc(Level.Hurdles);
        // 2.1 s lands just past the 2 s panel delay rather than exactly on it.
        Host.Wait(2.1f);
    }

    [Fact]
    public void TruckLevelSpawnsTheStoredTruckWithTutorialDayAndBriefing()
    {
        // Both prefs are set before City so the loaded truck scene reads them; the check below
        // expects neither steering wheel nor tilt steering to be on.
        PlayerPrefs.SetInt("rsetuprefs", 1);
        PlayerPrefs.SetInt("vehicleController", 2);
        City(1);
        Assert.True(Shown("Level1(Clone)") && Shown("RealisticTruck1(Clone)"));
        Assert.False(Player.GetComponent<RCCCarControllerV2>().steeringWheelControl || Player.GetComponent<RCCCarControllerV2>().useAccelerometerForSteer);
        Assert.Equal("DaySkybox", RenderSettings.skybox.name);
        Assert.True(Shown("TruckTutorial") && Shown("hose") && Shown("Tilt"));
        Assert.False(Shown("helihose") || Shown("HeliTutorial") || Shown("TrafficManager"));
        Assert.True(Find("Siren").GetComponent<AudioSource>().isPlaying);
        Host.Click("trucktutorialoff");
        Assert.False(Shown("TruckTutorial"));
        Host.Wait(8);
        Assert.Equal("早上好，警官。这是你的第一次值班救援任务，请开车到消防站。", Briefing);
    }

    [Fact]
    public void HelicopterLevelFliesTheHelicopterWithoutATruck()
    {
        City(6);
        Assert.True(Shown("HelicopterModel") && Shown("HeliTutorial") && Shown("helihose"));
        Assert.False(Shown("Tilt") || Shown("hose") || Shown("TouchCanvas") || Shown("FireHose"));
        Assert.False(Find("Siren").GetComponent<AudioSource>().isPlaying);
        Assert.Equal(Find("HeliCameraParent").transform, Camera.parent);
        // Only the height is compared, to three decimal places, since the camera must start at the
        // helicopter camera position.
        Assert.Equal(Find("HeliCameraPosition").transform.position.y, Camera.position.y, 3);
        Host.Click("helitutorialoff");
        Assert.False(Shown("HeliTutorial"));
        Host.Wait(8);
        Assert.StartsWith("早上好，警官。飞行救援部门有任务。", Briefing);
    }

    [Fact]
    public void OnlyTheFiveHelicopterLevelsSpawnNoTruckAndTheRestBriefOrFallBack()
    {
        // Every level from 1 to 15 is loaded in turn. Multiples of 4 get the night skybox, so
        // level 12 is both night and truckless, and level 4 is night with a truck.
        for (int n = 1; n <= 15; n++)
        {
            City(n);
            Assert.Equal(!noTruck.Contains(n), Shown($"RealisticTruck0(Clone)"));
            Assert.Equal(n % 4 == 0 ? "NightSkybox" : "DaySkybox", RenderSettings.skybox.name);
        }
        // After the loop the last level loaded is 15, whose briefing falls back to the praise
        // text. Level 8 then shows the plain station briefing.
        Host.Wait(8);
        Assert.StartsWith("警官你做的很好", Briefing);
        City(8);
        Host.Wait(8);
        Assert.Equal("早上好，警官。请开车到消防站。", Briefing);
    }

    [Fact]
    public void MissionFlowPutsOutTheFirePraisesAndCountsTheParkingPointOnce()
    {
        City(1);
        Host.Wait(6);
        Host.Click("closewc2");
        Host.Wait(5.1f);
        Assert.True(Shown("call"));
        Host.Click("call");
        // Answering the call sets a static flag on the controller class, so it can be checked
        // without a scene lookup.
        Assert.True(RealisticCityMainController.MissionTimerOff);
        Host.Wait(5);
        Assert.True(Shown("Dialogue2"));
        Assert.StartsWith("警官，加油站发生紧急状况", Briefing);
        Host.Click("GotIt");
        Host.Wait(0.5f);
        Assert.True(Shown("fire1"));
        // Half a second after GotIt the countdown reads 239. This matches level 9 failing between
        // 239 s and 240 s after StartMission.
        Assert.Equal("时间: 239", TextOf("Timer"));
        Host.Click("hose");
        Host.Spray(3);
        Host.Wait(10);
        // Putting out the fire after three sprays and 10 s counts as one hurdle and hides fire1.
        Assert.Equal(1, Level.Hurdles);
        Assert.False(Shown("fire1"));
        Assert.StartsWith("做的好，警官。可以关掉你的水枪了。", Briefing);
        Host.Wait(10);
        Host.Click("call");
        Host.Wait(3);
        Host.Click("GotIt");
        // The parking point is entered twice, yet hurdles fall only from 1 to 0. A second count
        // would have left -1.
        Host.Enter("parkingpoint");
        Host.Enter("parkingpoint");
        Assert.Equal(0, Level.Hurdles);
        Host.Wait(2.1f);
        Assert.True(Shown("LevelCompletePanel"));
    }

    [Fact]
    public void PraiseIsPlainPastTheFirstLevelsAndHintsTypeOnce()
    {
        City(3);
        Host.Wait(1.1f);
        // Clearing the briefing first means the text read afterwards can only come from the call
        // that follows.
        One<brefingTextR>().hideChildGameObjects();
        // Level 3 gets the general praise line, while level 1 gets the instruction to turn off the
        // hose.
        Level.levelCompleteFunc(1);
        Host.Wait(2);
        Assert.Equal("做的好，警官。你救了很多人，继续保持！", Briefing);

        City(1);
        Host.Wait(1.1f);
        // Each hint trigger hides itself once entered, so its tip appears a single time; the
        // briefing is cleared before every trigger.
        foreach (var (trigger, tip) in new[] { ("minewarning", "小心别碰到"), ("conehit", "碰到路上的"), ("firetutorial", "按洒水按钮") })
        {
            One<brefingTextR>().hideChildGameObjects();
            Host.Enter(trigger);
            Host.Wait(3);
            Assert.False(Shown(trigger));
            Assert.StartsWith(tip, Briefing);
        }
    }

    [Fact]
    public void TruckModeWinSavesStarsCoinsUnlockAndRequestsAnAd()
    {
        // With displayStatus at 1, finishing is expected to log one interstitial ad request.
        AdManager.displayStatus = 1;
        PlayerPrefs.SetInt("unlockedLevelNoR", 2);
        PlayerPrefs.SetInt("COINPREFS", 10);
        City(2);
        StartMission();
        Host.Wait(1);
        Finish();
        Assert.True(Shown("LevelCompletePanel"));
        Assert.True(Logged("instl(com.unity3d.player.UnityPlayer.currentActivity, MainController)"));
        // Winning level 2 stores 3 stars under key suffix 1, one below the level number. It raises
        // coins from 10 to 210 and unlocks level 3.
        Assert.Equal(3, Pref("RealisticCITYSTARSPREFS1"));
        Assert.Equal(210, Pref("COINPREFS"));
        Assert.Equal(3, Pref("unlockedLevelNoR"));
        Assert.Equal(0, Player.GetComponent<RCCCarControllerV2>().maxEngineSoundVolume);
    }

    [Fact]
    public void UnlockOnlyFromTheHighestLevelCappedAtFifteenAndNeverInHelicopterMode()
    {
        // Unlocking moves only from the highest unlocked level and never past 15, so neither level
        // 15 nor level 14 changes the stored 15.
        PlayerPrefs.SetInt("unlockedLevelNoR", 15);
        City(15);
        Main.showlevelCompleteDialogue();
        Assert.Equal(15, Pref("unlockedLevelNoR"));
        City(14);
        Main.showlevelCompleteDialogue();
        Assert.Equal(15, Pref("unlockedLevelNoR"));

        PlayerPrefs.SetInt("unlockedLevelNoR", 4);
        PlayerPrefs.SetInt("TIMECALCULATING", 40);
        // In helicopter mode, level 4 with TIMECALCULATING at 40 stores 2 stars under the
        // helicopter key with suffix 3. It leaves the truck stars and the unlock at 4 alone.
        City(4, 1);
        Main.showlevelCompleteDialogue();
        Assert.Equal(4, Pref("unlockedLevelNoR"));
        Assert.Equal(2, Pref("HelicopterCITYSTARSPREFS3"));
        Assert.Equal(0, Pref("RealisticCITYSTARSPREFS3"));
    }

    [Fact]
    public void FailureByTimeOrAnUnansweredCall()
    {
        AdManager.displayStatus = 1;
        City(9);
        StartMission();
        // Level 9 has not failed at 239 s but has by 240 s.
        Host.Wait(239);
        Assert.False(Shown("LevelFailedPanel"));
        Host.Wait(1);
        Assert.True(Shown("LevelFailedPanel"));
        Assert.True(Find("GameLoseSound").GetComponent<AudioSource>().isPlaying);
        Assert.False(Find("FireExtinguishedSound").GetComponent<AudioSource>().isPlaying);
        // Finishing after a failure must not complete the level. The single ad log entry is the
        // one made on failure, and no coins are added.
        Finish();
        Assert.Single(Engine.log, l => l.Contains("instl("));
        Assert.False(Shown("LevelCompletePanel"));
        Assert.Equal(0, Pref("COINPREFS"));

        City(2);
        Host.Wait(6);
        Host.Click("closewc2");
        // If the call is never answered, failure comes between 64.9 s and 65.1 s after the welcome
        // panel closes.
        Host.Wait(5 + 59.9f);
        Assert.False(Shown("LevelFailedPanel"));
        Host.Wait(0.2f);
        Assert.True(Shown("LevelFailedPanel"));
        Assert.Equal(0, Player.GetComponent<RCCCarControllerV2>().maxEngineSoundVolume);
    }

    [Fact]
    public void HurdleTriggersTakeMoreHealthThanCollisions()
    {
        City(2);
        StartMission();
        // Four cone triggers leave the health bar at 0.2, so each costs 0.2 and the fifth empties
        // it.
        for (int i = 0; i < 4; i++) Host.Enter("cone");
        Assert.Equal(0.2f, GameObject.FindWithTag("HealthBar").GetComponent<UnityEngine.UI.Image>().fillAmount, 4);
        Assert.False(Shown("LevelFailedPanel"));
        for (int i = 0; i < 2; i++) Host.Enter("cone");
        Assert.True(Shown("LevelFailedPanel"));
        // The failure stops the countdown.
        Host.Wait(Host.Frame);
        Assert.False(Shown("Timer"));

        City(2);
        Host.Wait(0.1f);
        // Nineteen collisions do not fail the level but twenty-one do, so each collision costs
        // much less than a trigger.
        for (int i = 0; i < 19; i++) Player.SendMessage("OnCollisionEnter", new Collision(Find("cone")));
        Assert.False(Shown("LevelFailedPanel"));
        for (int i = 0; i < 2; i++) Player.SendMessage("OnCollisionEnter", new Collision(Find("cone")));
        Assert.True(Shown("LevelFailedPanel"));
    }

    [Fact]
    public void NextGoesOnInTruckModeAndReplaysInHelicopterMode()
    {
        City(15);
        Host.Click("pause");
        Assert.Equal(0, Time.timeScale);
        Host.Click("resume");
        Assert.Equal(1, Time.timeScale);
        Finish();
        // Next after level 15 wraps to level 1 in truck mode. One frame passes before the new
        // level object is checked.
        Host.Click("next");
        Assert.Equal(1, Pref("levelToLoad"));
        Host.Wait(Host.Frame);
        Assert.True(Shown("Level1(Clone)"));
        City(7, 1);
        Finish();
        // In helicopter mode, next keeps levelToLoad at 7 and stays in the helicopter scene, so
        // the same level replays.
        Host.Click("next");
        Assert.Equal(7, Pref("levelToLoad"));
        Assert.Equal("realisticcityheli", SceneManager.GetActiveScene().name);
        Host.Click("pause");
        // Restart is clicked while paused, and time scale must come back to 1.
        Host.Click("restart");
        Assert.Equal(1, Time.timeScale);
        Host.Wait(Host.Frame);
        Host.Click("pause");
        Host.Click("mainmenu");
        Assert.Equal("mainmenu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void TheHoseMovesTheCameraOntoTheTruckAndBack()
    {
        City(2);
        Host.Wait(1);
        Host.Click("hose");
        Assert.Equal(GameObject.FindWithTag("WHB").transform, Camera.parent);
        // With the hose on, the camera is parented at the hose point with zero offset, and the
        // follow script is off until the hose is toggled back.
        Assert.Equal(0, Vector3.Distance(GameObject.FindWithTag("WHB").transform.position, Camera.position), 3);
        Assert.False(Camera.GetComponent<RCCCarCamera>().enabled);
        Assert.True(Shown("FireHose") && Shown("TouchCanvas"));
        Host.Click("hose");
        Assert.True(Camera.GetComponent<RCCCarCamera>().enabled);
        Assert.Null(Camera.parent);
        Assert.False(Shown("FireHose") || Shown("TouchCanvas"));
    }

    [Fact]
    public void TheHelicopterHoseHoldsTheHelicopterStill()
    {
        City(10);
        Host.Click("helihose");
        // The helicopter body turns kinematic while the hose is used, then turns dynamic again
        // with the camera back on its parent.
        Assert.True(Find("HelicopterModel").GetComponent<Rigidbody>().isKinematic);
        Assert.Equal(Find("HeliHose").transform, Camera.parent);
        Assert.True(Shown("FireHose"));
        Host.Click("helihose");
        Assert.False(Find("HelicopterModel").GetComponent<Rigidbody>().isKinematic);
        Assert.Equal(Find("HeliCameraParent").transform, Camera.parent);
    }

    [Fact]
    public void RouterLightsBlinkAfterTenSecondsAndTrafficFollowsTheTruck()
    {
        City(3);
        Assert.True(One<TSTrafficSpawner>().trafficStarted);
        var lights = Player.GetComponent<MainTruckControllerR>().lightGameObjectsToBlink;
        // The lights must still be off at 9.9 s and all blinking by 10.1 s.
        Host.Wait(9.9f);
        Assert.False(lights[0].GetComponent<Animator>().enabled);
        Host.Wait(0.2f);
        Assert.True(lights.All(l => l.GetComponent<Animator>().enabled));
        Assert.Equal(Player.transform, Find("ITSManager").transform.parent);
        // ITSManager is parented to the player, so moving the player to x 300 carries
        // TrafficManager to x 300 with no wait.
        Player.transform.position = new Vector3(300, 0, -20);
        Assert.Equal(300, Find("TrafficManager").transform.position.x, 3);
    }
}

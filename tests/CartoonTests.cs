/*
 * Drives the cartoon-city scene through the test host: each test stores a level number, loads the
 * scene, then clicks, waits, sprays or enters triggers on a simulated clock and checks what is
 * shown, the typed briefing and the stored prefs. StartMission and PutOut are the shared steps
 * that open the first mission and clear a fire. Level and Truck look up the live LevelC and the
 * Player-tagged truck each time they are read, so they still work after a reload. Timings are
 * asserted just before and just after each expected moment, so every check pins a window a
 * fraction of a second wide.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class CartoonTests : Game
{
    /// <summary>
    /// The level is read from the levelToLoad pref when the scene loads, so it must be stored
    /// before Load.
    /// </summary>
    static void City(int level)
    {
        PlayerPrefs.SetInt("levelToLoad", level);
        Load("cartooncity");
    }

    static LevelC Level => One<LevelC>();
    static RCCCarControllerV2 Truck => GameObject.FindWithTag("Player").GetComponent<RCCCarControllerV2>();

    // Closes the opening briefing, answers the call and starts the first mission.
    static void StartMission()
    {
        // The call button appears 5 s after closewc2, and GotIt only works once the call's
        // briefing is up, so these waits keep the clicks in that order.
        Host.Wait(6);
        Host.Click("closewc2");
        Host.Wait(5);
        Host.Click("call");
        Host.Wait(4);
        Host.Click("GotIt");
    }

    // Puts out the current fire; it reports 5 s after it is out.
    static void PutOut()
    {
        // Three seconds of spray is enough: the fire's health bar reaches zero after 2.5 s in the
        // shrink test below.
        Host.Spray(3);
        Host.Wait(5);
    }

    [Fact]
    public void LevelAndTruckSpawnAndTheOpeningBriefingIsTyped()
    {
        // The stored cartoon-truck choice 2 is what makes CartoonTruck2 spawn.
        PlayerPrefs.SetInt("csetuprefs", 2);
        City(1);
        Assert.True(Shown("Level1(Clone)") && Shown("CartoonTruck2(Clone)"));
        Assert.Equal("Mission 1", TextOf("Mission"));
        // Level 1 starts with no briefing text and no traffic managers; level 5 below starts
        // traffic at once.
        Assert.False(Shown("BriefingText") || Shown("TrafficManager") || Shown("ITSManager"));
        Host.Wait(5.1f);
        Assert.True(Shown("Dialogue1"));
        // The briefing is typed out over time, so after 5.1 s only its first characters are there
        // and one second later the whole line is.
        Assert.Equal("早安", Briefing);
        Host.Wait(1);
        Assert.Equal("早安官员，驾驶车辆到消防局", Briefing);
    }

    [Fact]
    public void OtherLevelsHaveTheirOwnBriefingAndTraffic()
    {
        City(5);
        Assert.True(One<TSTrafficSpawner>().trafficStarted);
        Host.Wait(8);
        // Level 5 has its own briefing, while level 3 shows the same one as level 1.
        Assert.StartsWith("中午之后的好人", Briefing);
        City(3);
        Host.Wait(8);
        Assert.Equal("早安官员，驾驶车辆到消防局", Briefing);
    }

    [Fact]
    public void TheCallShowsTheMissionAndGotItStartsTimerAndFire()
    {
        City(1);
        Host.Wait(6);
        Host.Click("closewc2");
        Assert.False(Shown("Dialogue1") || Shown("BriefingText"));
        // The call must appear between 4.9 and 5.1 s after the briefing is closed.
        Host.Wait(4.9f);
        Assert.False(Shown("call"));
        Host.Wait(0.2f);
        Assert.True(Shown("call"));
        Assert.False(Shown("CallHint"));
        // The hint under the call button only appears once the call has gone unanswered for 3 s.
        Host.Wait(3);
        Assert.True(Shown("CallHint"));
        Host.Click("call");
        Assert.False(Shown("call") || Shown("CallHint"));
        Assert.True(Shown("Dialogue2") && MainController.MissionTimerOff);
        Host.Wait(3);
        Assert.Equal("官员，在开普路主要公路附近发生紧急情况，尽快到达那里", Briefing);
        Host.Click("GotIt");
        Host.Wait(0.5f);
        Assert.True(Shown("fire1"));
        // Half a second after GotIt the timer already reads 179, and the failure test below fails
        // the level between 179.5 and 180.5 s after GotIt, which brackets a 180-second limit.
        Assert.Equal("Time: 179", TextOf("Timer"));
        Host.Wait(60);
        Assert.False(Shown("LevelFailedPanel"));
    }

    [Fact]
    public void AnUnansweredCallFailsTheLevelAfterSixtySeconds()
    {
        City(1);
        Host.Wait(6);
        Host.Click("closewc2");
        // 5 s until the call appears plus 59.9 s unanswered: the level has not failed yet, and it
        // has failed 0.2 s later.
        Host.Wait(5 + 59.9f);
        Assert.False(Shown("LevelFailedPanel"));
        Host.Wait(0.2f);
        Assert.True(Shown("LevelFailedPanel"));
    }

    [Fact]
    public void FiresShrinkUnderWaterReportOnceAndTheParkingPointCountsOnce()
    {
        City(1);
        StartMission();
        var fire = Find("fire1").GetComponent<Fire>();
        var size = Find("FireParticles").GetComponent<ParticleSystem>();
        Host.Spray(0.5f);
        // How much the fire shrank in the first half-second of spray; the next half-second must
        // shrink it by more, so the shrinking speeds up.
        float first = 3 - size.startSize;
        Host.Spray(0.5f);
        Assert.True(3 - size.startSize - first > first);
        // The health bar's fill is the particle start size divided by 3, matched to four decimals.
        Assert.Equal(size.startSize / 3, GameObject.FindWithTag("FHB").GetComponent<Image>().fillAmount, 4);
        Host.Spray(1.5f);
        Assert.Equal(0, GameObject.FindWithTag("FHB").GetComponent<Image>().fillAmount);
        // Spraying ended 2.5 s in; the hurdle count drops from 2 to 1 between 4.85 and 5.15 s
        // after the fire is out, though the fire object is still shown.
        Host.Wait(4.85f);
        Assert.Equal(2, Level.Hurdles);
        Host.Wait(0.3f);
        Assert.Equal(1, Level.Hurdles);
        Assert.True(Shown("fire1"));
        Host.Wait(5);
        Assert.False(Shown("fire1"));
        // The fire is gone 5 s later, but the count stays at 1, so a fire is only reported once.
        Assert.Equal(1, Level.Hurdles);
        Assert.Equal("做得好的官员，改变相机模式。你已经拯救了许多生命，保持良好的工作", Briefing);

        Host.Click("closewc2");
        // The second call appears 10 s after this briefing is closed, not 5 s as for the first.
        Host.Wait(9.5f);
        Assert.False(Shown("call"));
        Host.Wait(0.5f);
        Assert.True(Shown("call"));
        Host.Click("call");
        Host.Wait(2);
        Assert.Equal("返回消防站寻求更多帮助。", Briefing);
        Host.Click("GotIt");
        Host.Enter("parkingpoint");
        Assert.Equal(Color.green, Find("ParkingSprite").GetComponent<SpriteRenderer>().color);
        // Entering the parking point a second time takes the count from 1 to 0, not below, so the
        // point is only counted once.
        Host.Enter("parkingpoint");
        Assert.Equal(0, Level.Hurdles);
    }

    [Fact]
    public void TheLastHurdleEndsTheLevelWithStarsCoinsAndUnlock()
    {
        PlayerPrefs.SetInt("COINPREFS", 50);
        City(2);
        StartMission();
        // GotIt to the parking point is 10 s, and 1.4 s more pass before the time is read: 180 -
        // 11.4 = 168.6 s left, 93.7 % of 180, inside the 93 to 95 range checked below.
        Host.Wait(10);
        Host.Enter("parkingpoint");
        Host.Wait(0.9f);
        Assert.Equal("完成了好的工作人员任务", Briefing);
        Assert.True(Shown("Timer"));
        Host.Wait(0.5f);
        Assert.InRange(Pref("TIMECALCULATING"), 93, 95);
        // After the time share is stored the timer is hidden, and the complete panel appears
        // within a further 0.6 s.
        Assert.False(Shown("Timer") || Shown("LevelCompletePanel"));
        Host.Wait(0.6f);
        Assert.True(Shown("LevelCompletePanel"));
        // The stars key is indexed by level minus one, so level 2 stores under
        // CARTOONCITYSTARSPREFS1; 94 % of time left gives 3 stars.
        Assert.Equal(3, Pref("CARTOONCITYSTARSPREFS1"));
        // Finishing this level raises the coins from 50 to 250 and the shown count with it.
        Assert.Equal(250, Pref("COINPREFS"));
        Assert.Equal("250", TextOf("Coins"));
        Assert.Equal(0, Truck.maxEngineSoundVolume);
        Assert.Equal(1, Pref("somuexprefs"));
    }

    [Theory]
    [InlineData(50, 3)]
    [InlineData(30, 2)]
    [InlineData(29, 1)]
    public void StarsFollowTheShareOfTimeLeft(int percent, int stars)
    {
        // The dialogue is called directly, so the stars come only from the stored share: at least
        // 50 gives 3, 30 gives 2 and 29 gives 1; level 4 stores under CARTOONCITYSTARSPREFS3.
        City(4);
        PlayerPrefs.SetInt("TIMECALCULATING", percent);
        One<MainController>().showlevelCompleteDialogue();
        Assert.Equal(stars, Pref("CARTOONCITYSTARSPREFS3"));
    }

    [Fact]
    public void OnlyTheHighestUnlockedLevelUnlocksTheNext()
    {
        PlayerPrefs.SetInt("unlockedLevelNo", 3);
        City(2);
        // Level 2 is below the highest unlocked level 3, so finishing it leaves the count at 3.
        One<MainController>().showlevelCompleteDialogue();
        Assert.Equal(3, Pref("unlockedLevelNo"));
        City(3);
        One<MainController>().showlevelCompleteDialogue();
        // Finishing level 3 twice raises the count to 4 only once; finishing level 15 with 15
        // unlocked leaves 15.
        One<MainController>().showlevelCompleteDialogue();
        Assert.Equal(4, Pref("unlockedLevelNo"));
        PlayerPrefs.SetInt("unlockedLevelNo", 15);
        City(15);
        One<MainController>().showlevelCompleteDialogue();
        Assert.Equal(15, Pref("unlockedLevelNo"));
    }

    [Fact]
    public void TheLevelFailsWhenTimeRunsOut()
    {
        City(1);
        StartMission();
        // 179.5 s after GotIt the level has not failed; 1 s later it has, with the lose sound
        // playing and the engine sound muted.
        Host.Wait(179.5f);
        Assert.False(Shown("LevelFailedPanel"));
        Host.Wait(1);
        Assert.True(Shown("LevelFailedPanel"));
        Assert.True(Find("GameLoseSound").GetComponent<AudioSource>().isPlaying);
        Assert.False(Find("FireExtinguishedSound").GetComponent<AudioSource>().isPlaying);
        Assert.Equal(0, Truck.maxEngineSoundVolume);
        // A hurdle cleared after the failure wins nothing.
        Level.levelCompleteFunc(Level.Hurdles);
        Host.Wait(2.1f);
        Assert.False(Shown("LevelCompletePanel"));
        Assert.Equal(0, Pref("COINPREFS"));
    }

    [Fact]
    public void HurdleHitsDrainHealthSavedEveryThreeSecondsAndFailAtEmpty()
    {
        City(1);
        Host.Wait(1);
        // Each cone entry counts as one hit; the health pref is still 0 right after the hits and
        // only reads 15 after the next 3-second save.
        for (int i = 0; i < 3; i++) Host.Enter("cone");
        Assert.Equal(0, Pref("REMAININGHEALTH"));
        Host.Wait(3);
        Assert.Equal(15, Pref("REMAININGHEALTH"));
        // A cone collision is sent before the trigger hits; after it, 15 more hits do not fail the
        // level and the one after that does.
        GameObject.FindWithTag("Player").SendMessage("OnCollisionEnter", new Collision(Find("cone")));
        for (int i = 0; i < 15; i++) Host.Enter("cone");
        Assert.False(Shown("LevelFailedPanel"));
        Host.Enter("cone");
        Assert.True(Shown("LevelFailedPanel"));
        Assert.Equal(0, Truck.maxEngineSoundVolume);
    }

    [Fact]
    public void PauseResumeNextRestartAndMenu()
    {
        City(15);
        Host.Click("pause");
        Assert.True(Shown("PausePanel"));
        // Pausing stops both game time and all audio, and resume restores both to 1.
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(0, AudioListener.volume);
        Host.Click("resume");
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(1, AudioListener.volume);
        Host.Click("pause");
        Host.Click("restart");
        Host.Wait(Host.Frame);
        Assert.True(Shown("Level15(Clone)"));
        Assert.Equal(1, Time.timeScale);
        One<MainController>().levelCompletePanel.SetActive(true);
        Host.Click("next");
        Host.Wait(Host.Frame);
        // Next on level 15 goes back to level 1, and next on level 1 stores level 2.
        Assert.True(Shown("Level1(Clone)"));
        One<MainController>().levelCompletePanel.SetActive(true);
        Host.Click("next");
        Assert.Equal(2, Pref("levelToLoad"));
        Host.Click("messageoff");
        Host.Wait(1);
        Assert.Equal("Time: 178", TextOf("Timer"));
        Host.Click("pause");
        Host.Click("mainmenu");
        Assert.Equal("mainmenu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void HintTriggersTypeTheirTipOnce()
    {
        City(1);
        Host.Wait(1.1f);
        foreach (var (trigger, tip) in new[] { ("minewarning", "总是避开"), ("conehit", "击中锥体"), ("smess", "优秀的工作人员"), ("changecamera", "按相机按钮") })
        {
            // Hiding the dialogue first means the Dialogue1 check below only passes if this
            // trigger showed it again.
            One<brefingText>().hideChildGameObjects();
            Host.Enter(trigger);
            Host.Wait(0.3f);
            Assert.True(Shown("Dialogue1"));
            // Only the first four characters are compared because the tip is still being typed 0.3
            // s after the trigger; the trigger object itself is gone afterwards, so it fires once.
            Assert.StartsWith(tip.Substring(0, 4), Briefing);
            Assert.False(Shown(trigger));
        }
    }

    [Fact]
    public void TheCameraButtonGlidesToTheCameraPointAndBack()
    {
        City(1);
        Host.Wait(1.1f);
        var camera = Find("Main Camera");
        Host.Click("camera");
        // While the camera glides it is parented to the truck with the follow camera off, and it
        // ends within 0.1 of the CP-tagged point after 3 s.
        Assert.False(camera.GetComponent<RCCCarCamera>().enabled);
        Assert.Equal(GameObject.FindWithTag("Player").transform, camera.transform.parent);
        Host.Wait(3);
        Assert.True(Vector3.Distance(camera.transform.position, GameObject.FindWithTag("CP").transform.position) < 0.1f);
        Host.Click("camera");
        Assert.True(camera.GetComponent<RCCCarCamera>().enabled);
    }

    [Fact]
    public void TheInGameControlCycleStoresAndAppliesTheScheme()
    {
        PlayerPrefs.SetInt("vehicleController", 1);
        City(1);
        // Scheme 1 is tilt steering; the Tilt, handle and move buttons cycle to 0 (steering
        // wheel), 2 (neither) and back to 1, storing each scheme as they go.
        Assert.True(Truck.useAccelerometerForSteer);
        Host.Click("Tilt");
        Assert.Equal(0, Pref("vehicleController"));
        Assert.True(Truck.steeringWheelControl && !Truck.useAccelerometerForSteer);
        Host.Click("handle");
        Assert.Equal(2, Pref("vehicleController"));
        Assert.False(Truck.steeringWheelControl || Truck.useAccelerometerForSteer);
        Host.Click("move");
        Assert.Equal(1, Pref("vehicleController"));
        Assert.True(Truck.useAccelerometerForSteer && Shown("Tilt"));
    }
}

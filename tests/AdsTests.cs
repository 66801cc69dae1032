using System.Linq;
using com.brirevio.ad;
using UnityEngine;
using Xunit;

public class AdsTests : Game
{
    /// <summary>
    /// The Java bridge names each returned object after the call that made it, so the plugin
    /// instance logs as ADManager.getInstance() and the activity as UnityPlayer.currentActivity.
    /// </summary>
    const string Plugin = "android: com.brirevio.ad.ADManager.getInstance().";
    const string Activity = "com.unity3d.player.UnityPlayer.currentActivity";

    static int MenuAds() => Engine.log.Count(l => l == Plugin + $"instl({Activity}, MainSceneAds)");

    [Theory]
    [InlineData(1)]
    [InlineData(2)]
    public void MainSceneAdsEverySecondMenuLoad(int status)
    {
        AdManager.displayStatus = status;
        Load("mainmenu");
        Assert.Equal(0, MenuAds());
        Load("mainmenu");
        Assert.Equal(1, MenuAds());
        Load("mainmenu");
        Assert.Equal(1, MenuAds());
    }

    [Fact]
    public void MainSceneAdsOnEveryReturnForStatusThree()
    {
        AdManager.displayStatus = 3;
        Menu();
        Assert.Equal(0, MenuAds());
        Host.Click("settings");
        Host.Click("settingsback");
        Assert.Equal(1, MenuAds());
        Load("mainmenu");
        Assert.Equal(2, MenuAds());
    }

    [Fact]
    public void SuperSdkReachesThePluginWithItsGates()
    {
        var sdk = SuperSDK.getInstance();
        sdk.initAd("Menu");
        sdk.exit();
        sdk.banner("Menu");
        sdk.instl("Menu");
        sdk.video("Menu");
        // At the starting status only init, exit and banner reach the plugin; instl and video are
        // held back.
        Assert.Equal(new[] { $"init({Activity}, Menu)", $"onExit({Activity})", $"banner({Activity}, Menu)" },
            Engine.log.Where(l => l.StartsWith(Plugin)).Select(l => l.Substring(Plugin.Length)));

        AdManager.displayStatus = 1;
        Engine.log.Clear();
        sdk.instl("Menu");
        sdk.video("Menu");
        // Status 1 lets the interstitial through but not the video, which needs status 2.
        Assert.Equal(new[] { $"instl({Activity}, Menu)" }, Engine.log.Where(l => l.StartsWith(Plugin)).Select(l => l.Substring(Plugin.Length)));
        AdManager.displayStatus = 2;
        sdk.video("Menu");
        Assert.True(Logged(Plugin + $"video({Activity}, Menu)"));

        Engine.platform = RuntimePlatform.WindowsEditor;
        Engine.log.Clear();
        // Off Android, no call logs anything.
        foreach (var call in new System.Action[] { () => sdk.initAd("Menu"), sdk.exit, () => sdk.banner("Menu"), () => sdk.instl("Menu"), () => sdk.video("Menu") }) call();
        Assert.Empty(Engine.log);
    }

    [Fact]
    public void LevelPanelsRequestAnAdEveryThirdOpeningAtStatusTwoAndEverySecondAtThree()
    {
        foreach (var (status, every) in new[] { (2, 3), (3, 2) })
        {
            AdManager.displayStatus = status;
            // Reset so that each status counts panel openings from zero.
            AdManager.selcetLevelCount = 0;
            Menu();
            Engine.log.Clear();
            Host.Click("play");
            for (int i = 1; i <= every; i++)
            {
                Assert.False(Logged(".instl("));
                Host.Click("newcity");
                Host.Click("levelselectionpanelrback");
            }
            Assert.True(Logged("ADManager.getInstance().instl(com.unity3d.player.UnityPlayer.currentActivity, MainMenuController)"));
        }
    }
}

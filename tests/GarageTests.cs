/*
 * Opens the garage from the main menu with a set number of coins and checks browsing, buying,
 * selecting and rewarded ads. Trucks are paged with left and right, wrapping at both ends. A
 * locked truck shows its lock and price, and the first select on it buys it if the coins cover the
 * price; a select on an owned truck stores it and goes back to the menu. AdManager.displayStatus
 * decides whether the reward button and the garage ad appear, and the ad result comes back as a
 * JSON message to the GarageController object.
 */
using com.brirevio.ad;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class GarageTests : Game
{
    // Enters the garage from the menu's garage panel: rgarage for realistic trucks, cgarage for cartoon.
    static void Garage(string entry, int coins = 0)
    {
        PlayerPrefs.SetInt("COINPREFS", coins);
        Menu();
        Host.Click("garage");
        Host.Click(entry);
        // The garage is a separate scene, so one frame is needed before its objects can be found.
        Host.Wait(Host.Frame);
    }

    [Fact]
    public void BrowsingWrapsAtBothEndsAndShowsLockAndPrice()
    {
        Garage("rgarage");
        Assert.True(Shown("RealisticTruck0") && Shown("RealisticTruckProperties0"));
        Assert.False(Shown("Lock") || Shown("Price"));
        Host.Click("right");
        Assert.True(Shown("RealisticTruck1") && !Shown("RealisticTruck0"));
        Assert.True(Shown("Lock"));
        Assert.Equal("价格3000", TextOf("Price"));
        // There are three realistic trucks: two more steps to the right wrap from truck 1 back to
        // truck 0, and left from truck 0 goes to truck 2.
        Host.Click("right");
        Host.Click("right");
        Assert.True(Shown("RealisticTruck0"));
        Assert.False(Shown("Lock"));
        Host.Click("left");
        Assert.True(Shown("RealisticTruck2") && Shown("RealisticTruckProperties2") && !Shown("RealisticTruckProperties0"));
        Assert.Equal("价格 6000", TextOf("Price"));
    }

    [Fact]
    public void TheCameraOrbitsTheOrigin()
    {
        Garage("cgarage");
        Assert.True(Shown("CartoonTruck0"));
        var camera = Find("Main Camera").transform;
        var start = camera.position;
        Host.Wait(4.5f);
        // The distance from the origin is unchanged to three decimals, so the camera moves on a
        // circle about it; after 4.5 s its yaw is near 90°.
        Assert.Equal(start.magnitude, camera.position.magnitude, 3);
        Assert.InRange(camera.eulerAngles.y, 89f, 92f);
    }

    [Fact]
    public void BuyingWithEnoughCoinsThenSelectingStoresTheTruck()
    {
        Garage("rgarage", 3000);
        Host.Click("right");
        // The first select on a locked truck buys it: exactly 3000 coins pay for truck 1 and leave
        // 0.
        Host.Click("select");
        Assert.Equal(0, Pref("COINPREFS"));
        Assert.Equal(1, Pref("retuunprefs1"));
        Assert.Equal("购买成功", TextOf("Info"));
        Assert.False(Shown("Lock"));
        Assert.Equal("0", TextOf("Coins"));
        Host.Wait(2);
        // The purchase message is hidden again within 2 s.
        Assert.False(Shown("Info"));
        // A second select on the now owned truck stores its index and returns to the menu.
        Host.Click("select");
        Assert.Equal(1, Pref("rsetuprefs"));
        Assert.Equal("mainmenu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void CartoonTrucksWrapLeftAndAreBoughtAndSelectedUnderTheirOwnKeys()
    {
        Garage("cgarage", 2500);
        Host.Click("left");
        Assert.True(Shown("CartoonTruck2") && Shown("CartoonTruckProperties2") && !Shown("CartoonTruck0"));
        Assert.Equal("价格 4000", TextOf("Price"));
        // Two steps left from truck 0 reach truck 1, which costs 2000: 2500 coins leave 500.
        Host.Click("left");
        Host.Click("select");
        Assert.Equal(500, Pref("COINPREFS"));
        Assert.Equal(1, Pref("catuunprefs1"));
        Assert.False(Shown("Lock"));
        Host.Click("select");
        Assert.Equal(1, Pref("csetuprefs"));
        Assert.Equal("mainmenu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void NotEnoughCoinsBuysNothingAndBackStoresNothing()
    {
        // One coin short of that 2000 price: nothing is bought and nothing is spent.
        Garage("cgarage", 1999);
        Host.Click("right");
        Host.Click("select");
        Assert.Equal("金币不足", TextOf("Info"));
        Assert.Equal(1999, Pref("COINPREFS"));
        Assert.Equal(0, Pref("catuunprefs1"));
        // Leaving with back does not store the truck on show as the selected one.
        Host.Click("back");
        Assert.Equal("mainmenu", SceneManager.GetActiveScene().name);
        Assert.Equal(0, Pref("csetuprefs"));
    }

    [Fact]
    public void RewardAdAddsFiveHundredCoinsOrShowsFailure()
    {
        AdManager.displayStatus = 2;
        Garage("rgarage", 100);
        // With status 2 the garage asks for its ad on load, and the reward button asks again with
        // GarageController as the callback object.
        Assert.True(Logged("instl(com.unity3d.player.UnityPlayer.currentActivity, GarageAds)"));
        Host.Click("reward");
        Assert.True(Shown("RewardWaiting"));
        Assert.True(Logged("instl(com.unity3d.player.UnityPlayer.currentActivity, GarageController)"));
        Host.Wait(1);
        Assert.False(Shown("RewardWaiting"));

        // The ad plugin answers through the callback object's name.
        GameObject.Find("GarageController").SendMessage("FzInertADResult", "{\"result\":true}");
        // A true result adds 500 coins to the 100 and updates the shown count; a false result
        // shows the failure banner and adds nothing; each banner hides within 1 s.
        Assert.Equal(600, Pref("COINPREFS"));
        Assert.Equal("600", TextOf("Coins"));
        Assert.True(Shown("RewardSuccess"));
        Host.Wait(1);
        Assert.False(Shown("RewardSuccess"));
        GameObject.Find("GarageController").SendMessage("FzInertADResult", "{\"result\":false}");
        Assert.True(Shown("RewardFailed"));
        Assert.Equal(600, Pref("COINPREFS"));
        Host.Wait(1);
        Assert.False(Shown("RewardFailed"));
    }

    [Theory]
    [InlineData(0, false)]
    [InlineData(1, false)]
    [InlineData(3, true)]
    public void TheRewardButtonAndTheGarageAdComeWithRewardAds(int status, bool ads)
    {
        // Statuses 0 and 1 show neither the reward button nor the garage ad; status 3 shows both,
        // and status 2 above does too.
        AdManager.displayStatus = status;
        Garage("rgarage");
        Assert.Equal(ads, Shown("reward"));
        Assert.Equal(ads, Logged("GarageAds)"));
    }
}

using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MenuTests : Game
{
    [Fact]
    public void J1_SplashLoadsTheMenuAfterOneSecond()
    {
        Engine.LoadScene("splash");
        Host.Wait(0.9f);
        Assert.Equal("splash", SceneManager.GetActiveScene().name);
        Host.Wait(0.2f);
        Assert.Equal("mainmenu", SceneManager.GetActiveScene().name);
    }
}

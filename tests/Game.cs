using System.Linq;
using com.brirevio.ad;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from a fresh engine with the host's scene builders, as the game starts.
public abstract class Game : System.IDisposable
{
    protected Game()
    {
        Engine.Reset();
        Host.Register();
        AdManager.displayStatus = AdManager.loadMainCount = AdManager.selcetLevelCount = 0;
        AdManager.isReturn = false;
        MainController.MissionTimerOff = RealisticCityMainController.MissionTimerOff = false;
    }

    // A script's exception is only logged by the loop; any one fails the test.
    public void Dispose() => Assert.DoesNotContain(Engine.log, l => l.StartsWith("Exception"));

    protected static void Load(string scene)
    {
        Engine.LoadScene(scene);
        Host.Wait(Host.Frame);
    }

    // The main menu once its buttons have all appeared.
    protected static void Menu()
    {
        Load("mainmenu");
        Host.Wait(1);
    }

    protected static GameObject Find(string name) => Host.Active().FirstOrDefault(g => g.name == name);
    protected static bool Shown(string name) => Find(name) != null;
    protected static string TextOf(string name) => Find(name).GetComponent<Text>().text;
    protected static string Briefing => TextOf("BriefingText");
    protected static T One<T>() where T : Component => Host.Active().Select(g => g.GetComponent<T>()).First(c => c != null);
    protected static int Pref(string key) => PlayerPrefs.GetInt(key);
    protected static bool Logged(string part) => Engine.log.Any(l => l.Contains(part));
}

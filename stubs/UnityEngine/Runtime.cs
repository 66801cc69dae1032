// Stand-in for the Unity engine's runtime services (Time, PlayerPrefs, Debug, Application,
// SystemInfo, Screen, Input, WWW, the Android Java bridge, AudioListener, RenderSettings, Physics,
// AsyncOperation, SceneManager): only what the game's scripts use.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;

namespace UnityEngine
{
    public enum RuntimePlatform { WindowsEditor, Android }
    public enum KeyCode { None, Escape }
    public enum TouchPhase { Began, Moved, Stationary, Ended }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float timeScale { get; set; } = 1;
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Kept in memory only, so values vanish with the process; Unity saves them to device
        /// storage.
        /// </summary>
        internal static readonly Dictionary<string, int> values = new Dictionary<string, int>();
        public static int GetInt(string key) => values.TryGetValue(key, out var v) ? v : 0;
        public static void SetInt(string key, int value) => values[key] = value;
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.Print(message?.ToString());
    }

    public static class Application
    {
        public static RuntimePlatform platform => Engine.platform;
        public static string loadedLevelName => Engine.activeScene;
        public static void OpenURL(string url) => Engine.Print("OpenURL " + url);

        public static void Quit()
        {
            Engine.Print("Quit");
            Engine.quit = true;
        }

        public static AsyncOperation LoadLevelAsync(string name) => Engine.RequestScene(name);
    }

    public static class SystemInfo
    {
        public static string deviceModel => "Host device";
        public static string operatingSystem => Environment.OSVersion.ToString();
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1280 by 720 here; Unity reports the real screen.
        /// </summary>
        public static int width => 1280;
        public static int height => 720;
    }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    // Input lasts one frame: the host sets it before Engine.Step.
    public static class Input
    {
        internal static KeyCode keyDown;
        internal static string buttonDown;
        public static Touch[] touches { get; internal set; } = new Touch[0];
        public static bool GetKeyDown(KeyCode key) => keyDown == key;
        public static bool GetButtonDown(string buttonName) => buttonDown == buttonName;

        internal static void Clear()
        {
            keyDown = KeyCode.None;
            buttonDown = null;
            touches = new Touch[0];
        }
    }

    public class WWW
    {
        public static string EscapeURL(string s) => WebUtility.UrlEncode(s);
    }

    // The phone's Java side with the ad plugin: each call is logged and hands back an object to go
    // on with; no ad is shown and no callback is made.
    public class AndroidJavaObject : IDisposable
    {
        readonly string id;
        internal AndroidJavaObject(string id) => this.id = id;

        public void Call(string methodName, params object[] args) => Engine.Print($"android: {id}.{methodName}({string.Join(", ", args)})");

        public T CallStatic<T>(string methodName, params object[] args)
        {
            Call(methodName, args);
            return (T)(object)new AndroidJavaObject($"{id}.{methodName}()");
        }

        public T GetStatic<T>(string fieldName)
        {
            Engine.Print($"android: {id}.{fieldName}");
            return (T)(object)new AndroidJavaObject($"{id}.{fieldName}");
        }

        public void Dispose() { }
        public override string ToString() => id;
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    public static class AudioListener
    {
        public static float volume { get; set; } = 1;
    }

    public static class RenderSettings
    {
        public static Material skybox { get; set; }
    }

    public static class Physics
    {
        /// <summary>
        /// Measures only the distance to each collider's position; Unity tests the collider's shape
        /// against the sphere.
        /// </summary>
        public static Collider[] OverlapSphere(Vector3 position, float radius) =>
            Engine.Tree(null, true).SelectMany(g => g.components.OfType<Collider>())
                .Where(c => Vector3.Distance(c.transform.position, position) <= radius).ToArray();
    }

    public class AsyncOperation
    {
        public bool isDone { get; internal set; }
        public bool allowSceneActivation { get; set; }
    }

    public class Coroutine { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public RequireComponent(Type type) { }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public GameObject[] GetRootGameObjects() => Engine.roots.ToArray();
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Engine.RequestScene(sceneName);
        public static AsyncOperation LoadSceneAsync(string sceneName) => Engine.RequestScene(sceneName);
        public static Scene GetActiveScene() => new Scene { name = Engine.activeScene };
    }
}

/*
 * Drives the game from text commands: Register maps scene names to their builders, and Run splits
 * each line into a command and an argument and hands them to Click, Hold, Spray, Enter, Wait, a
 * key press or Show. Most commands advance time in whole frames through Wait and Engine.Step.
 * Buttons carry no handlers of their own. Btn stores each handler in the clicks table and Panel
 * records each panel, and Click and Show read those tables, which the scene builders fill.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// The host plays the engine's part: the scene builders (Scenes.cs) make what the scene files
// would, and these commands hand the player's input to the scripts.
public static partial class Host
{
    /// <summary>
    /// A fixed step of one thirtieth of a second; Wait turns any duration into a whole count of
    /// these.
    /// </summary>
    public const float Frame = 1f / 30;
    /// <summary>
    /// Handlers keyed by Button component and filled by Btn; a Button with no entry here cannot be
    /// clicked.
    /// </summary>
    static readonly Dictionary<Button, Action> clicks = new Dictionary<Button, Action>();
    static readonly HashSet<GameObject> panels = new HashSet<GameObject>();

    public static void Register()
    {
        Engine.RegisterScene("splash", () => Obj("Splash").AddComponent<Splash>());
        Engine.RegisterScene("mainmenu", MainMenu);
        Engine.RegisterScene("Garage", Garage);
        Engine.RegisterScene("cartooncity", CartoonCity);
        Engine.RegisterScene("realisticcity", RealisticCity);
        Engine.RegisterScene("realisticcityheli", RealisticCity);
    }

    // Runs one command line; false once the game should end.
    public static bool Run(string line)
    {
        // Splits only once, so the argument keeps its inner spaces: "hold heliup 2" gives the
        // words "hold" and "heliup 2".
        var words = line.Trim().Split(' ', 2);
        string arg = words.Length > 1 ? words[1].Trim() : "";
        switch (words[0])
        {
            case "": break;
            case "quit": return false;
            case "click": Click(arg); break;
            // The invariant culture reads 0.5 the same under any locale; a malformed number throws
            // out of Run.
            case "wait": Wait(float.Parse(arg, CultureInfo.InvariantCulture)); break;
            case "hold":
                // Splits at the last space, so "heliup 2.5" gives heliup and 2.5 seconds. With no
                // space, at is -1, the name is empty and the whole argument is parsed as seconds.
                int at = arg.LastIndexOf(' ');
                Hold(arg.Substring(0, Math.Max(0, at)), float.Parse(arg.Substring(at + 1), CultureInfo.InvariantCulture)); break;
            case "spray": Spray(float.Parse(arg, CultureInfo.InvariantCulture)); break;
            case "enter": Enter(arg); break;
            // Only "key escape" matches; any other key falls through to unknown command.
            case "key" when arg == "escape": Engine.PressKey(KeyCode.Escape); Wait(Frame); break;
            case "show": Console.Write(Show()); break;
            default: Console.WriteLine("unknown command: " + line); break;
        }
        // This is also false when a script has set Engine.quit, so the game can end itself.
        return !Engine.quit;
    }

    /// <summary>
    /// Walks depth first, each object before its children. An object whose activeSelf is false is
    /// skipped along with its whole subtree.
    /// </summary>
    public static IEnumerable<GameObject> Active(GameObject g = null)
    {
        foreach (var root in g == null ? SceneManager.GetActiveScene().GetRootGameObjects() : new[] { g })
        {
            if (!root.activeSelf) continue;
            yield return root;
            for (int i = 0; i < root.transform.childCount; i++)
                foreach (var d in Active(root.transform.GetChild(i).gameObject)) yield return d;
        }
    }

    public static void Wait(float seconds, Action eachFrame = null)
    {
        // Runs at least one frame, even for zero. One second gives 30 steps; 0.01 seconds rounds
        // to 0 and still runs 1.
        for (int i = 0, n = Math.Max(1, (int)Math.Round(seconds / Frame)); i < n; i++)
        {
            Engine.Step(Frame);
            eachFrame?.Invoke();
        }
    }

    // Clicks the active button of that name (a disabled Button does not click), then runs a frame.
    public static void Click(string name)
    {
        // The first match in Active order wins, so of several same-named buttons only the first
        // active one is reached.
        var button = Active().Select(g => g.GetComponent<Button>()).FirstOrDefault(b => b != null && b.name == name);
        // A Button made without a handler, such as a held one, has no entry and is reported as not
        // active.
        if (button == null || !clicks.ContainsKey(button)) Console.WriteLine("no active button " + name);
        else if (!button.enabled) Console.WriteLine(name + " is locked");
        else
            try { clicks[button](); }
            catch (Exception e) { Debug.Log($"Exception in click {name}: {e}"); }
        Wait(Frame);
    }

    // Presses the active held button of that name (pointer down), runs frames for that long, then
    // releases it (pointer up).
    public static void Hold(string name, float seconds, Action eachFrame = null)
    {
        // A held button is any active object of that name with a component taking pointer down;
        // the up handler is looked up on the same object.
        var button = Active().FirstOrDefault(g => g.name == name && g.GetComponent<IPointerDownHandler>() != null);
        // With a per-frame action, as Spray gives, a missing button is not reported: the frames
        // and the action still run.
        if (button == null && eachFrame == null) { Console.WriteLine("no active held button " + name); return; }
        button?.GetComponent<IPointerDownHandler>().OnPointerDown(new PointerEventData());
        Wait(seconds, eachFrame);
        button?.GetComponent<IPointerUpHandler>().OnPointerUp(new PointerEventData());
    }

    // Holds the hose's spray button where it shows; on each frame the water's emitter is on, the
    // water hits every burning fire.
    public static void Spray(float seconds) => Hold("spray", seconds, () =>
    {
        // Picks the first active Water object whose emitter is on; if there is none, no fire is
        // hit that frame. The fires are copied to a list before any message goes out, so handlers
        // that change the hierarchy cannot alter the walk midway.
        var water = Active().FirstOrDefault(g => g.tag == "Water" && g.GetComponent<EllipsoidParticleEmitter>().emit);
        if (water != null)
            foreach (var fire in Active().Where(g => g.GetComponent<Fire>() != null || g.GetComponent<Fire1>() != null).ToList())
                fire.SendMessage("OnParticleCollision", water);
    });

    // The player's vehicle enters the trigger of that name.
    public static void Enter(string name)
    {
        var player = GameObject.FindWithTag("Player");
        var trigger = GameObject.Find(name);
        if (player == null || trigger == null) Console.WriteLine("nothing to enter: " + name);
        else
        {
            // The trigger hears of the player first, then the player hears of the trigger. Each
            // gets the other's Collider, which is null for an object without one.
            trigger.SendMessage("OnTriggerEnter", player.GetComponent<Collider>());
            player.SendMessage("OnTriggerEnter", trigger.GetComponent<Collider>());
        }
        Wait(Frame);
    }

    // The active panels and buttons and each active Text's content.
    public static string Show()
    {
        var sb = new StringBuilder("scene " + SceneManager.GetActiveScene().name + "\n");
        foreach (var root in SceneManager.GetActiveScene().GetRootGameObjects()) Show(root, 0, sb);
        return sb.ToString();
    }

    static void Show(GameObject g, int depth, StringBuilder sb)
    {
        if (!g.activeSelf) return;
        // Panel, then button, then Text each replace the label. Stars are added to a button's
        // line, as in "[button] 4 (locked) stars 0".
        string line = panels.Contains(g) ? "[panel] " + g.name : null;
        var button = g.GetComponent<Button>();
        if (button != null) line = "[button] " + g.name + (button.enabled ? "" : " (locked)");
        var stars = g.GetComponent<StarProgress>();
        if (stars != null) line += " stars " + stars.ref_Stars.Count(s => s.activeSelf);
        var text = g.GetComponent<Text>();
        if (text != null) line = "[text] " + g.name + ": " + text.text;
        if (line != null) sb.Append(' ', depth * 2).AppendLine(line);
        for (int i = 0; i < g.transform.childCount; i++) Show(g.transform.GetChild(i).gameObject, line == null ? depth : depth + 1, sb);
    }

    // Scene-building helpers: the Inspector's part.
    static GameObject Obj(string name, GameObject parent = null, bool active = true, string tag = "Untagged")
    {
        var g = new GameObject(name) { tag = tag };
        if (parent != null) g.transform.parent = parent.transform;
        g.SetActive(active);
        return g;
    }

    static GameObject Panel(string name, GameObject parent, bool active = true)
    {
        var g = Obj(name, parent, active);
        panels.Add(g);
        return g;
    }

    static Button Btn(string name, GameObject parent, Action<Button> onClick, bool active = true)
    {
        var b = Obj(name, parent, active).AddComponent<Button>();
        // With no onClick, no entry is made and Click reports no such button. The lambda passes
        // the Button itself to the handler.
        if (onClick != null) clicks[b] = () => onClick(b);
        return b;
    }

    static Text Txt(string name, GameObject parent, string content = "", bool active = true)
    {
        var t = Obj(name, parent, active).AddComponent<Text>();
        t.text = content;
        return t;
    }

    static GameObject Audio(string name, GameObject parent = null)
    {
        var g = Obj(name, parent);
        g.AddComponent<AudioSource>();
        return g;
    }
}

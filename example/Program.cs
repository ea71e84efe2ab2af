/*
 * Plays the game from text commands. Main registers the scenes, loads the level select and steps
 * once, then passes each line of standard input to Run. Run splits the line into words and hands
 * each command to Show, Input.ReleaseAll or Act. Any exception is printed as an "error:" line, so
 * one bad command does not end the loop. Act turns commands into input, waits, UI events and scene
 * loads, and Show prints the player, guards, inventory and visible UI as lines of text.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Cinemachine;
using Object = UnityEngine.Object;

/// <summary>
/// The engine's part: loads the scenes and plays them from typed commands, one a line.
/// </summary>
public static class Program
{
    public static void Main()
    {
        // Interpolated numbers in Show, such as vectors and F2 values, then print with a dot
        // decimal on any machine.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Scenes.Register();
        SceneManager.LoadScene("Menu");
        Engine.Step();
        string line;
        // The loop ends when input runs out (ReadLine returns null) or when Run returns false on
        // "quit"; Engine.Quit runs in either case.
        while ((line = Console.ReadLine()) != null && Run(line, Console.Out)) { }
        Engine.Quit();
    }

    /// <summary>
    /// Runs one command; false on quit.
    /// </summary>
    public static bool Run(string line, TextWriter output)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Blank lines and lines whose first word starts with # are skipped, and the loop goes on.
        if (words.Length == 0 || words[0].StartsWith("#")) return true;
        if (words[0] == "quit") return false;
        try
        {
            // A bare "release" releases everything, while "release" with arguments goes to Act and
            // releases only those inputs.
            if (words[0] == "show") Show(output);
            else if (words[0] == "release" && words.Length == 1) Input.ReleaseAll();
            else Act(words[0], words.Skip(1).ToArray());
        }
        catch (Exception e)
        {
            output.WriteLine("error: " + e.Message);
        }
        return true;
    }

    static void Act(string command, string[] args)
    {
        // The name is checked before the argument, so "jump" reports "unknown command jump" rather
        // than a missing argument.
        if (!new[] { "hold", "release", "press", "wait", "hover", "click", "load" }.Contains(command))
            throw new ArgumentException("unknown command " + command);
        // Every command handled here needs at least one word after it; arg is the first one, and
        // hold and release use them all.
        string arg = args.Length > 0 ? args[0] : throw new ArgumentException(command + " needs an argument");
        switch (command)
        {
            case "hold":
                // Several inputs can be held at once, as in "hold Horizontal=1 LeftShift".
                foreach (string input in args) Hold(input, true);
                break;
            case "release":
                foreach (string input in args) Hold(input, false);
                break;
            case "press":
                // Down one frame and up the next, so that the same key can be pressed again.
                Input.Press(Enum.Parse<KeyCode>(arg));
                Engine.Run(0.04f);
                break;
            case "wait":
                Engine.Run(float.Parse(arg, CultureInfo.InvariantCulture));
                break;
            case "hover":
                // Only the PointerEnter entries of the object's EventTrigger are invoked, each
                // with empty event data.
                foreach (EventTrigger.Entry e in Find(arg).GetComponent<EventTrigger>().triggers)
                    if (e.eventID == EventTriggerType.PointerEnter) e.callback.Invoke(new BaseEventData());
                break;
            case "click":
                Button button = Find(arg).GetComponent<Button>();
                // A locked button ignores the click, as it would on screen.
                if (button.interactable) button.onClick.Invoke();
                break;
            case "load":
                // "load Level2" makes the level with sceneName "Level2" current; a name with no
                // level, such as "Menu", keeps the previous one.
                LevelManager.currentLevel = Scenes.Levels.FirstOrDefault(l => l.sceneName == arg) ?? LevelManager.currentLevel;
                SceneManager.LoadScene(arg);
                break;
        }
        // A pointer event or a load takes a frame, as on screen.
        if (command == "hover" || command == "click" || command == "load") Engine.Step();
    }

    static void Hold(string input, bool down)
    {
        // Axis inputs are written "name=value": "hold Vertical=-1" sets the axis to -1, and
        // "release Vertical" sets it back to 0 without reading a value. Any other word must name a
        // KeyCode.
        string[] axis = input.Split('=');
        if (axis[0] == "Horizontal" || axis[0] == "Vertical" || axis[0] == "DroneVertical")
            Input.SetAxis(axis[0], down ? float.Parse(axis[1], CultureInfo.InvariantCulture) : 0);
        else if (down) Input.Hold(Enum.Parse<KeyCode>(input));
        else Input.Release(Enum.Parse<KeyCode>(input));
    }

    /// <summary>
    /// A missing object raises an ArgumentException, which Run prints as "error: no object named
    /// X".
    /// </summary>
    static GameObject Find(string name) => GameObject.Find(name) ?? throw new ArgumentException("no object named " + name);

    /// <summary>
    /// Gives the type name of the first enabled state, such as "Chase", or "none" when no state is
    /// enabled.
    /// </summary>
    static string State(Behaviour[] states) => states.FirstOrDefault(s => s.enabled)?.GetType().Name ?? "none";

    /// <summary>
    /// Hidden under a CanvasGroup faded out to 0.
    /// </summary>
    static bool Visible(Component c)
    {
        // Walks from the component up to the root, so an alpha-0 CanvasGroup on the object itself
        // or on any ancestor hides it.
        for (Transform t = c.transform; t != null; t = t.parent)
            if (t.GetComponent<CanvasGroup>() is CanvasGroup g && g.alpha == 0) return false;
        return true;
    }

    /// <summary>
    /// Prints the screen as text.
    /// </summary>
    public static void Show(TextWriter o)
    {
        // The player line is printed only while a player exists.
        PlayerMoveController p = PlayerMoveController.Instance;
        if (p)
        {
            HealthScript h = p.healthBar.hb.healthRef;
            o.WriteLine($"player {p.transform.position} {State(p.GetComponents<PlayerMoveType>())} hp {h.currentHP}/{h.maxHP} alpha {p.wallHug.playerMat.color.a:F2} cards [{string.Join(" ", p.cards)}]");
        }
        foreach (EnemyController e in Object.FindObjectsOfType<EnemyController>())
            o.WriteLine($"guard {e.name} {e.transform.position} {State(e.GetComponents<EnemyMoveType>())}");
        if (LevelManager.Instance && LevelManager.Instance.InInventory)
        {
            Transform list = GagdetInventory.Instance.listRoot;
            // Only active children of the list root count as slots, in child order. A slot with no
            // gadget prints "NONE", giving lines such as "inventory: NONE | NVG x1".
            var slots = Enumerable.Range(0, list.childCount).Select(list.GetChild).Where(t => t.gameObject.activeSelf);
            o.WriteLine("inventory: " + string.Join(" | ", slots.Select(t => t.GetComponent<GadgetUI>().gadget).Select(g => g ? g.gadgetNameShort + " x" + g.Count : "NONE")));
        }
        foreach (TMP_Text t in Object.FindObjectsOfType<TMP_Text>())
            if (t.text != "" && Visible(t)) o.WriteLine($"text {t.name}: {t.text}");
        foreach (Image i in Object.FindObjectsOfType<Image>())
            if (Visible(i)) o.WriteLine($"bar {i.name} {i.fillAmount:F2}");
        foreach (Button b in Object.FindObjectsOfType<Button>())
            o.WriteLine($"button {b.name} {(b.interactable ? "open" : "locked")}");
        foreach (CinemachineVirtualCamera c in Object.FindObjectsOfType<CinemachineVirtualCamera>())
            o.WriteLine($"camera {c.name} priority {c.Priority}");
        foreach (PostProcessVolume v in Object.FindObjectsOfType<PostProcessVolume>())
            o.WriteLine($"volume {v.name} weight {v.weight:F2}");
        if (LevelManager.Instance)
            o.WriteLine("level " + (LevelManager.Instance.IsOver ? "over" : LevelManager.Instance.IsPaused ? "paused" : "running"));
    }
}

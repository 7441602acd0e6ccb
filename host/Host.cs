// The console host: plays Unity's part for the game's scripts. It builds each scene in code (Scenes.cs), runs
// frames at 30 a second and takes typed commands from standard input, one a line. It starts in "Menu" and ends
// at the end of input or on Application.Quit.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public partial class Host {
    /// <summary>
    /// Handlers for the press command, by button name; Build clears it for each scene, and one name
    /// may hold several handlers, which run in the order Button added them.
    /// </summary>
    Dictionary<string, List<Action>> Buttons = new Dictionary<string, List<Action>>();
    StarsGameController Game;
    RectTransform ScrollPanel;

    public Host() {
        // Invariant culture makes float.Parse read commands and levels.txt with a point as the
        // decimal sign, and makes Show print numbers the same way on any machine.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // Player and PlayerPrefs are static, so a new Host drops any prefs and quit flag left in
        // the process before it loads Menu.
        PlayerPrefs.DeleteAll();
        Player.quit = false;
        // Each foreach pass has its own scene variable, so each lambda builds its own scene when
        // Player.Load asks for it.
        foreach (string scene in Levels.Keys.Concat(new[] { "Menu", "LevelMenu", "LevelRealisticMenu", "Shop" }))
            Player.scenes[scene] = () => Build(scene);
        Player.Load("Menu");
    }

    public static void Main() {
        Host host = new Host();
        string line;
        while (!Player.quit && (line = Console.ReadLine()) != null) host.Run(line);
    }

    public void Run(string line) {
        string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        // A blank line, or one whose first word starts with #, is skipped and runs no frame.
        if (words.Length == 0 || words[0].StartsWith("#")) return;
        try {
            switch (words[0]) {
                case "press":
                    List<Action> handlers;
                    // Handlers run before the frame, so a scene change a handler requests through
                    // Application.LoadLevel is carried out when that frame ends; an unknown name
                    // still costs a frame.
                    if (Buttons.TryGetValue(words[1], out handlers)) handlers.ForEach(handler => handler());
                    else Console.WriteLine("no button " + words[1]);
                    Frame();
                    break;
                case "drag":
                    // Three frames: button down at the first star, a frame over the second star
                    // with no button edge, then button up there; outside a level StarAt throws and
                    // the catch reports it.
                    Mouse(StarAt(words[1]), true, false);
                    Mouse(StarAt(words[2]), false, false);
                    Mouse(StarAt(words[2]), false, true);
                    break;
                case "click":
                    Vector3 point = new Vector3(float.Parse(words[1]), float.Parse(words[2]), 0);
                    Mouse(point, true, false);
                    Mouse(point, false, true);
                    break;
                case "key":
                    // Only escape sets the flag, and any other key name runs one idle frame;
                    // Player.Frame clears the flag afterwards.
                    Input.escapeDown = words[1] == "escape";
                    Frame();
                    break;
                case "scroll":
                    float dx = float.Parse(words[1]);
                    // Both offsets move by dx, so the panel slides without changing its width;
                    // ScrollPanel is null outside the level menus, and the catch then reports the
                    // command.
                    ScrollPanel.offsetMin.x += dx;
                    ScrollPanel.offsetMax.x += dx;
                    Frame();
                    break;
                case "wait":
                    // Seconds become frames at 30 a second, rounded, with at least one: wait 0.5
                    // gives 15 frames and wait 0 gives 1.
                    for (int i = Math.Max(1, (int)Math.Round(float.Parse(words[1]) * 30)); i > 0; i--) Frame();
                    break;
                case "show":
                    // A frame runs first, so the dump follows any Start, Update or scene load that
                    // frame performs.
                    Frame();
                    Show();
                    break;
                default:
                    Console.WriteLine("unknown command: " + line);
                    break;
            }
        } catch (Exception e) {
            // Any exception, such as a missing word, a bad number or a step the scene cannot take,
            // is printed and reading goes on.
            Console.WriteLine("can't do that here: " + line + " (" + e.Message + ")");
        }
    }

    void Frame() {
        // Once Application.Quit has set the flag, no more frames run, even for the rest of a
        // command such as wait.
        if (!Player.quit) Player.Frame();
    }

    Vector3 StarAt(string name) { return Game.starsFrames.First(frame => frame.name == name).transform.position; }

    void Mouse(Vector3 at, bool down, bool up) {
        // Player.Frame clears only the button flags, so mousePosition stays where it was last set.
        Input.mousePosition = at;
        Input.mouseDown = down;
        Input.mouseUp = up;
        Frame();
    }

    void Show() {
        Console.WriteLine("scene: " + Application.loadedLevelName);
        // Roots are walked from a copy of the list; prefs print last, sorted by key because the
        // store is a SortedDictionary.
        foreach (GameObject root in Player.roots.ToList()) Show(root, root.name);
        foreach (KeyValuePair<string, object> pref in PlayerPrefs.values) Console.WriteLine("pref " + pref.Key + "=" + pref.Value);
    }

    void Show(GameObject gameObject, string path) {
        // An inactive object hides its whole subtree; an active one with nothing to report prints
        // no line, but its children are still visited.
        if (!gameObject.activeSelf) return;
        List<string> parts = new List<string>();
        Text text = gameObject.GetComponent<Text>();
        Image image = gameObject.GetComponent<Image>();
        Animation animation = gameObject.GetComponent<Animation>();
        AudioSource audio = gameObject.GetComponent<AudioSource>();
        RectTransform rect = (RectTransform)gameObject.transform;
        if (text != null) parts.Add("text \"" + text.text + "\"");
        if (image != null && image.sprite != null) parts.Add("sprite " + image.sprite.name);
        if (animation != null && animation.lastPlayed != null) parts.Add("clip " + animation.lastPlayed);
        if (audio != null) parts.Add("music " + (audio.isPlaying ? "playing" : audio.paused ? "paused" : "stopped") + (audio.loop ? " loop" : ""));
        // Width is printed only for objects with a BoxCollider2D, which in these scenes are the
        // copies of the line template.
        if (gameObject.GetComponent<BoxCollider2D>() != null) parts.Add("width " + rect.sizeDelta.x.ToString("0.##"));
        // Zero rotation and zero offset are left out; the 0.## format keeps at most two decimals,
        // so 30 prints as 30 and 12.5 as 12.5.
        if (rect.rotation.eulerAngles.z != 0) parts.Add("rotation " + rect.rotation.eulerAngles.z.ToString("0.##"));
        if (rect.offsetMin.x != 0) parts.Add("offset " + rect.offsetMin.x.ToString("0.##"));
        if (parts.Count > 0) Console.WriteLine(path + ": " + string.Join(", ", parts));
        foreach (Transform child in gameObject.transform) Show(child.gameObject, path + "/" + child.name);
    }
}

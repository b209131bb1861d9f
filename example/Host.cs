/*
 * Drives the game from text commands read from standard input. Main loads one scene, then passes
 * each line to Command until input ends or Application.quitting is set. Command sets the pointer,
 * keys or frame count in the Input and EventSystem statics and runs that many frames through
 * Engine. Changes then compares a name-to-value snapshot of the active objects with the previous
 * one and prints the differences. Sounds collected in AudioSource.heard are printed and cleared
 * along the way. A scene build sets sceneLoaded, so the next comparison prints the new scene's
 * texts rather than a flood of shown and hidden lines.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The host's part of the player: it starts a scene, turns each typed command into frames and
/// prints what changed on screen and what was heard.
/// </summary>
public static class Host
{
    /// <summary>
    /// Shared by Command, Heard, Changes and the scene-build callback; Command clears it at its
    /// start and returns its text at the end.
    /// </summary>
    private static readonly StringBuilder output = new StringBuilder();
    /// <summary>
    /// The last full snapshot from Screenful(false), keyed by parent/name; Changes replaces it
    /// after every command.
    /// </summary>
    private static Dictionary<string, string> seen = new Dictionary<string, string>();
    /// <summary>
    /// Set by the scene-build callback and cleared by the next Changes, which then prints only text
    /// values and no hidden lines.
    /// </summary>
    private static bool sceneLoaded;

    public static void Main(string[] args)
    {
        PlayerPrefs.UseFile("saved-data.txt");
        // The words touch and trial may appear anywhere in args; without trial, build index 0
        // loads.
        Console.Write(Start(args.Contains("touch"), args.Contains("trial") ? Scenes.trial : 0));
        string line;
        while (!Application.quitting && (line = Console.ReadLine()) != null)
        {
            Console.Write(Command(line.Trim()));
        }
    }

    public static string Start(bool touch, int buildIndex)
    {
        // Input.touchCount reports a finger only when the device is not Desktop, so this choice
        // decides whether scripts see touches or only mouse calls.
        SystemInfo.deviceType = touch ? DeviceType.Handheld : DeviceType.Desktop;
        Input.pointerHeld = false;
        EventSystem.pointerOverUI = false;
        // Pending sounds are flushed before the header, so they print ahead of the new scene's
        // name.
        Engine.buildScene = i =>
        {
            Heard();
            output.AppendLine("== scene " + i + ": " + Scenes.Build(i));
            sceneLoaded = true;
        };
        UnityEngine.SceneManagement.SceneManager.LoadScene(buildIndex);
        // Runs 30 frames so the loaded scene updates before the first report is returned.
        return Command("wait 0.5");
    }

    /// <summary>
    /// Runs one command and the half second after it, and returns what it printed.
    /// </summary>
    public static string Command(string line)
    {
        output.Clear();
        // Only the first word is split off, so "down 120 340" gives the command down and the arg
        // "120 340"; a line with no space gets an empty arg.
        string[] words = line.Split(' ', 2);
        string arg = words.Length > 1 ? words[1] : "";
        // 30 frames is half a second at the fixed 1/60 s frame time; wait and show replace it.
        int frames = 30;
        switch (words[0])
        {
            case "click":
                // Only an active, visible object registered in Scenes.buttons counts, and if names
                // repeat, the first one in Engine.objects order wins.
                GameObject button = Engine.objects.FirstOrDefault(g => g.name == arg && g.activeInHierarchy && Visible(g) && Scenes.buttons.ContainsKey(g));
                if (button == null)
                {
                    output.AppendLine("no button " + arg);
                    break;
                }
                // The press is held over UI for one frame, the listener runs, then one released
                // frame follows, so scripts see a UI press and release rather than a board drag.
                EventSystem.pointerOverUI = Input.pointerHeld = true;
                Engine.Frame();
                Scenes.buttons[button]();
                Input.pointerHeld = false;
                Engine.Frame();
                EventSystem.pointerOverUI = false;
                break;
            case "key":
                // Enum.Parse throws on a name KeyCode lacks, such as "key Enter"; the key stays
                // down only until Input.EndFrame clears the list.
                Input.keysDown.Add(Enum.Parse<KeyCode>(arg));
                break;
            case "down":
            case "move":
                // Needs two numbers: "move 10" fails on xy[1].
                string[] xy = arg.Split(' ');
                Input.mousePosition = new Vector3(float.Parse(xy[0]), float.Parse(xy[1]), 0f);
                // down sets the pointer held and move leaves it unchanged, so a drag is down, then
                // move steps, then up.
                Input.pointerHeld |= words[0] == "down";
                break;
            case "up":
                Input.pointerHeld = false;
                break;
            case "wait":
                // Seconds become frames, truncated: "wait 1.25" gives 75 frames, "wait 0.01" gives
                // 0.
                frames = (int)(float.Parse(arg) * 60f);
                break;
            case "show":
                // show runs no frames, but Changes still reports anything that differs from the
                // last snapshot.
                frames = 0;
                foreach (KeyValuePair<string, string> item in Screenful(true).Where(i => i.Value != ""))
                {
                    output.AppendLine(item.Key + " " + item.Value);
                }
                break;
            default:
                output.AppendLine("commands: click NAME, key NAME, down X Y, move X Y, up, wait SECONDS, show");
                break;
        }
        Engine.Run(frames);
        Changes();
        return output.ToString();
    }

    private static void Heard()
    {
        foreach (string sound in AudioSource.heard)
        {
            output.AppendLine("sound: " + sound);
        }
        AudioSource.heard.Clear();
    }

    private static void Changes()
    {
        // Sounds are drained first, so they print ahead of the screen changes.
        Heard();
        Dictionary<string, string> now = Screenful(false);
        foreach (KeyValuePair<string, string> item in now)
        {
            // After a load, only text values (those starting with a quote) print. Otherwise, an
            // entry prints when its key is new or its value differs.
            if (sceneLoaded ? item.Value.StartsWith("\"") : !seen.ContainsKey(item.Key) || seen[item.Key] != item.Value)
            {
                // New keys get the prefix "shown ", and TrimEnd drops the trailing space left by
                // an empty value.
                output.AppendLine(((sceneLoaded || seen.ContainsKey(item.Key) ? "" : "shown ") + item.Key + " " + item.Value).TrimEnd());
            }
        }
        // Keys in the old snapshot that are missing from the new one print as hidden, except right
        // after a scene load.
        foreach (string name in seen.Keys.Where(n => !sceneLoaded && !now.ContainsKey(n)))
        {
            output.AppendLine("hidden " + name);
        }
        seen = now;
        sceneLoaded = false;
    }

    // Menus are laid out in pixels, so with no camera what lies left or right of the screen is on
    // another page of the level select.
    private static bool Visible(GameObject g) => Camera.main != null || g.transform.position.x >= 0f && g.transform.position.x < Screen.width;

    /// <summary>
    /// Every active object by parent and name, with its text, sprite or position.
    /// </summary>
    private static Dictionary<string, string> Screenful(bool onScreenOnly)
    {
        Dictionary<string, string> screen = new Dictionary<string, string>();
        Trial trial = UnityEngine.Object.FindObjectOfType<Trial>();
        // onScreenOnly applies Visible, so show leaves out level-select pages that are off the
        // screen, while Changes tracks them all.
        foreach (GameObject g in Engine.objects.Where(g => g.activeInHierarchy && (!onScreenOnly || Visible(g))))
        {
            Text text = g.GetComponent<Text>();
            Image image = g.GetComponent<Image>();
            HexaBlockRoot piece = g.GetComponent<HexaBlockRoot>();
            HexaBlock cell = g.GetComponent<HexaBlock>();
            // Keys use only the parent's name and the object's own name, so two objects with the
            // same pair share one entry, and the later one in Engine.objects wins.
            string name = (g.transform.parent == null ? "" : g.transform.parent.gameObject.name + "/") + g.name;
            // The first kind that matches gives the value: text in quotes, a sprite name in
            // brackets, a piece's screen point with matched, a background cell's screen point, the
            // Trial cube's world position, or else empty.
            screen[name] = text != null ? "\"" + text.text + "\""
                : image != null && image.sprite != null ? "[" + image.sprite.name + "]"
                : piece != null ? "at " + ScreenPoint(g) + (piece.positionMatched ? " matched" : "")
                : cell != null && cell.blockType == BlockType.background ? "at " + ScreenPoint(g)
                : trial != null && trial.m_Cube == g ? "at " + g.transform.position
                : "";
        }
        return screen;
    }

    private static string ScreenPoint(GameObject g)
    {
        // Needs Camera.main; only pieces and background cells call this, and Scenes.Level builds a
        // camera for their scenes.
        Vector3 p = Camera.main.WorldToScreenPoint(g.transform.position);
        // Rounded to whole pixels, for example (400 300).
        return "(" + Math.Round(p.x) + " " + Math.Round(p.y) + ")";
    }
}

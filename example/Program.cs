/*
 * Turns text commands into game input. Main passes each line of standard input to Commands.Run.
 * Run either changes a Unity UI control directly or builds mouse, touch, key, scroll or
 * screen-size input, then advances frames with Host.Frame until the redraw flags on CS1.myS1 are
 * clear. Find, Show and the pointer commands all name objects the same way: Active walks the
 * active hierarchy and assigns the names. Commands.Start resets Host, builds the scene and settles
 * before the first command.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: loads the scene, runs the frames and reads the player's commands, one a line, from
/// standard input (see the README for the commands).
/// </summary>
public static class Program
{
    public static int Main()
    {
        Console.OutputEncoding = Encoding.UTF8;
        Commands game = Commands.Start();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Run returns false once Host reports a quit request, and the loop stops without
            // reading further lines.
            if (!game.Run(line)) return 0;
        }
        // At end of input quit is still sent, so Application.Quit runs even when the script never
        // asks for it.
        game.Run("quit");
        return 0;
    }
}

/// <summary>The player's hand: mouse, finger and keys on the objects of the scene, and what the screen shows.</summary>
public class Commands
{
    public static Commands Start()
    {
        Host.Reset();
        Scene.Build();
        var game = new Commands();
        game.Settle();
        return game;
    }

    /// <summary>Runs frames until the redraw has settled: three at least, fifteen at most.</summary>
    public void Settle()
    {
        // Example: if the flags are already clear, the loop still runs i = 0, 1 and 2 and stops
        // after the third frame; if they never clear, it stops after fifteen.
        for (int i = 0; i < 15; i++)
        {
            Host.Frame();
            // The flags are read only from i = 2 on, so the scene's components always get at least
            // three frames to react before the check.
            if (i >= 2 && !(CS1.myS1.DoRedrawAll || CS1.myS1.DoRedrawAll1 || CS1.myS1.DoRedrawAll2)) break;
        }
    }

    public void Frames(int count)
    {
        for (int i = 0; i < count; i++) Host.Frame();
    }

    /// <summary>Carries out one command; false once the game has quit.</summary>
    public bool Run(string line)
    {
        // Empty entries are dropped, so repeated spaces never make empty words; a blank line does
        // nothing and keeps the game running.
        string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return true;
        string command = words[0];
        switch (command)
        {
            case "show":
                Console.Write(Show());
                break;
            case "click":
            case "touch":
            case "press":
            case "move":
                // Pointer commands take an object name and optional fractions across and down its
                // rect; each missing fraction defaults to 0.5.
                GameObject target = words.Length > 1 ? Find(words[1]) : null;
                if (target == null) { Console.WriteLine("no such object: " + (words.Length > 1 ? words[1] : "")); break; }
                float fx = words.Length > 2 ? Number(words[2]) : 0.5f, fy = words.Length > 3 ? Number(words[3]) : 0.5f;
                // A click on a Unity UI control is applied directly and ends here; any other
                // click, and every press, touch and move, goes through the rect to a screen point.
                if (command == "click" && ClickControl(target, fx)) break;
                CRect rect = RectOf(target);
                if (rect == null) { Console.WriteLine("nothing to press on " + words[1]); break; }
                // Example: a rect with left -2, width 4, bottom 1 and height 2, with fractions
                // 0.25 and 0.5, gives the world point (-1, 0, 0), which the main camera turns into
                // the pointer's screen position.
                Vector3 point = Camera.main.WorldToScreenPoint(new Vector3(rect.left + fx * rect.Width(), rect.bottom - fy * rect.Height(), 0));
                Pointer(command, point);
                break;
            case "release":
                Input.SetMouseButton(0, false);
                Settle();
                break;
            case "type":
                var field = words.Length > 2 ? Find(words[1])?.GetComponent<TMP_InputField>() : null;
                if (field == null) { Console.WriteLine("no such field"); break; }
                // The text is everything after the field name, with inner spaces kept. The search
                // starts at index 4 so the name is never matched inside the word type. Example:
                // 'type PlayerName1 Ann  Lee' sets 'Ann  Lee'.
                string text = line.Trim().Substring(line.Trim().IndexOf(words[1], 4) + words[1].Length).Trim();
                field.text = text;
                // onEndEdit is invoked with the same text so listeners tied to finishing an edit
                // run as if the user had left the field; the scene wires UpdateInput there on the
                // player-name fields.
                field.onEndEdit.Invoke(text);
                Settle();
                break;
            case "key":
                Input.inputString = words.Length > 1 ? words[1] : " ";
                Settle();
                break;
            case "scroll":
                Input.Scroll(Number(words[1]) * 0.1f);
                Settle();
                break;
            case "wait":
                // Seconds become a frame count by dividing by Host.FrameTime and rounding; with a
                // frame time of 0.1, wait 0.5 runs 5 frames.
                Frames((int)Math.Round(Number(words[1]) / Host.FrameTime));
                break;
            case "screen":
                Screen.width = (int)Number(words[1]);
                Screen.height = (int)Number(words[2]);
                Settle();
                break;
            case "quit":
                Application.Quit();
                break;
            default:
                Console.WriteLine("unknown command: " + command);
                break;
        }
        return !Host.QuitRequested;
    }

    static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    void Pointer(string command, Vector3 point)
    {
        if (command == "touch")
        {
            // A touch lasts two frames at the same point, Began and then Ended, and the touch list
            // is emptied before settling.
            Input.touches = new[] { new Touch { position = point, phase = TouchPhase.Began } };
            Host.Frame();
            Input.touches = new[] { new Touch { position = point, phase = TouchPhase.Ended } };
            Host.Frame();
            Input.touches = new Touch[0];
            Settle();
            return;
        }
        Input.mousePosition = point;
        if (command != "move") Input.SetMouseButton(0, true);
        if (command == "click")
        {
            // click holds the button for exactly one frame; press leaves it held until a release
            // command, and move never presses it.
            Host.Frame();
            Input.SetMouseButton(0, false);
        }
        Settle();
    }

    /// <summary>Unity's UI controls: click flips a toggle, presses a button, steps a drop-down, sets a slider at FX.</summary>
    static bool ClickControl(GameObject target, float fx)
    {
        // Only the first matching component, in this order, is changed. A drop-down wraps to the
        // next option: value 2 of 3 options becomes (2 + 1) % 3 = 0. A slider gets min plus FX
        // times its range: min 0, max 2 and FX 0.25 give 0.5. False makes Run fall back to a
        // pointer click.
        if (target.GetComponent<UnityEngine.UI.Toggle>() is UnityEngine.UI.Toggle toggle) toggle.isOn = !toggle.isOn;
        else if (target.GetComponent<UnityEngine.UI.Button>() is UnityEngine.UI.Button button) button.onClick.Invoke();
        else if (target.GetComponent<TMP_Dropdown>() is TMP_Dropdown dropDown) dropDown.value = (dropDown.value + 1) % dropDown.options.Count;
        else if (target.GetComponent<UnityEngine.UI.Slider>() is UnityEngine.UI.Slider slider) slider.value = slider.minValue + fx * (slider.maxValue - slider.minValue);
        else return false;
        return true;
    }

    static CRect RectOf(GameObject g)
    {
        if (g.GetComponent<meshAdjustNew>() is meshAdjustNew mesh) return mesh.myRect;
        if (g.GetComponent<rtlTextAdjust>() is rtlTextAdjust rtl) return rtl.myRect;
        if (g.GetComponent<textAdjust>() is textAdjust text) return text.myRect;
        if (g.GetComponent<textAdjustUI>() is textAdjustUI ui) return ui.myRect;
        return null;
    }

    /// <summary>Active objects in hierarchy order, each with the name that finds it (NAME#k for the k-th of a name).</summary>
    static IEnumerable<(GameObject, string)> Active()
    {
        // Counts each name across the whole walk, so the first object called X keeps its name and
        // the k-th becomes X#k; three active QStep objects would be QStep, QStep#2 and QStep#3.
        // Because numbering follows order, activating an object can rename later ones.
        var seen = new Dictionary<string, int>();
        foreach (GameObject root in Host.Objects.Where(g => g.transform.parent == null).ToArray())
            foreach (GameObject g in Walk(root))
            {
                seen[g.name] = seen.TryGetValue(g.name, out int n) ? n + 1 : 1;
                yield return (g, seen[g.name] == 1 ? g.name : g.name + "#" + seen[g.name]);
            }
    }

    static IEnumerable<GameObject> Walk(GameObject g)
    {
        // An inactive object ends the walk down its branch, so its children are skipped whatever
        // their own state; inactive templates and the hidden Extras root stay out of Find and Show
        // this way.
        if (!g.activeSelf) yield break;
        yield return g;
        for (int i = 0; i < g.transform.childCount; i++)
            foreach (GameObject child in Walk(g.transform.GetChild(i).gameObject)) yield return child;
    }

    public static GameObject Find(string name) => Active().Where(a => a.Item2 == name).Select(a => a.Item1).FirstOrDefault();

    /// <summary>
    /// An object is clickable if one of its adjust components has a listener on myEvent, if it has
    /// a Selectable, drop-down or input field, or if it is the myBar of a parent
    /// Slider100ControlNew that accepts input. The question timer sets IsNoInput, so its bar is not
    /// marked.
    /// </summary>
    static bool IsClickable(GameObject g) =>
        (g.GetComponent<meshAdjustNew>()?.myEvent.listenerCount ?? 0) > 0
        || (g.GetComponent<rtlTextAdjust>()?.myEvent.listenerCount ?? 0) > 0
        || (g.GetComponent<textAdjust>()?.myEvent.listenerCount ?? 0) > 0
        || (g.GetComponent<textAdjustUI>()?.myEvent.listenerCount ?? 0) > 0
        || g.GetComponent<Selectable>() != null || g.GetComponent<TMP_Dropdown>() != null || g.GetComponent<TMP_InputField>() != null
        || g.transform.parent?.GetComponent<Slider100ControlNew>() is Slider100ControlNew slider && slider.myBar?.gameObject == g && !slider.IsNoInput;

    static string TextOf(GameObject g) => string.IsNullOrWhiteSpace(g.GetComponent<TMP_Text>()?.text) ? null : g.GetComponent<TMP_Text>().text.Replace("\n", " / ");

    /// <summary>What the screen shows: * marks what a click or a press reaches, > an input field.</summary>
    public string Show()
    {
        var output = new StringBuilder();
        // The header names the current window and adds + Extras when GameObject.Find reaches an
        // object named Extras; the scene builds that root inactive.
        output.AppendLine("[" + CS1.myWC.window + (GameObject.Find("Extras") != null ? " + Extras" : "") + "]");
        var shown = new HashSet<GameObject>();
        foreach ((GameObject g, string name) in Active())
        {
            if (shown.Contains(g)) continue;
            string sprite = g.GetComponent<SpriteRenderer>()?.sprite?.name;
            sprite = string.IsNullOrEmpty(sprite) ? (g.GetComponent<SpriteRenderer>()?.sprite != null ? " (picture)" : "") : sprite == "Blank" ? "" : " (" + sprite + ")";
            if (g.GetComponent<TMP_InputField>() is TMP_InputField field) output.AppendLine("> " + name + ": " + field.text);
            else if (IsClickable(g))
            {
                string text = TextOf(g);
                // A clickable object without text of its own borrows it from the first active
                // child that has some, as a scene button does from its Label child. The child is
                // recorded as shown, and since the walk yields parents first, it is skipped later.
                for (int i = 0; text == null && i < g.transform.childCount; i++)
                {
                    GameObject child = g.transform.GetChild(i).gameObject;
                    if (child.activeSelf && TextOf(child) != null) { text = TextOf(child); shown.Add(child); }
                }
                string state = g.GetComponent<UnityEngine.UI.Toggle>() is UnityEngine.UI.Toggle t ? (t.isOn ? " [on]" : " [off]")
                    : g.GetComponent<TMP_Dropdown>() is TMP_Dropdown d ? " [" + d.value + "]"
                    : g.GetComponent<UnityEngine.UI.Slider>() is UnityEngine.UI.Slider s ? " [" + s.value.ToString("F2", CultureInfo.InvariantCulture) + "]" : "";
                // Clickable lines start with *, input fields with >, plain text or pictures with
                // two spaces; an object with none of these is left out.
                output.AppendLine("* " + name + (string.IsNullOrEmpty(text) ? "" : ": " + text) + state + sprite);
            }
            else if (!string.IsNullOrEmpty(TextOf(g))) output.AppendLine("  " + name + ": " + TextOf(g));
            else if (sprite != "") output.AppendLine("  " + name + sprite);
        }
        return output.ToString();
    }
}

using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The start: plays Unity's part for the game's scripts. Boots "Welcome", then reads a command a line
/// from standard input and prints the screen as text after each: click NAME, key escape, drag X Y,
/// release, wait SECONDS, open SCENE.
/// </summary>
public static class Host
{
    public static bool quit;
    static GaintManGenManager dragging;

    public static void Main()
    {
        Console.OutputEncoding = Encoding.UTF8;
        Run(Console.In, Console.Out);
    }

    public static void Run(TextReader input, TextWriter output)
    {
        Boot();
        output.WriteLine(Screen());
        string line;
        while (!quit && (line = input.ReadLine()) != null)
        {
            string said = Execute(line);
            if (said != null) output.WriteLine(said);
            output.WriteLine(Screen());
        }
    }

    public static void Boot()
    {
        Scenes.Register();
        Engine.Reset();
        quit = false;
        dragging = null;
        SceneManager.LoadScene("Welcome");
        // Welcome loads, its Start loads the next scene, whose Start runs in the third frame.
        Engine.Run(3 * Engine.FrameTime);
    }

    /// <summary>Runs one command; returns what the host has to say about it, or null.</summary>
    public static string Execute(string line)
    {
        string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        string arg = words.Length > 1 ? words[1].Trim() : "";
        switch (words.Length == 0 ? "" : words[0])
        {
            case "": return null;
            case "click":
                Button button = Engine.Objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Button>())
                    .FirstOrDefault(b => b && b.isActiveAndEnabled && (b.name == arg || label(b) == arg));
                if (!button) return "no button " + arg + " on the screen";
                button.onClick.Invoke();
                break;
            case "key":
                if (arg != "escape") return "unknown key " + arg;
                Engine.KeyDown(KeyCode.Escape);
                break;
            case "drag":
            case "release":
                GaintManGenManager gen = Engine.Objects.Select(o => o.GetComponent<GaintManGenManager>()).FirstOrDefault(g => g);
                if (!gen) return "nothing to drag here";
                if (words[0] == "release")
                {
                    if (dragging == gen) gen.dragEnd();
                    dragging = null;
                    break;
                }
                string[] xy = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (xy.Length != 2 || !float.TryParse(xy[0], NumberStyles.Float, CultureInfo.InvariantCulture, out float x)
                    || !float.TryParse(xy[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float y))
                    return "drag X Y: the finger's offset, two numbers";
                if (dragging != gen)
                {
                    Input.mousePosition = new Vector3(UnityEngine.Screen.width / 4f, UnityEngine.Screen.height / 3f);
                    gen.dragBegin();
                    dragging = gen;
                }
                gen.contollerDot.transform.localPosition = new Vector3(x, y);
                gen.drag(gen.contollerDot.transform);
                break;
            case "wait":
                if (!float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds) || seconds < 0)
                    return "wait SECONDS: a number";
                Engine.Run(seconds);
                return null;
            case "open":
                if (!Engine.HasScene(arg)) return "no scene " + arg;
                SceneManager.LoadScene(arg);
                break;
            default:
                return "unknown command " + words[0] + " (click NAME, key escape, drag X Y, release, wait SECONDS, open SCENE)";
        }
        string scene = SceneManager.GetActiveScene().name;
        Engine.Frame();
        // A scene loaded at the end of this frame shows after its scripts' Start, in the next one.
        if (SceneManager.GetActiveScene().name != scene) Engine.Frame();
        return null;
    }

    static string label(Button b)
    {
        Text t = b.GetComponentInChildren<Text>();
        return t ? t.text : null;
    }

    /// <summary>The scene's name, then each active button, Text, and Image with a fill or a sprite set.</summary>
    public static string Screen()
    {
        var sb = new StringBuilder("== " + SceneManager.GetActiveScene().name + " ==\n");
        foreach (GameObject o in Engine.Objects.Where(o => o.activeInHierarchy))
        {
            Button b = o.GetComponent<Button>();
            Text t = o.GetComponent<Text>();
            Image img = o.GetComponent<Image>();
            if (b)
                sb.Append("[" + o.name + "]" + (label(b) != null ? " " + label(b) : "") + (img && img.overrideSprite ? " <" + img.overrideSprite.name + ">" : "") + "\n");
            else if (t && t.text != "" && !(o.transform.parent && o.transform.parent.GetComponent<Button>()))
                sb.Append(o.name + ": " + t.text + "\n");
            else if (img && img.type == Image.Type.Filled)
                sb.Append(o.name + ": " + new string('#', Mathf.RoundToInt(img.fillAmount * 20)).PadRight(20, '.') + " " + img.fillAmount.ToString("0.00", CultureInfo.InvariantCulture) + "\n");
            else if (img && img.overrideSprite)
                sb.Append(o.name + ": <" + img.overrideSprite.name + ">\n");
        }
        return sb.ToString();
    }
}

// The start program that plays Unity's part: boot and the console (one command a line: wait, click, type, key, press, drag, show, quit).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Runs console commands against the scene: it finds active objects by name in depth-first scene
/// order and drives buttons, input fields, keys, frames and HUD touches.
/// </summary>
public static class Game
{
    /// <summary>
    /// Invariant culture makes numbers like "1.5" parse the same on any machine, and makes show
    /// print a dot as the decimal mark.
    /// </summary>
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

    /// <summary>
    /// A fresh engine with the scenes and prefabs, the seed from SEED (1 if unset), and the
    /// Boot scene loaded.
    /// </summary>
    public static void Boot()
    {
        int seed;
        // An unset or non-integer SEED fails TryParse, so the seed is 1.
        Boot(int.TryParse(Environment.GetEnvironmentVariable("SEED"), out seed) ? seed : 1);
    }

    public static void Boot(int seed)
    {
        Host.Reset();
        Scenes.Register();
        Prefabs.Register();
        // The seed is set before the Boot scene loads, so random draws made during that load
        // follow it.
        UnityEngine.Random.InitState(seed);
        Host.LoadScene("Boot");
    }

    /// <summary>
    /// Runs one console line, writing what it prints to output; false when the program should
    /// end (quit, or the game quit).
    /// </summary>
    public static bool Command(string line, TextWriter output)
    {
        // A null separator splits on any whitespace, and RemoveEmptyEntries drops the empty words
        // that runs of spaces would leave. A blank line or one starting with "#" does nothing but
        // still reports whether the game has quit.
        string[] w = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0 || w[0].StartsWith("#"))
        {
            return !Host.QuitRequested;
        }
        try
        {
            switch (w[0])
            {
                case "wait":
                    Host.Run(Num(w, 1));
                    break;
                case "click":
                    // The optional third word picks among buttons with the same name, counting
                    // from 0; without it the first match is clicked.
                    Click(w[1], w.Length > 2 ? int.Parse(w[2]) : 0, output);
                    break;
                case "type":
                    // The text comes from the trimmed line, not from w, so the spacing inside it
                    // is kept: "type Name a  b" types "a  b".
                    Type(w[1], Rest(line.Trim()), output);
                    break;
                case "key":
                    // The key is held for the given seconds and then released, while press gives a
                    // single press and one frame.
                    KeyCode key = Key(w[1]);
                    Host.SetKey(key, true);
                    Host.Run(Num(w, 2));
                    Host.SetKey(key, false);
                    break;
                case "press":
                    Host.PressKey(Key(w[1]));
                    Host.Step();
                    break;
                case "drag":
                    Drag(Num(w, 1), Num(w, 2), Num(w, 3), output);
                    break;
                case "show":
                    Show(output);
                    break;
                case "quit":
                    return false;
                default:
                    output.WriteLine("error: unknown command '" + w[0] + "'");
                    break;
            }
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
        {
            // Only parse and argument errors land here. A missing word gives
            // IndexOutOfRangeException, and an unknown key name makes Enum.Parse throw
            // ArgumentException. Other exceptions reach Main.
            output.WriteLine("error: bad command '" + line.Trim() + "' (" + e.Message + ")");
        }
        // A command can make the game quit, and this then ends the program.
        return !Host.QuitRequested;
    }

    /// <summary>
    /// The line less its first two words (the text typed).
    /// </summary>
    static string Rest(string line)
    {
        // Each pass skips one word and the whitespace after it. With fewer than three words the
        // result is "".
        for (int word = 0; word < 2; word++)
        {
            int i = 0;
            while (i < line.Length && !char.IsWhiteSpace(line[i]))
            {
                i++;
            }
            line = line.Substring(i).TrimStart();
        }
        return line;
    }

    static float Num(string[] w, int i)
    {
        return float.Parse(w[i], Inv);
    }

    static KeyCode Key(string name)
    {
        return (KeyCode)Enum.Parse(typeof(KeyCode), name, true);
    }

    /// <summary>
    /// Every active object of the scene, depth first in scene order.
    /// </summary>
    static IEnumerable<GameObject> Active()
    {
        // Roots and children are pushed in reverse so they pop in scene order. An inactive object
        // is skipped with its whole subtree, because its children are never pushed.
        Stack<Transform> todo = new Stack<Transform>();
        List<GameObject> roots = Host.SceneRoots();
        for (int i = roots.Count - 1; i >= 0; i--)
        {
            todo.Push(roots[i].transform);
        }
        while (todo.Count > 0)
        {
            Transform t = todo.Pop();
            if (t == null || !t.gameObject.activeSelf)
            {
                continue;
            }
            yield return t.gameObject;
            for (int i = t.childCount - 1; i >= 0; i--)
            {
                todo.Push(t.GetChild(i));
            }
        }
    }

    public static bool Named(GameObject go, string name)
    {
        // Instantiated copies carry a "(Clone)" suffix, so either name matches.
        return go.name == name || go.name == name + "(Clone)";
    }

    /// <summary>
    /// Invokes the n-th active button of that name (from 0, in scene order).
    /// </summary>
    static void Click(string name, int n, TextWriter output)
    {
        foreach (GameObject go in Active())
        {
            Button b = go.GetComponent<Button>();
            // The postfix decrement counts down over matching buttons. For n = 1, the first match
            // tests 1 == 0 and fails, leaving n at 0, and the second match is clicked.
            if (b != null && Named(go, name) && n-- == 0)
            {
                // A disabled match ends the search with an error and does not move on to a later
                // button.
                if (!b.interactable)
                {
                    output.WriteLine("error: button '" + name + "' is not interactable");
                    return;
                }
                b.onClick.Invoke();
                return;
            }
        }
        output.WriteLine("error: no active button '" + name + "'");
    }

    /// <summary>
    /// Types into an input field: its text, then value-changed and end-edit.
    /// </summary>
    static void Type(string name, string text, TextWriter output)
    {
        foreach (GameObject go in Active())
        {
            InputField f = go.GetComponent<InputField>();
            if (f != null && Named(go, name))
            {
                // The text is set before both events fire, so a listener that reads the field sees
                // the new value.
                f.text = text;
                f.onValueChanged.Invoke(text);
                f.onEndEdit.Invoke(text);
                return;
            }
        }
        output.WriteLine("error: no active input field '" + name + "'");
    }

    /// <summary>
    /// A touch on the HUD: down at the screen centre, moved by (dx, dy) pixels, held for the
    /// given seconds (a move event each frame), then up.
    /// </summary>
    static void Drag(float dx, float dy, float seconds, TextWriter output)
    {
        MainGame hud = MainGame.m_MainGame;
        if (hud == null || !hud.gameObject.activeInHierarchy)
        {
            output.WriteLine("error: drag needs the round's HUD on screen");
            return;
        }
        Vector3 centre = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
        // The touch starts at the centre, and the later move events all report the same offset
        // from it.
        Host.mousePosition = centre;
        hud.onTouchEnter();
        Host.mousePosition = centre + new Vector3(dx, dy, 0);
        hud.onTouchMove();
        // Frames run at 60 a second, so 0.5 seconds gives 30 frames. The loop stops early if the
        // game quits. A move is sent only while the HUD is active, but the touch ends whenever the
        // HUD still exists.
        for (int f = (int)Math.Round(seconds * 60); f > 0 && !Host.QuitRequested; f--)
        {
            Host.Step();
            if (hud != null && hud.gameObject.activeInHierarchy)
            {
                hud.onTouchMove();
            }
        }
        if (hud != null)
        {
            hud.onTouchExit();
        }
    }

    /// <summary>
    /// Prints every active UI object carrying a Text, Image, Button, InputField or Slider: path,
    /// what it shows, colour.
    /// </summary>
    public static void Show(TextWriter output)
    {
        foreach (GameObject go in Active())
        {
            string line = Describe(go);
            if (line != null)
            {
                output.WriteLine(line);
            }
        }
    }

    static string Describe(GameObject go)
    {
        Button button = go.GetComponent<Button>();
        InputField field = go.GetComponent<InputField>();
        Slider slider = go.GetComponent<Slider>();
        Text text = go.GetComponent<Text>();
        Image image = go.GetComponent<Image>();
        // Objects with none of these components return null, so Show skips them.
        if (button == null && field == null && slider == null && text == null && image == null)
        {
            return null;
        }
        StringBuilder s = new StringBuilder(Path(go.transform)).Append(':');
        if (button != null)
        {
            s.Append(button.interactable ? " button" : " button(disabled)");
        }
        if (field != null)
        {
            s.Append(" input \"").Append(field.text).Append('"');
        }
        if (slider != null)
        {
            s.Append(" slider ").Append(slider.value.ToString("0.000", Inv));
        }
        if (text != null)
        {
            s.Append(" text \"").Append((text.text ?? "").Replace("\n", "\\n")).Append('"');
        }
        if (image != null)
        {
            s.Append(image.sprite != null ? " image " + image.sprite.name : " image");
        }
        // When an object has both a Text and an Image, the colour is taken from the Text.
        Graphic g = text != null ? (Graphic)text : image;
        if (g != null)
        {
            Color c = g.color;
            s.Append(" #").Append(Hex(c.r)).Append(Hex(c.g)).Append(Hex(c.b));
            // Alpha is printed only when it would not show as 1.00.
            if (c.a < 0.995f)
            {
                s.Append(" alpha ").Append(c.a.ToString("0.00", Inv));
            }
        }
        return s.ToString();
    }

    static string Hex(float v)
    {
        // The value is clamped to 0..1 and scaled. 0.5 gives 127.5, which Math.Round rounds to
        // even as 128, printed "80".
        return ((int)Math.Round(Math.Max(0, Math.Min(1, v)) * 255)).ToString("X2");
    }

    static string Path(Transform t)
    {
        // The path starts at the root, e.g. "Canvas/Panel/Button".
        return t.parent == null ? t.name : Path(t.parent) + "/" + t.name;
    }
}

public static class Program
{
    public static void Main()
    {
        // UTF-8 output lets show print non-Latin text, such as the Chinese names.
        Console.OutputEncoding = Encoding.UTF8;
        Game.Boot();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            try
            {
                if (!Game.Command(line, Console.Out))
                {
                    break;
                }
            }
            catch (Exception e)
            {
                // Any exception that Command does not catch is logged, and the loop goes on with
                // the next line.
                Console.Error.WriteLine("exception: " + e);
            }
        }
    }
}

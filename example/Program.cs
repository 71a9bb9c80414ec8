// The host's part, as Unity's player would play it: builds the scenes and prefabs, starts in Menu,
// reads one command a line from stdin, runs the loop and prints what is on screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using StandIn;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static partial class Game
{
    /// <summary>
    /// Reads one command per line until quit sets Host.Quit or stdin ends; an empty result prints
    /// nothing, so only show, usage errors and unknown commands produce output.
    /// </summary>
    static void Main()
    {
        Start();
        string line;
        while (!Host.Quit && (line = Console.ReadLine()) != null)
        {
            string output = Command(line);
            if (output.Length > 0) Console.WriteLine(output);
        }
    }

    /// <summary>A fresh game, in the Menu scene.</summary>
    public static void Start()
    {
        Host.Reset();
        Prefabs();
        Scenes();
        SceneManager.LoadScene("Menu");
        // Host.Step builds queued scene loads only at the end of a step, after the scripts have
        // run, so this step puts the Menu objects in place before the first command is read.
        Host.Step();
    }

    /// <summary>Runs one command line and returns what it prints.</summary>
    public static string Command(string line)
    {
        // Splitting drops repeated spaces, so a name with spaces, such as "Retour Menu", is
        // rebuilt by joining the words again.
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return "";
        string rest = string.Join(" ", words.Skip(1));
        try
        {
            switch (words[0])
            {
                // Host.Run turns seconds into 0.02 s steps, e.g. "wait 1" runs 50 steps and "wait
                // 0.001" rounds to none.
                case "wait": Host.Run(Number(words[1])); break;
                case "press": Host.Press(Enum.Parse<KeyCode>(words[1]), true); break;
                case "release": Host.Press(Enum.Parse<KeyCode>(words[1]), false); break;
                case "mouse": Host.Mouse(Number(words[1]), Number(words[2])); break;
                // The kind is the second word and the name is all the words after it, e.g.
                // "pointer enter Button_solo".
                case "pointer": Pointer(words[1], Named(string.Join(" ", words.Skip(2)))); break;
                case "click": Named(rest).GetComponent<Button>().onClick.Invoke(); break;
                // Only the second word names the input field; the words after it become its text.
                case "type": Named(words[1]).GetComponent<InputField>().text = string.Join(" ", words.Skip(2)); break;
                // The last two words are member and value and the name lies between, e.g. "set
                // Language Dropdown.value 1" gives the name "Language".
                case "set": Set(Named(string.Join(" ", words.Skip(1).SkipLast(2))), words[^2], words[^1]); break;
                case "load": SceneManager.LoadScene(rest); Host.Step(); break;
                case "room": Host.OpenRoom(words[1], int.Parse(words[2]), int.Parse(words[3])); break;
                case "player": Host.OtherPlayer(words[1] == "join"); break;
                // Without a name, each living active object is described on its own line, in the
                // order Host made them.
                case "show": return string.Join("\n", (rest.Length > 0 ? new[] { Named(rest) } : Host.Objects).Select(Describe));
                case "quit": Host.Quit = true; break;
                default: return "unknown command: " + words[0];
            }
        }
        catch (Exception e) when (e is ArgumentException || e is IndexOutOfRangeException || e is FormatException || e is KeyNotFoundException)
        {
            return "usage: " + e.Message;
        }
        catch (Exception e)
        {
            Debug.LogError(e);
        }
        return "";
    }

    static float Number(string text) { return float.Parse(text, CultureInfo.InvariantCulture); }

    static GameObject Named(string name)
    {
        return GameObject.Find(name) ?? throw new KeyNotFoundException("nothing named '" + name + "' is on screen");
    }

    /// <summary>
    /// One event object goes to every matching handler on the target; a kind other than enter,
    /// exit, down or up throws as soon as a component is checked.
    /// </summary>
    static void Pointer(string kind, GameObject target)
    {
        var data = new PointerEventData();
        foreach (var handler in target.GetComponents<Component>())
        {
            if (kind == "enter") (handler as IPointerEnterHandler)?.OnPointerEnter(data);
            else if (kind == "exit") (handler as IPointerExitHandler)?.OnPointerExit(data);
            else if (kind == "down") (handler as IPointerDownHandler)?.OnPointerDown(data);
            else if (kind == "up") (handler as IPointerUpHandler)?.OnPointerUp(data);
            else throw new ArgumentException("pointer enter|exit|down|up NAME");
        }
    }

    // What the inspector does: set a component's field or property, e.g. "Dropdown.value 1".
    static void Set(GameObject target, string member, string value)
    {
        string[] parts = member.Split('.');
        object component = target.GetComponents<Component>().FirstOrDefault(c => c.GetType().Name == parts[0])
            ?? throw new KeyNotFoundException(target.name + " has no " + parts[0]);
        // position is a property, not a field, so it is set here before the field lookup;
        // "Transform.position 3,-2" puts the object at (3, -2, 0).
        if (component is Transform && parts[1] == "position")
        {
            float[] xy = value.Split(',').Select(Number).ToArray();
            target.transform.position = new Vector3(xy[0], xy[1], 0f);
            return;
        }
        // GetField by name alone finds only public fields, and Convert.ChangeType turns the text
        // into the field's type, e.g. "1" into an int.
        var field = component.GetType().GetField(parts[1]) ?? throw new KeyNotFoundException(parts[0] + " has no field " + parts[1]);
        field.SetValue(component, Convert.ChangeType(value, field.FieldType, CultureInfo.InvariantCulture));
    }

    static string Describe(GameObject g)
    {
        // The line starts with the name and world position, and each component that shows
        // something adds a part.
        var seen = new List<string> { g.name + " " + g.transform.position };
        float angle = g.transform.rotation.eulerAngles.z;
        if (angle != 0f) seen.Add("rotation " + angle.ToString("0"));
        foreach (var c in g.GetComponents<Component>())
        {
            switch (c)
            {
                case Text t: seen.Add("text \"" + t.text.Replace("\n", "\\n") + "\" " + ColorName(t.color)); break;
                case TextMeshProUGUI t: seen.Add("text \"" + t.text + "\""); break;
                case InputField f: seen.Add("input \"" + f.text + "\""); break;
                case Dropdown d: seen.Add("dropdown " + d.value + " [" + string.Join(", ", d.options.Select(o => o.text)) + "]"); break;
                case Image i:
                    seen.Add("image " + (i.enabled ? "shown" : "hidden") + (i.sprite != null ? " " + i.sprite.name : "")
                        + " fill " + i.fillAmount.ToString("0.###", CultureInfo.InvariantCulture) + " " + ColorName(i.color));
                    break;
                case SpriteRenderer s: if (s.flipX) seen.Add("flipX"); if (s.flipY) seen.Add("flipY"); break;
                case Animator a:
                    // Only the speed, mort and opened floats are read, each shown only when not
                    // zero, e.g. "animator normal speed=5"; Trim drops the trailing space left
                    // when there is neither a controller nor a float.
                    seen.Add(("animator " + a.runtimeAnimatorController?.name + string.Concat(new[] { "speed", "mort", "opened" }
                        .Where(p => a.GetFloat(p) != 0f).Select(p => " " + p + "=" + a.GetFloat(p).ToString(CultureInfo.InvariantCulture)))).Trim());
                    break;
                case AudioSource a: if (a.isPlaying) seen.Add("playing " + a.clip?.name); break;
                case Camera cam: if (cam.enabled) seen.Add("camera"); break;
            }
        }
        return string.Join("  ", seen);
    }

    static string ColorName(Color c)
    {
        // Colours compare exactly, so one slightly off a named colour prints as its rgba
        // components.
        if (c == Color.white) return "white";
        if (c == Color.black) return "black";
        if (c == Color.red) return "red";
        if (c == Color.green) return "green";
        if (c == Color.clear) return "clear";
        return "rgba(" + c.r + ", " + c.g + ", " + c.b + ", " + c.a + ")";
    }
}

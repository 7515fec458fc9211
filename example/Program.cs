// The host's part of Monstreasure: stands in for Unity's player. It builds each scene in code (Scenes.cs),
// runs frames, and takes a player's actions from standard input, one a line (see README.md).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Game seconds that each simulated frame advances. Main runs one frame after every command and
    /// after every scene load, and wait counts down by this step, so "wait 1" runs about twenty
    /// frames.
    /// </summary>
    const float FrameSeconds = 0.05f;

    /// <summary>
    /// Reads option pairs and opens the Menu scene. It then handles one command per input line
    /// until quit or end of input: each command is echoed, run and followed by one frame, and then
    /// any scene change it asked for is applied.
    /// </summary>
    public static int Main(string[] args)
    {
        // Arguments are read in pairs, so a final flag without a value is ignored and an unknown
        // flag is skipped together with its value. For example, --seed 7 --data out seeds the
        // random generator with 7 and sets the data folder to the full path of out.
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--data")
            {
                Application.persistentDataPath = Path.GetFullPath(args[i + 1]);
            }
            else if (args[i] == "--seed")
            {
                UnityEngine.Random.InitState(int.Parse(args[i + 1]));
            }
        }
        Scenes.Load("Menu");
        // One frame runs before the first command is read, so the Menu objects have already been
        // through a frame when input starts.
        UnityHost.Frame(FrameSeconds);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            List<string> words = Split(line);
            // Blank lines and lines whose first word begins with # are skipped with no echo and no
            // frame.
            if (words.Count == 0 || words[0].StartsWith("#"))
            {
                continue;
            }
            // The trimmed line is echoed with a "> " prefix to mark where that command's own
            // output begins.
            Console.WriteLine("> " + line.Trim());
            if (words[0] == "quit")
            {
                break;
            }
            // An exception from a command is printed with its stack trace, and the loop goes on.
            // An example is the index error from "click" given without a name.
            try
            {
                Run(words);
            }
            catch (Exception e)
            {
                Console.WriteLine("! " + e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
            }
            UnityHost.Frame(FrameSeconds);
            string scene = UnityHost.RequestedScene;
            if (scene != null)
            {
                // The request is cleared before loading, so a request made during the load or its
                // first frame is left for the check after the next command.
                UnityHost.RequestedScene = null;
                Scenes.Load(scene);
                UnityHost.Frame(FrameSeconds);
            }
        }
        UnityHost.UnloadScene();
        return 0;
    }

    /// <summary>
    /// Dispatches on the first word. Arguments are read by position without count checks, so a
    /// missing one throws and Main reports it.
    /// </summary>
    static void Run(List<string> words)
    {
        switch (words[0])
        {
            case "click":
                GameObject clicked = Find(words[1]);
                Button button = clicked?.GetComponent<Button>();
                // When Find returns null it has already printed its own message, and none of these
                // branches applies.
                if (clicked != null && button == null)
                {
                    Console.WriteLine("! no button on " + words[1]);
                }
                else if (button != null && !button.interactable)
                {
                    Console.WriteLine("! " + words[1] + " is not interactable");
                }
                else if (button != null)
                {
                    // The click listeners are invoked directly; unlike drag, no pointer event is
                    // built.
                    button.onClick.Invoke();
                }
                break;
            case "type":
                GameObject field = Find(words[1]);
                // Words after the name are joined with single spaces, so unquoted runs of spaces
                // collapse: type Nickname Big  Slime sets "Big Slime", while "Big  Slime" in
                // quotes keeps both spaces.
                string text = string.Join(" ", words.Skip(2));
                if (field?.GetComponent<TMP_InputField>() != null)
                {
                    field.GetComponent<TMP_InputField>().text = text;
                }
                else if (field?.GetComponent<TextMeshProUGUI>() != null)
                {
                    field.GetComponent<TextMeshProUGUI>().text = text;
                }
                else
                {
                    Console.WriteLine("! no text field " + words[1]);
                }
                break;
            case "drag":
                Drag(Find(words[1]), words.Count > 2 ? Find(words[2]) : null);
                break;
            case "slider":
                // Unlike click and type, a missing object or component here throws, and Main
                // prints it. The number is parsed with the invariant culture, so 0.5 needs a dot.
                Find(words[1]).GetComponent<Slider>().value = float.Parse(words[2], CultureInfo.InvariantCulture);
                break;
            case "toggle":
                Find(words[1]).GetComponent<Toggle>().isOn = words[2] == "on";
                break;
            case "wait":
                // Game time runs five times faster than the clock, which still gives work on other threads time to end.
                for (float t = float.Parse(words[1], CultureInfo.InvariantCulture); t > 0 && UnityHost.RequestedScene == null; t -= FrameSeconds)
                {
                    // Each step sleeps 10 ms and runs one frame. The loop also stops early once a
                    // scene is requested, so Main loads it next instead of waiting on in the old
                    // scene.
                    System.Threading.Thread.Sleep(10);
                    UnityHost.Frame(FrameSeconds);
                }
                break;
            case "focus":
                UnityHost.SendToAll("OnApplicationFocus", words[1] == "on");
                break;
            case "pause":
                UnityHost.SendToAll("OnApplicationPause", words[1] == "on");
                break;
            case "show":
                Show();
                break;
            default:
                Console.WriteLine("! unknown command " + words[0] + " (click, type, drag, slider, toggle, wait, focus, pause, show, quit)");
                break;
        }
    }

    // As Unity's EventSystem: begin and drag reach the dragged object's enabled handlers,
    // the drop goes to the first object from the target upwards that handles it, then the drag ends.
    static void Drag(GameObject dragged, GameObject target)
    {
        if (dragged == null)
        {
            return;
        }
        PointerEventData data = new PointerEventData();
        // pointerDrag holds the dragged object only if it has at least one enabled drag handler;
        // otherwise drop handlers find null there.
        data.pointerDrag = Handlers<IDragHandler>(dragged).Count > 0 ? dragged : null;
        // The pointer sits at the target's world position, or at the origin when there is no
        // target.
        data.position = target != null ? (Vector2)target.transform.position : Vector2.zero;
        // Handlers are looked up again for every phase, so one disabled by an earlier phase is
        // skipped in later ones.
        Handlers<IBeginDragHandler>(dragged).ForEach(h => h.OnBeginDrag(data));
        Handlers<IDragHandler>(dragged).ForEach(h => h.OnDrag(data));
        // Walks from the target up through its parents. Only the first object with enabled drop
        // handlers gets the drop, delivered to all of its handlers in component order. Without a
        // target no drop happens, but the drag still begins and ends.
        for (Transform t = target != null ? target.transform : null; t != null; t = t.parent)
        {
            List<IDropHandler> drops = Handlers<IDropHandler>(t.gameObject);
            if (drops.Count > 0)
            {
                drops.ForEach(h => h.OnDrop(data));
                break;
            }
        }
        Handlers<IEndDragHandler>(dragged).ForEach(h => h.OnEndDrag(data));
    }

    static List<T> Handlers<T>(GameObject gameObject)
    {
        // Components that are Behaviours count only while enabled; any other component matching T
        // is always kept.
        return gameObject.GetComponents<T>().Where(h => !(h is Behaviour b) || b.enabled).ToList();
    }

    /// <summary>
    /// Splits on spaces outside double quotes. Quote marks are dropped and may sit inside a word,
    /// so ab"c d"e gives the single word abc de; "" gives an empty word, and a missing closing
    /// quote runs to the end of the line.
    /// </summary>
    static List<string> Split(string line)
    {
        List<string> words = new List<string>();
        StringBuilder word = null;
        bool quoted = false;
        foreach (char c in line.Trim())
        {
            if (c == '"')
            {
                quoted = !quoted;
                word = word ?? new StringBuilder();
            }
            else if (c == ' ' && !quoted)
            {
                // Repeated spaces add no empty words, because word is already null after the first
                // one.
                if (word != null)
                {
                    words.Add(word.ToString());
                }
                word = null;
            }
            else
            {
                word = (word ?? new StringBuilder()).Append(c);
            }
        }
        if (word != null)
        {
            words.Add(word.ToString());
        }
        return words;
    }

    // NAME, or NAME#N for the Nth active object of that name, in the order 'show' lists them.
    static GameObject Find(string name)
    {
        int n = 1;
        int hash = name.LastIndexOf('#');
        // hash > 0 keeps a leading # as part of the name. Slot#3 becomes name Slot with n = 3, and
        // a name without a # looks for the first match.
        if (hash > 0 && int.TryParse(name.Substring(hash + 1), out n))
        {
            name = name.Substring(0, hash);
        }
        List<GameObject> found = new List<GameObject>();
        foreach (GameObject root in UnityHost.Roots.ToList())
        {
            // Matches are collected depth first over active objects only, parents before children,
            // which is the same pre-order that show uses.
            Walk(root, (g, depth) =>
            {
                if (g.name == name)
                {
                    found.Add(g);
                }
            }, 0);
        }
        if (found.Count < n)
        {
            Console.WriteLine("! no object " + name + (n > 1 ? "#" + n : ""));
            return null;
        }
        return found[n - 1];
    }

    /// <summary>
    /// Visits a node before its children, and the children in index order. An inactive object cuts
    /// off its whole subtree. The depth is handed to the visitor, which Find ignores.
    /// </summary>
    static void Walk(GameObject gameObject, Action<GameObject, int> visit, int depth)
    {
        if (!gameObject.activeInHierarchy)
        {
            return;
        }
        visit(gameObject, depth);
        for (int i = 0; i < gameObject.transform.childCount; i++)
        {
            Walk(gameObject.transform.GetChild(i).gameObject, visit, depth + 1);
        }
    }

    // Prints every active object that shows something, or holds something that does, indented by depth.
    static void Show()
    {
        Console.WriteLine("== " + Scenes.Current + " ==");
        List<string> lines = new List<string>();
        foreach (GameObject root in UnityHost.Roots.ToList())
        {
            Show(root, 0, lines);
        }
        lines.ForEach(Console.WriteLine);
    }

    /// <summary>
    /// Returns whether this object or any descendant printed a line. Its own line is inserted at
    /// the position recorded before its children were added. A parent that only holds shown
    /// children, such as Settings in the menu, therefore still appears above them, with no colon.
    /// </summary>
    static bool Show(GameObject g, int depth, List<string> lines)
    {
        if (!g.activeInHierarchy)
        {
            return false;
        }
        List<string> parts = new List<string>();
        TextMeshProUGUI text = g.GetComponent<TextMeshProUGUI>();
        // Texts and images count only while enabled; input fields, buttons, sliders and toggles
        // are listed whatever their enabled state.
        if (text != null && text.enabled)
        {
            // Newlines become " | " so each object stays on one line, and a null text prints as
            // empty quotes.
            parts.Add("\"" + text.text?.Replace("\n", " | ") + "\"");
        }
        TMP_InputField input = g.GetComponent<TMP_InputField>();
        if (input != null)
        {
            parts.Add("input \"" + input.text + "\"");
        }
        Button button = g.GetComponent<Button>();
        if (button != null)
        {
            parts.Add(button.interactable ? "[button]" : "[button, not interactable]");
        }
        Slider slider = g.GetComponent<Slider>();
        if (slider != null)
        {
            parts.Add(string.Format(CultureInfo.InvariantCulture, "slider {0:0.##} ({1:0.##}..{2:0.##})", slider.value, slider.minValue, slider.maxValue));
        }
        Toggle toggle = g.GetComponent<Toggle>();
        if (toggle != null)
        {
            parts.Add(toggle.isOn ? "[x]" : "[ ]");
        }
        Image image = g.GetComponent<Image>();
        if (image != null && image.enabled)
        {
            Vector2 at = g.GetComponent<RectTransform>().anchoredPosition;
            // The anchored position is added only when it isn't the origin, rounded to whole
            // units. BoxSlot5 at (60, -60) prints " at (60, -60)", and BoxSlot0 prints no
            // position.
            parts.Add(string.Format(CultureInfo.InvariantCulture, "image ({0:0.##}, {1:0.##}, {2:0.##})", image.color.r, image.color.g, image.color.b)
                + (at.x != 0 || at.y != 0 ? string.Format(CultureInfo.InvariantCulture, " at ({0:0}, {1:0})", at.x, at.y) : ""));
        }
        RawImage raw = g.GetComponent<RawImage>();
        if (raw != null && raw.enabled)
        {
            parts.Add("highlight");
        }
        int index = lines.Count;
        bool shown = parts.Count > 0;
        for (int i = 0; i < g.transform.childCount; i++)
        {
            shown |= Show(g.transform.GetChild(i).gameObject, depth + 1, lines);
        }
        if (shown)
        {
            lines.Insert(index, new string(' ', depth * 2) + g.name + (parts.Count > 0 ? ": " + string.Join(" ", parts) : ""));
        }
        return shown;
    }
}

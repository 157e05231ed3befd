/*
 * Drives the engine from standard input: Main sets up the menu scene, then reads one command per
 * line until input ends and prints each result line, turning any exception into an "Exception:"
 * line so the loop keeps going. Each command names objects by slash paths that start at a scene
 * root and can use a sibling index where names repeat; show writes paths in the same form. Every
 * input command first checks that its objects are active and that an EventSystem exists, sends the
 * input, and then runs one frame so that listeners' effects are visible to the next show.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The start: does the engine's part. It registers the scenes, loads the menu and turns typed
/// commands into taps, drags, keys, messages and frames, printing every log line as it happens.
/// </summary>
public static class Player
{
    public static void Main()
    {
        // The invariant culture makes the float in wait parse with "." and makes printed numbers,
        // such as camera positions, look the same on every machine.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // The handler is attached before Start, so log lines from the first scene load and its
        // first frame are printed too.
        Engine.Logged += Console.WriteLine;
        Start();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            try
            {
                foreach (var output in Execute(line)) Console.WriteLine(output);
            }
            catch (Exception e)
            {
                // When a call reached its target through reflection, the TargetInvocationException
                // only wraps the real error, so the inner exception is printed instead.
                Console.WriteLine("Exception: " + (e is TargetInvocationException ? e.InnerException : e));
            }
        }
    }

    public static void Start()
    {
        // The engine is reset before the scenes are registered, so Start can be called again to
        // begin from a fresh menu.
        Engine.Reset();
        Scenes.Register();
        Engine.LoadScene(0);
        // One frame runs before the first command is read, so the menu has had an update by then.
        Engine.RunFrame();
    }

    /// <summary>Runs one command line; paths holding spaces are written in double quotes.</summary>
    public static IEnumerable<string> Execute(string line)
    {
        // Each match is either a double-quoted run, taken without its quotes, or a run of
        // non-space characters. For example, tap "UI/Worlds/Sequence/World 1/UnlockAll" gives two
        // arguments.
        var args = Regex.Matches(line, "\"([^\"]*)\"|(\\S+)").Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Value).ToArray();
        if (args.Length == 0) return new string[0];
        // Missing arguments reach the handlers as null; Tap and Drag turn a null path into an
        // empty one.
        string Arg(int i) => args.Length > i ? args[i] : null;
        switch (args[0])
        {
            case "show": return Show(Arg(1));
            case "tap": return new[] { Tap(Arg(1)) };
            case "drag": return new[] { Drag(Arg(1), Arg(2)) };
            case "key": return new[] { Key(Arg(1)) };
            case "send": return new[] { Send(Arg(1), Arg(2), Arg(3)) };
            // With no argument, wait runs one second. A non-number throws, and Main prints the
            // exception.
            case "wait": Engine.Run(float.Parse(Arg(1) ?? "1", CultureInfo.InvariantCulture)); return new string[0];
            default: return new[] { "Commands: show [PATH], tap PATH, drag PATH PATH, key NAME, send PATH METHOD [ARG], wait SECONDS" };
        }
    }

    /// <summary>A segment is a child's name, or its index where names repeat.</summary>
    public static GameObject Find(string path)
    {
        // Leading and trailing slashes are dropped. The first segment must name a root, and the
        // first root with that name is used.
        var parts = path.Trim('/').Split('/');
        var t = Engine.Roots.FirstOrDefault(r => r.name == parts[0])?.transform;
        foreach (var part in parts.Skip(1))
        {
            if (t == null) return null;
            var named = t.Find(part);
            // A name is tried first, and a number is read as an index only when no child has that
            // name. So in "UI/Worlds/Sequence/World 1/Levels/3" the segment "3" finds the level
            // button named "3", which sits at index 2.
            t = named != null ? named : int.TryParse(part, out int i) && i >= 0 && i < t.childCount ? t.GetChild(i) : null;
        }
        // The result is null for an unknown root, a missing name or an index out of range.
        return t == null ? null : t.gameObject;
    }

    public static string PathOf(GameObject g)
    {
        var t = g.transform;
        if (t.parent == null) return g.name;
        // An index replaces the name only when a sibling shares that name. Roots are always
        // written by name.
        bool repeated = t.parent.Cast<Transform>().Count(c => c.name == g.name) > 1;
        return PathOf(t.parent.gameObject) + "/" + (repeated ? t.GetSiblingIndex().ToString() : g.name);
    }

    public static IEnumerable<string> Show(string path = null)
    {
        // The walk is depth-first, with a parent listed before its children. An inactive object is
        // skipped together with its whole subtree.
        IEnumerable<GameObject> Tree(GameObject g) =>
            g.activeInHierarchy ? new[] { g }.Concat(g.transform.Cast<Transform>().SelectMany(c => Tree(c.gameObject))) : new GameObject[0];
        // An unknown path prints nothing instead of an error.
        var start = path == null ? Engine.Roots : new[] { Find(path) }.Where(g => g != null);
        return start.SelectMany(Tree).Select(g => PathOf(g) + Describe(g)).ToList();
    }

    static string Describe(GameObject g)
    {
        var parts = new List<string>();
        // Newlines are escaped so that each object stays on one output line.
        if (g.GetComponent<Text>() is Text text && text.text != "") parts.Add("\"" + text.text.Replace("\n", "\\n") + "\"");
        if (g.GetComponent<Toggle>() is Toggle toggle) parts.Add(toggle.isOn ? "[on]" : "[off]");
        if (g.GetComponent<Button>() is Button button) parts.Add(button.interactable ? "[button]" : "[button off]");
        if (g.GetComponent<SequenceElementScript>() is SequenceElementScript tile) parts.Add("id " + tile.id);
        if (g.GetComponent<SequenceContainer>() is SequenceContainer slot && slot.isTarget) parts.Add("needs " + slot.neededId);
        if (g.GetComponent<InfluenceElement>() is InfluenceElement element) parts.Add(element.isOn ? "lit" : "dark");
        if (g.GetComponent<Camera>()) parts.Add("at " + g.transform.position);
        // Describe returns an empty string when there is nothing to report; otherwise it adds a
        // leading space to separate the details from the path.
        return parts.Count == 0 ? "" : " " + string.Join(" ", parts);
    }

    static string Check(GameObject g, string path)
    {
        // The object is checked before the EventSystem. The result is null when input may go
        // ahead, or otherwise the message to print.
        if (g == null || !g.activeInHierarchy) return "No active object " + path;
        if (UnityEngine.Object.FindObjectOfType<EventSystem>() == null) return "No EventSystem: input ignored";
        return null;
    }

    public static string Tap(string path)
    {
        var g = Find(path ?? "");
        var problem = Check(g, path);
        if (problem != null) return problem;
        string result = "Tapped " + path;
        // A Button wins over a Toggle on the same object. A button that is not interactable gets
        // no click but still reports why.
        if (g.GetComponent<Button>() is Button button)
        {
            if (button.interactable) button.onClick.Invoke();
            else result = path + " is not interactable";
        }
        else if (g.GetComponent<Toggle>() is Toggle toggle) toggle.isOn = !toggle.isOn;
        else result = path + " has no Button or Toggle";
        // The frame runs even when nothing was invoked.
        Engine.RunFrame();
        return result;
    }

    static T Handler<T>(GameObject g) where T : class
    {
        // The search climbs from the object through its ancestors, and the nearest component that
        // implements T receives the event.
        for (var t = g.transform; t != null; t = t.parent)
            if (t.GetComponent<T>() is T handler) return handler;
        return null;
    }

    /// <summary>Pointer down on the first, enter on the second, up on the first, exit on the second.</summary>
    public static string Drag(string from, string to)
    {
        GameObject a = Find(from ?? ""), b = Find(to ?? "");
        // Both paths are checked before any event is sent, so one bad path sends nothing at all.
        var problem = Check(a, from) ?? Check(b, to);
        if (problem != null) return problem;
        var data = new PointerEventData();
        // One shared PointerEventData with default fields goes to all four calls, and a missing
        // handler is skipped.
        Handler<IPointerDownHandler>(a)?.OnPointerDown(data);
        Handler<IPointerEnterHandler>(b)?.OnPointerEnter(data);
        Handler<IPointerUpHandler>(a)?.OnPointerUp(data);
        Handler<IPointerExitHandler>(b)?.OnPointerExit(data);
        Engine.RunFrame();
        return "Dragged " + from + " to " + to;
    }

    /// <summary>The key is down for one frame, then up the next.</summary>
    public static string Key(string name)
    {
        // The name is matched without regard to case, so "escape" gives KeyCode.Escape.
        if (!Enum.TryParse(name, true, out KeyCode key)) return "No key " + name;
        if (UnityEngine.Object.FindObjectOfType<EventSystem>() == null) return "No EventSystem: input ignored";
        Input.down.Add(key);
        Engine.RunFrame();
        // Each set is cleared after its frame, so the key reads as down in exactly one frame and
        // as up in exactly the next.
        Input.down.Clear();
        Input.up.Add(key);
        Engine.RunFrame();
        Input.up.Clear();
        return "Pressed " + key;
    }

    /// <summary>What an animation event does: SendMessage, with an optional argument.</summary>
    public static string Send(string path, string method, string argument = null)
    {
        var g = Find(path ?? "");
        if (g == null) return "No object " + path;
        object value = argument;
        // bool is tried before int: "true" is sent as a bool, "5" as an int, anything else as its
        // string, and a missing argument as null.
        if (bool.TryParse(argument, out bool b)) value = b;
        else if (int.TryParse(argument, out int i)) value = i;
        g.SendMessage(method, value);
        Engine.RunFrame();
        return "Sent " + method + " to " + path;
    }
}

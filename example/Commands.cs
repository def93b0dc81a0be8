// The typed commands: wait, click, tap, doubletap, drag and state, run on the engine stand-in.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Commands
{
    /// <summary>
    /// Commands advance the engine in steps of this length, so "wait 1" runs Math.Round(1 /
    /// FrameTime) = 60 frames.
    /// </summary>
    public const float FrameTime = 1f / 60f;
    static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;

    public static void Run(string line, TextWriter output)
    {
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#")) return;
        bool pointed = words[0] == "click" || words[0] == "tap" || words[0] == "doubletap";
        Vector2? point = pointed && words.Length > 1 ? Point(words) : null;
        // Null unless every argument parses as an invariant float: "drag 2 0 0.5" gives {2, 0,
        // 0.5} and "drag 2 x 1" gives null. A command with no arguments gives an empty array,
        // which fails every length guard below.
        float[] numbers = words.Skip(1).All(w => float.TryParse(w, NumberStyles.Float, Invariant, out _))
            ? words.Skip(1).Select(w => float.Parse(w, Invariant)).ToArray() : null;
        switch (words[0])
        {
            case "wait" when numbers?.Length == 1:
                Wait(numbers[0]);
                return;
            case "state" when words.Length == 1:
                output.Write(State());
                return;
            case "drag" when numbers?.Length == 3:
                Drag(numbers[0], numbers[1], numbers[2]);
                return;
            // Press and release need a frame each: Frame notes the collider under the pointer when
            // the button first goes down, and sends OnMouseUpAsButton only if a later frame sees
            // the release over that same collider.
            case "click" when point != null:
                Engine.MousePosition = point.Value;
                Engine.MousePressed = true;
                Engine.Frame(FrameTime);
                Engine.MousePressed = false;
                Engine.Frame(FrameTime);
                return;
            case "tap" when point != null:
                Tap(point.Value, 1);
                return;
            case "doubletap" when point != null:
                // The second tap carries tapCount 2, so a double tap takes four frames.
                Tap(point.Value, 1);
                Tap(point.Value, 2);
                return;
        }
        // A pointed command with arguments reaches this only when Point found nothing, e.g. "click
        // Foo" with no active object named Foo.
        if (pointed && words.Length > 1)
            Console.Error.WriteLine("no object: " + string.Join(" ", words.Skip(1)));
        else
            Console.Error.WriteLine("unknown command: " + line);
    }

    static void Wait(float seconds)
    {
        // Because of the rounding, "wait 0.01" still runs one frame (0.6 rounds to 1), and a zero
        // or negative time runs none.
        for (int i = (int)Math.Round(seconds / FrameTime); i > 0; i--) Engine.Frame(FrameTime);
    }

    // A pixel given as X Y, or the screen point of the active object of that name.
    static Vector2? Point(string[] words)
    {
        // Only exactly two numbers make a pixel. Anything else, even three numbers, is joined back
        // into a name, so "tap Main Camera" finds the object "Main Camera".
        if (words.Length == 3 && float.TryParse(words[1], NumberStyles.Float, Invariant, out float x) && float.TryParse(words[2], NumberStyles.Float, Invariant, out float y))
            return new Vector2(x, y);
        GameObject target = GameObject.Find(string.Join(" ", words.Skip(1)));
        return target == null ? null : Screen(target.transform.position);
    }

    static Vector2 Screen(Vector3 position)
    {
        Vector3 v = Camera.main.WorldToViewportPoint(position);
        return new Vector2(v.x * UnityEngine.Screen.width, v.y * UnityEngine.Screen.height);
    }

    static void Touch(TouchPhase phase, Vector2 position, Vector2 delta, int tapCount)
    {
        // Frame copies Engine.Touches into Input.touches and clears the list at its end, so each
        // touch lasts exactly one frame.
        Engine.Touches.Add(new Touch { phase = phase, position = position, deltaPosition = delta, deltaTime = FrameTime, tapCount = tapCount });
        Engine.Frame(FrameTime);
    }

    static void Tap(Vector2 position, int tapCount)
    {
        Touch(TouchPhase.Began, position, Vector2.zero, tapCount);
        Touch(TouchPhase.Ended, position, Vector2.zero, tapCount);
    }

    static void Drag(float dx, float dy, float seconds)
    {
        // A drag starts at the middle of the width and a quarter of the height. "drag 2 0 0.5"
        // gives 30 Moved frames and ends 60 pixels to the right, or 32 frames once Began and Ended
        // are counted.
        var position = new Vector2(UnityEngine.Screen.width / 2f, UnityEngine.Screen.height / 4f);
        Touch(TouchPhase.Began, position, Vector2.zero, 1);
        for (int i = (int)Math.Round(seconds / FrameTime); i > 0; i--)
        {
            position = new Vector2(position.x + dx, position.y + dy);
            Touch(TouchPhase.Moved, position, new Vector2(dx, dy), 1);
        }
        Touch(TouchPhase.Ended, position, Vector2.zero, 1);
    }

    public static string State()
    {
        var text = new StringWriter(Invariant);
        Camera camera = Camera.main;
        text.WriteLine(FormattableString.Invariant($"level {Application.loadedLevel} timeScale {Time.timeScale:0.###} camera {camera?.transform.position} fov {camera?.fieldOfView:0.##}"));
        foreach (GameObject root in Engine.Roots()) Describe(root.transform, 0, text);
        return text.ToString();
    }

    static void Describe(Transform t, int depth, TextWriter text)
    {
        GameObject o = t.gameObject;
        // An inactive object hides its whole subtree, even children that are active themselves.
        if (!o.activeSelf) return;
        text.Write(new string(' ', depth * 2) + o.name + " [" + o.tag + "] " + t.position);
        // A z above 0 means the point is in front of the camera; points behind it get no screen
        // position.
        if (Camera.main != null && Camera.main.WorldToViewportPoint(t.position).z > 0) text.Write(" screen " + Screen(t.position));
        foreach (Component c in o.GetComponents<Component>())
        {
            if (c is Renderer r) text.Write(" Renderer{" + r.material.color + "}");
            else if (c is AudioSource a) text.Write(" AudioSource{" + a.clip?.name + (a.isPlaying ? " playing" : " stopped") + "}");
            else if (c.GetType().Assembly == typeof(Player).Assembly) text.Write(" " + c.GetType().Name + "{" + Members(c) + "}");
        }
        text.WriteLine();
        for (int i = 0; i < t.childCount; i++) Describe(t.GetChild(i), depth + 1, text);
    }

    // Public properties, and public number, bool and string fields, of a game script.
    static string Members(Component c)
    {
        // Only members declared in the game's assembly are listed, so inherited engine members
        // such as enabled stay out. Indexers are skipped because they cannot be read without an
        // index.
        var values = c.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
            .Where(p => p.DeclaringType.Assembly == typeof(Player).Assembly && p.GetIndexParameters().Length == 0)
            .Select(p => p.Name + "=" + Format(p.GetValue(c)))
            .Concat(c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)
                .Where(f => f.DeclaringType.Assembly == typeof(Player).Assembly && (f.FieldType.IsPrimitive || f.FieldType == typeof(string)))
                .Select(f => f.Name + "=" + Format(f.GetValue(c))));
        return string.Join(" ", values);
    }

    /// <summary>
    /// Floats print with up to three decimals, so 0.33333 shows as 0.333 and 2 shows as 2.
    /// </summary>
    static string Format(object value) => value is float f ? f.ToString("0.###", Invariant) : Convert.ToString(value, Invariant);
}

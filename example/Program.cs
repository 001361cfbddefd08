// The start: one game client. Runs frames and, between them, the typed commands (see README).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using EZData;
using UnityEngine;

/// <summary>
/// Runs the game loop on the main thread. A background thread only queues typed lines, and the main
/// thread runs each command or, when idle, an empty frame.
/// </summary>
public static class Program
{
    /// <summary>
    /// Shared between the reader thread and the main loop, which both lock on the queue itself.
    /// inputClosed is set once the console reaches end of input.
    /// </summary>
    static readonly Queue<string> lines = new Queue<string>();
    static bool inputClosed;

    public static void Main(string[] args)
    {
        // With the invariant culture, the plain float.Parse calls in Run read "0.5" with a dot on
        // any machine.
        Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
        Game.Start(Game.ReadSettings(args));
        new Thread(delegate()
        {
            string line;
            while ((line = Console.ReadLine()) != null) lock (lines) lines.Enqueue(line);
            inputClosed = true;
        }) { IsBackground = true }.Start();
        while (true)
        {
            string line = null;
            lock (lines) if (lines.Count > 0) line = lines.Dequeue();
            if (line == null)
            {
                // The loop ends only after input is closed and every queued line has run, or when
                // a command returns false. A failing command prints "! " and its message, and the
                // loop goes on.
                if (inputClosed) break;
                Engine.Run(0f);
                continue;
            }
            try
            {
                if (!Run(line.Trim())) break;
            }
            catch (Exception e)
            {
                Console.WriteLine("! " + e.Message);
            }
        }
        Engine.Quit();
    }

    /// <summary>One typed command; false on quit.</summary>
    public static bool Run(string line)
    {
        // Splits on spaces and drops empty words. Blank lines and lines starting with "#" are
        // skipped without echo.
        string[] w = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0 || w[0].StartsWith("#")) return true;
        Console.WriteLine("> " + line);
        switch (w[0])
        {
            case "quit":
                return false;
            case "wait":
                Engine.Run(float.Parse(w[1]));
                break;
            // "key W" presses W for a zero-length step; "hold W 2" presses it for 2 seconds. A
            // further frame follows the release so the release is seen.
            case "key":
            case "hold":
                var key = (KeyCode)Enum.Parse(typeof(KeyCode), w[1]);
                Input.Press(key);
                Engine.Run(w[0] == "hold" ? float.Parse(w[2]) : 0f);
                Input.Release(key);
                Engine.Run(0f);
                break;
            case "mouse":
                // Each axis gets one tenth of the pointer's movement for a single frame. Moving
                // from (100,100) to (200,150) gives Mouse X 10 and Mouse Y 5, and both are then
                // reset to 0.
                var to = new Vector3(float.Parse(w[1]), float.Parse(w[2]), 0f);
                Input.SetAxis("Mouse X", (to.x - Input.mousePosition.x) * 0.1f);
                Input.SetAxis("Mouse Y", (to.y - Input.mousePosition.y) * 0.1f);
                Input.mousePosition = to;
                Engine.Run(0f);
                Input.SetAxis("Mouse X", 0f);
                Input.SetAxis("Mouse Y", 0f);
                break;
            case "load":
                int level;
                // A number loads the scene by index; anything else loads it by name.
                if (int.TryParse(w[1], out level)) Application.LoadLevel(level);
                else Application.LoadLevel(w[1]);
                Engine.Run(0f);
                break;
            case "click":
            {
                // For "click A.B.M", the path is resolved up to B and B's public method M is
                // invoked with no arguments.
                object target = Resolve(w[1], true);
                string method = w[1].Substring(w[1].LastIndexOf('.') + 1);
                target.GetType().GetMethod(method).Invoke(target, null);
                Engine.Run(0f);
                break;
            }
            case "set":
            {
                object target = Resolve(w[1], true);
                PropertyInfo p = target.GetType().GetProperty(w[1].Substring(w[1].LastIndexOf('.') + 1));
                // Everything after the path is joined with single spaces and converted to the
                // property's type with the invariant culture.
                p.SetValue(target, Convert.ChangeType(string.Join(" ", w.Skip(2).ToArray()), p.PropertyType, CultureInfo.InvariantCulture), null);
                Engine.Run(0f);
                break;
            }
            case "send":
                Send(GameObject.Find(w[1]), w[2], w.Skip(3).ToArray());
                Engine.Run(0f);
                break;
            case "show":
                Show(w.Length > 1 ? w[1] : null);
                break;
            case "units":
                foreach (Unit u in Unit.list)
                    Console.WriteLine("{0} owner={1} faction={2} health={3:F0}/{4} shields={5:F0}/{6} at {7}", u.name,
                        u.photonPlayer != null ? u.photonPlayer.name : "-", u.faction, u.currentHealth, u.baseHealth,
                        u.currentShields, u.baseShields, u.transform.position);
                break;
            default:
                Console.WriteLine("! unknown command " + w[0]);
                break;
        }
        return true;
    }

    /// <summary>
    /// The root data context of the NguiRootContext found in the scene, which Garage adds to Core.
    /// </summary>
    static Context Root { get { return ((NguiRootContext)UnityEngine.Object.FindObjectOfType(typeof(NguiRootContext))).Context; } }

    /// <summary>Walks a dotted path of properties (and list indices) from the root context.</summary>
    static object Resolve(string path, bool skipLast)
    {
        object at = Root;
        string[] parts = path.Split('.');
        // A numeric part calls the indexer, anything else reads a property: "A.2.B" reads A, then
        // Item[2], then B. With skipLast, the walk stops before B.
        foreach (string part in skipLast ? parts.Take(parts.Length - 1) : parts)
        {
            int index;
            at = int.TryParse(part, out index) ? at.GetType().GetProperty("Item").GetValue(at, new object[] { index }) : at.GetType().GetProperty(part).GetValue(at, null);
        }
        return at;
    }

    /// <summary>An NGUI button's message to a GameObject: the first component method of that name and argument count.</summary>
    static void Send(GameObject go, string method, string[] args)
    {
        // Tries the components in the order GetComponents returns them. Within each component, the
        // search climbs from the most derived type up to MonoBehaviour, so private methods
        // declared in base classes are found too.
        foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
            for (Type t = mb.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
                if (m == null) continue;
                // A Vector2 argument is written as "x,y"; any other argument is converted to its
                // parameter's type.
                object[] values = m.GetParameters().Select((p, i) => p.ParameterType == typeof(Vector2)
                    ? new Vector2(float.Parse(args[i].Split(',')[0]), float.Parse(args[i].Split(',')[1]))
                    : Convert.ChangeType(args[i], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
                object result = m.Invoke(mb, values);
                // A method that returns an IEnumerator is started as a coroutine on the same
                // component.
                if (result is System.Collections.IEnumerator) mb.StartCoroutine((System.Collections.IEnumerator)result);
                return;
            }
        Console.WriteLine("! no " + method + " on " + go.name);
    }

    /// <summary>Prints the screen: each visible panel (or the one named) with its values.</summary>
    static void Show(string path)
    {
        // With no path, only reference-type values that aren't strings are printed as blocks, and
        // those hidden by Visible or empty by Count are skipped. Every other value is printed as
        // name = value.
        object root = path == null ? Root : Resolve(path, false);
        foreach (PropertyInfo p in root.GetType().GetProperties())
        {
            // Indexers and properties whose names end in "Property" are never printed.
            if (p.GetIndexParameters().Length > 0 || p.Name.EndsWith("Property")) continue;
            object value = p.GetValue(root, null);
            if (path == null && value != null && !(value is string) && !value.GetType().IsValueType)
            {
                PropertyInfo visible = value.GetType().GetProperty("Visible");
                int count = value.GetType().GetProperty("Count") != null ? (int)value.GetType().GetProperty("Count").GetValue(value, null) : -1;
                // Since && binds first, a value is skipped when Visible exists and is false, or
                // when Count is 0. A value without Count has count -1 and is not skipped by it.
                if (visible != null && !(bool)visible.GetValue(value, null) || count == 0) continue;
                Console.WriteLine(p.Name + ":");
                Print("  ", value);
            }
            else Console.WriteLine(p.Name + " = " + Format(value));
        }
    }

    /// <summary>
    /// A list prints each item under its index, two spaces deeper. Any other value prints on one
    /// line as name=value pairs separated by two spaces.
    /// </summary>
    static void Print(string indent, object context)
    {
        PropertyInfo count = context.GetType().GetProperty("Count");
        if (count != null)
        {
            for (int i = 0; i < (int)count.GetValue(context, null); i++)
            {
                Console.WriteLine(indent + i + ":");
                Print(indent + "  ", context.GetType().GetProperty("Item").GetValue(context, new object[] { i }));
            }
            return;
        }
        var values = context.GetType().GetProperties().Where(p => p.GetIndexParameters().Length == 0 && !p.Name.EndsWith("Property"))
            .Select(p => p.Name + "=" + Format(p.GetValue(context, null)));
        Console.WriteLine(indent + string.Join("  ", values.ToArray()));
    }

    static string Format(object value)
    {
        // Only red, green and white are printed by name; other colours use ToString, and null
        // prints as "-".
        if (value is Color) return ((Color)value) == Color.red ? "red" : ((Color)value) == Color.green ? "green" : ((Color)value) == Color.white ? "white" : value.ToString();
        return value == null ? "-" : value.ToString();
    }
}

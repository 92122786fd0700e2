/*
 * Runs one typed command line against the running game and prints the outcome to standard output.
 * Execute splits the line into a command word and its arguments and dispatches to a handler. Click
 * and Set find a component type by name and then call a parameterless method or write a public
 * field by reflection. Key and touch hand input to Engine and UICamera. Status builds a text
 * report from every active scene object and, once a match exists, from InPlayManager. Any
 * exception from a handler is caught and printed, so one bad line does not stop the commands that
 * follow it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using UnityEngine;

/// <summary>
/// The typed commands: a player's taps and keys, and a look at the screen.
///   wait SECONDS | click Type.Method | key NAME down|up | touch X Y | scene NAME | set Type.field VALUE | status
/// </summary>
public static class Commands
{
    /// <summary>
    /// The invariant culture keeps numbers independent of the machine's locale: "wait 0.5" always
    /// parses as half a second, and status always prints "." as the decimal separator.
    /// </summary>
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

    public static void Execute(string line)
    {
        line = line.Trim();
        Console.WriteLine("> " + line);
        // The line splits at its first space: "key Space down" gives cmd "key", rest "Space down"
        // and args ["Space", "down"]. "status" has no space, so rest is "" and args is empty.
        int space = line.IndexOf(' ');
        string cmd = space < 0 ? line : line.Substring(0, space);
        string rest = space < 0 ? "" : line.Substring(space + 1).Trim();
        string[] args = rest.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

        try
        {
            switch (cmd)
            {
                // wait and scene use the whole rest, so a scene name with spaces such as "2. Game"
                // stays in one piece. An empty or malformed number throws, and the catch below
                // reports it.
                case "wait": Engine.Run(float.Parse(rest, Inv)); break;
                case "click": Click(rest); break;
                case "key": Key(args); break;
                case "touch": Touch(args); break;
                case "scene": Engine.LoadScene(rest); break;
                case "set": Set(args); break;
                case "status": Console.Write(Status()); break;
                default: Console.WriteLine("[host] unknown command: " + cmd); break;
            }
        }
        catch (Exception e)
        {
            // Click calls the method through MethodInfo.Invoke, which wraps whatever the method
            // throws. Unwrapping the exception reports the game's own exception type and message.
            if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            Console.WriteLine("[host] " + cmd + " failed: " + e.GetType().Name + ": " + e.Message);
            Console.WriteLine(e.StackTrace);
        }
    }

    /// <summary>The type of that name in the game or the engine stand-in (NGUI included).</summary>
    public static Type FindType(string name)
    {
        // The game's assembly is searched first, then GameObject's, then this host's, and the
        // first match wins.
        foreach (Assembly a in new[] { typeof(InPlayManager).Assembly, typeof(GameObject).Assembly, typeof(Commands).Assembly })
        {
            // Each assembly is tried with the bare name and then with a "UnityEngine." prefix, so
            // "Camera" also resolves.
            Type t = a.GetType(name) ?? a.GetType("UnityEngine." + name);
            if (t != null) return t;
        }
        return null;
    }

    /// <summary>The first live component of the type whose object is active in the hierarchy (a Behaviour also enabled).</summary>
    public static Component FindActive(Type type)
    {
        // This returns the first match in Engine.SceneObjects order, so when several instances
        // qualify, that order decides which one is used.
        foreach (GameObject go in Engine.SceneObjects)
        {
            if (go == null || !go.activeInHierarchy) continue;
            Component c = go.GetComponent(type);
            if (c == null) continue;
            if (c is Behaviour b && !b.enabled) continue;
            return c;
        }
        return null;
    }

    static void Click(string target)
    {
        // The split happens at the last dot, so "A.B.Method" splits into type "A.B" and method
        // "Method". A dot at position 0, or no dot at all, is rejected.
        int dot = target.LastIndexOf('.');
        if (dot <= 0) { Console.WriteLine("[host] click needs Type.Method"); return; }
        string typeName = target.Substring(0, dot), methodName = target.Substring(dot + 1);

        Type type = FindType(typeName);
        if (type == null) { Console.WriteLine("[host] no type " + typeName); return; }

        MethodInfo method = null;
        // The search walks up the base types with DeclaredOnly, which also finds private methods
        // declared in a base class. The nearest parameterless declaration wins.
        for (Type t = type; t != null && method == null; t = t.BaseType)
            method = t.GetMethod(methodName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly,
                null, Type.EmptyTypes, null);
        if (method == null) { Console.WriteLine("[host] " + typeName + " has no method " + methodName + "()"); return; }

        // The method comes from the named type, but it is invoked on the first active, enabled
        // component that FindActive returns for that type.
        Component c = FindActive(type);
        if (c == null) { Console.WriteLine("[host] no active " + typeName + " on screen"); return; }
        method.Invoke(c, null);
    }

    /// <summary>A debug flag or setting, as the editor's inspector sets it: the field on every live component of the type.</summary>
    static void Set(string[] args)
    {
        // Exactly two arguments are required, so VALUE cannot contain spaces.
        int dot = args.Length == 2 ? args[0].LastIndexOf('.') : -1;
        if (dot <= 0) { Console.WriteLine("[host] usage: set Type.field VALUE"); return; }
        Type type = FindType(args[0].Substring(0, dot));
        // Type.GetField(string) sees only public fields.
        FieldInfo field = type == null ? null : type.GetField(args[0].Substring(dot + 1));
        if (field == null) { Console.WriteLine("[host] no field " + args[0]); return; }
        // The value is converted once, so every component receives the same converted value. If
        // the conversion throws, no field has been written yet.
        object value = Convert.ChangeType(args[1], field.FieldType, Inv);
        // Unlike Click, this walks every scene object regardless of whether it is active and sets
        // the field on each one that carries the type.
        foreach (GameObject go in Engine.SceneObjects)
        {
            Component c = go.GetComponent(type);
            if (c != null) field.SetValue(c, value);
        }
    }

    static void Key(string[] args)
    {
        // "down" and "up" must be lowercase, but the key name is matched case-insensitively, so
        // "key space down" works.
        if (args.Length != 2 || (args[1] != "down" && args[1] != "up")) { Console.WriteLine("[host] usage: key NAME down|up"); return; }
        KeyCode key;
        if (!Enum.TryParse(args[0], true, out key)) { Console.WriteLine("[host] no key " + args[0]); return; }
        Engine.SetKey(key, args[1] == "down");
    }

    static void Touch(string[] args)
    {
        if (args.Length != 2) { Console.WriteLine("[host] usage: touch X Y"); return; }
        // The pad keeps the touch it got on press, so the same object is moved, never replaced.
        if (UICamera.currentTouch == null) UICamera.currentTouch = new UICamera.MouseOrTouch();
        // Only the position changes here. The existing touch object, or a newly created one, keeps
        // its other state.
        UICamera.currentTouch.pos = new Vector2(float.Parse(args[0], Inv), float.Parse(args[1], Inv));
    }

    // ---------------------------------------------------------------- status

    // The debug views' markers: the grid's are counted by their PotentialFloator; the landing point is a "Cube",
    // the pass receiver mark a "Quad".
    static readonly string[] debugMarkers = { "Open Direction Cube", "Least Weight Point", "Debug Destination Ball", "Cube", "Quad" };

    /// <summary>
    /// The report comes in a fixed order: a time line, then screen roots, labels, sprites and debug
    /// marker counts, then the play section when a match exists.
    /// </summary>
    public static string Status()
    {
        StringBuilder sb = new StringBuilder();
        sb.AppendLine(string.Format(Inv, "[status] scene \"{0}\"  time {1:0.00}  real {2:0.00}  timeScale {3}",
            Engine.LoadedScene, Time.time, Time.realtimeSinceStartup, Time.timeScale));

        List<string> roots = new List<string>();
        List<string> labels = new List<string>();
        List<string> sprites = new List<string>();
        SortedDictionary<string, int> debug = new SortedDictionary<string, int>();
        foreach (GameObject go in Engine.SceneObjects)
        {
            if (go == null || !go.activeInHierarchy) continue;
            string n = go.name;
            // An object counts as under the UI when its root carries a UICamera. In "2. Game" that
            // root is UIRoot, so "root_Light", which sits at the scene root, is not listed.
            bool underUI = go.transform.root.GetComponent<UICamera>() != null;
            if (n.StartsWith("UI_") || (underUI && (n.StartsWith("root_") || n.StartsWith("alaram_") || n.Contains("PopUp"))))
                roots.Add(n);

            // PotentialFloator is checked before the name, so an object that carries one counts as
            // "zone weight" even when it is named "Cube".
            string marker = go.GetComponent<PotentialFloator>() != null ? "zone weight" : Array.IndexOf(debugMarkers, n) >= 0 ? n : null;
            // Each marker is counted per name, so three active "Cube" objects print "debug Cube
            // x3", sorted by marker name.
            if (marker != null) debug[marker] = (debug.TryGetValue(marker, out int k) ? k : 0) + 1;

            UILabel label = go.GetComponent<UILabel>();
            if (label != null && label.enabled) labels.Add(n + " = \"" + label.text + "\"");
            GUIText guiText = go.GetComponent<GUIText>();
            if (guiText != null && guiText.enabled) labels.Add(n + " = \"" + guiText.text + "\"");

            UIButton button = go.GetComponent<UIButton>();
            UISprite sprite = go.GetComponent<UISprite>();
            // A UIButton takes precedence: an object with both a button and a sprite shows the
            // button's normalSprite. A disabled sprite is still listed, marked "(hidden)".
            if (button != null) sprites.Add(n + (string.IsNullOrEmpty(button.normalSprite) ? "" : " = " + button.normalSprite));
            else if (sprite != null)
                sprites.Add(n + (string.IsNullOrEmpty(sprite.spriteName) ? "" : " = " + sprite.spriteName) + (sprite.enabled ? "" : " (hidden)"));
        }
        sb.AppendLine("  screen: " + (roots.Count > 0 ? string.Join(", ", roots) : "-"));
        foreach (string l in labels) sb.AppendLine("  label " + l);
        if (sprites.Count > 0) sb.AppendLine("  sprites: " + string.Join(", ", sprites));
        foreach (KeyValuePair<string, int> d in debug) sb.AppendLine("  debug " + d.Key + " x" + d.Value);

        InPlayManager inPlay = InPlayManager.Instnace;
        // The play section appears only while InPlayManager.Instnace exists and has a ball
        // assigned.
        if (inPlay != null && inPlay.ball != null)
        {
            BasketBall ball = inPlay.ball;
            sb.AppendLine(string.Format("  play {0}, user team {1}", inPlay.playState, inPlay.userTeamID));
            sb.AppendLine("  camera at " + V(inPlay.gameViewCamera.transform.position) + " facing " + V(inPlay.gameViewCamera.transform.forward) + (inPlay.gameViewCamera.isFollow ? ", following the ball" : ""));
            sb.AppendLine(string.Format("  ball {0} at {1}, owner {2}", ball.state, V(ball.transform.position),
                inPlay.ballOwner != null ? inPlay.ballOwner.name : "none"));
            foreach (PlayerInfo p in inPlay.player)
            {
                if (p == null) continue;
                AISystem ai = p.aiSystem;
                string state = ai != null && ai.currentState != null ? ai.currentState.GetType().Name : "-";
                // The player name is padded to 14 columns and the team to 10, so the rows line up.
                // The state column shows the class name of the AI's current state, or "-".
                sb.AppendLine(string.Format("  {0,-14} {1,-10} {2} {3}{4}{5}", p.name, p.teamID, V(p.transform.position), state,
                    p.havingBall ? " ball" : "", p.curUserInput ? " USER" : ""));
            }
        }
        return sb.ToString();
    }

    static string V(Vector3 v)
    {
        return string.Format(Inv, "({0:0.00}, {1:0.00}, {2:0.00})", v.x, v.y, v.z);
    }
}

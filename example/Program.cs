/*
 * Drives the game from standard input. Main starts EngineHost for a platform, builds the scene
 * with GameScene.Build, runs one frame, then passes each line to Execute. Find and Matches address
 * objects by the end of their slash-separated path. Call reaches any public field or method of the
 * game's types by reflection, and Value converts each text argument to the parameter's type. A
 * failing command prints its message and the loop goes on.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Plays Unity's part: builds the scene, then runs the frame loop on the player's commands, one a
/// line, until the input ends.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        // "--platform" takes the next argument as a RuntimePlatform name, matched
        // case-insensitively, so "--platform android" gives RuntimePlatform.Android. Without the
        // flag, LinuxPlayer is used.
        int i = Array.IndexOf(args, "--platform");
        EngineHost.Begin(i >= 0 ? (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), args[i + 1], true) : RuntimePlatform.LinuxPlayer);
        GameScene.Build();
        EngineHost.Frame();
        string line;
        // Reading stops at end of input or when EngineHost reports a quit request, and End runs in
        // both cases.
        while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
        {
            try
            {
                Execute(line);
            }
            catch (Exception e)
            {
                // Reflection's Invoke wraps a called method's own exception in
                // TargetInvocationException, so the inner message is printed instead of the
                // wrapper's.
                Console.WriteLine("Error: " + (e is TargetInvocationException ? e.InnerException : e).Message);
            }
        }
        EngineHost.End();
        return 0;
    }

    /// <summary>Runs one command and then a frame (wait runs its frames, show none).</summary>
    public static void Execute(string line)
    {
        // At most three words are split off, and the third keeps any further spaces, so "type Pin
        // 12 34" gives w[2] = "12 34". rest holds everything after the command word.
        string[] w = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return;
        string rest = line.Trim().Substring(w[0].Length).Trim();
        switch (w[0])
        {
            case "click":
                GameObject target = Find(rest);
                Button button = target.GetComponent<Button>();
                // A Button's onClick listeners are invoked directly. An object without a Button
                // instead gets OnPointerClick on each IPointerClickHandler component.
                if (button != null) button.onClick.Invoke();
                else foreach (IPointerClickHandler h in target.GetComponents<IPointerClickHandler>()) h.OnPointerClick(new PointerEventData());
                break;
            case "type":
                Find(w[1]).GetComponent<InputField>().text = w.Length > 2 ? w[2] : "";
                break;
            case "key":
                EngineHost.KeyDown((KeyCode)Enum.Parse(typeof(KeyCode), w[1], true));
                break;
            case "mouse":
                EngineHost.MouseDown(Number(w[1]), Number(w[2]));
                break;
            case "axis":
                // The axis name may contain spaces, so the value is taken after the last space:
                // "axis Mouse X 0.5" sets axis "Mouse X" to 0.5.
                EngineHost.SetAxis(rest.Substring(0, rest.LastIndexOf(' ')), Number(rest.Substring(rest.LastIndexOf(' ') + 1)));
                break;
            case "wait":
                EngineHost.Run(Number(w[1]));
                return;
            case "call":
                Call(w[1], w.Length > 2 ? w[2] : "");
                break;
            case "show":
                // With no argument, only active root objects are listed. With one, every active
                // object whose path ends with it is listed, each followed by its active subtree.
                foreach (GameObject go in EngineHost.LiveObjects().Where(g => g.activeInHierarchy && (rest.Length == 0 ? g.transform.parent == null : Matches(g, rest))).ToArray()) Show(go.transform);
                return;
            default:
                // An unknown command runs no frame.
                Console.WriteLine("Unknown command: " + w[0]);
                return;
        }
        EngineHost.Frame();
    }

    static float Number(string s)
    {
        // Invariant culture makes "0.5" parse the same under any system locale.
        return float.Parse(s, CultureInfo.InvariantCulture);
    }

    static string Path(Transform t)
    {
        // An object named Text under Buy under ShopItemButton gives "ShopItemButton/Buy/Text".
        return t.parent == null ? t.name : Path(t.parent) + "/" + t.name;
    }

    /// <summary>An object's name or the end of its path; "#N" picks the Nth of several.</summary>
    static bool Matches(GameObject go, string name)
    {
        // The added slashes match whole names only: "/Canvas/MainMenu" does not end with "/Menu",
        // while "Canvas/MenuPanel" and "MenuPanel" both match "/Canvas/MenuPanel".
        return ("/" + Path(go.transform)).EndsWith("/" + name);
    }

    public static GameObject Find(string name)
    {
        string[] parts = name.Split('#');
        GameObject[] found = EngineHost.LiveObjects().Where(g => g.activeInHierarchy && Matches(g, parts[0])).ToArray();
        // "Close#2" picks the second active match in LiveObjects order; without "#" the first is
        // used. If there are fewer matches than n, an ArgumentException is thrown, which Main
        // prints.
        int n = parts.Length > 1 ? int.Parse(parts[1]) : 1;
        if (found.Length < n) throw new ArgumentException("No active object " + name);
        return found[n - 1];
    }

    /// <summary>
    /// A public call that other game code would make, or a public field it sets: static, or on the
    /// scene's instance. Parameters left out take their defaults.
    /// </summary>
    static void Call(string what, string rest)
    {
        int dot = what.LastIndexOf('.');
        // The split is at the last dot, so a namespace stays in the type name.
        // "Multiplayer.Users.ChangeTop" looks up Multiplayer.Users in the assembly holding ShopUI
        // and throws if that type is absent.
        Type type = typeof(ShopUI).Assembly.GetType(what.Substring(0, dot), true);
        string name = what.Substring(dot + 1);
        // Arguments are split on single spaces, so no argument can contain a space.
        string[] args = rest.Length == 0 ? new string[0] : rest.Split(' ');
        FieldInfo field = type.GetField(name);
        // A field wins over a method of the same name. Otherwise the first overload with at least
        // as many parameters as there are arguments, all extra ones optional, is chosen.
        MethodInfo m = field != null ? null : type.GetMethods().First(x => x.Name == name && x.GetParameters().Length >= args.Length && x.GetParameters().Skip(args.Length).All(p => p.HasDefaultValue));
        object target = null;
        if (!(field != null ? field.IsStatic : m.IsStatic))
        {
            // Instance members run on the object from a static Instance or inst member, or else on
            // the first scene object of that type. For example, Users.Instance supplies the target
            // for ChangeTop.
            MemberInfo instance = type.GetMember("Instance").Concat(type.GetMember("inst")).FirstOrDefault();
            target = instance is PropertyInfo p ? p.GetValue(null) : instance is FieldInfo f ? f.GetValue(null) : null;
            target = target ?? UnityEngine.Object.FindObjectOfType(type);
        }
        if (field != null)
        {
            // A field takes only the first argument.
            field.SetValue(target, Value(args[0], field.FieldType));
            return;
        }
        ParameterInfo[] ps = m.GetParameters();
        // Type.Missing makes Invoke use the default value of each left-out optional parameter.
        object[] values = ps.Select((p, i) => i < args.Length ? Value(args[i], p.ParameterType) : Type.Missing).ToArray();
        object result = m.Invoke(target, values);
        // A non-void result is printed through ToString; GetCurrentPositionRealPlayer, for
        // example, prints the player's index.
        if (m.ReturnType != typeof(void)) Console.WriteLine(result);
    }

    /// <summary>An argument's text as the type it is given to: enums, TimeSpan, bool, numbers, text.</summary>
    static object Value(string text, Type type)
    {
        // Enum names are matched case-insensitively, so "day" gives Period.DAY.
        if (type.IsEnum) return Enum.Parse(type, text, true);
        if (type == typeof(TimeSpan)) return TimeSpan.Parse(text, CultureInfo.InvariantCulture);
        // ChangeType converts to strings, numbers and bool ("true" or "False") with invariant
        // formatting, and throws for types it cannot convert.
        return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
    }

    static void Show(Transform t)
    {
        // Position and angles are world values, not local ones.
        string s = Path(t) + " at " + t.position + " turn " + t.eulerAngles;
        if (t is RectTransform r) s += " size " + r.sizeDelta;
        foreach (Text text in t.GetComponents<Text>()) s += " text \"" + text.text.Replace("\n", "\\n") + "\"";
        // An image adds its colour, its sprite's name if it has one, "hidden" when disabled, and
        // its fill to two decimals only when the fill is below 1.
        foreach (Image image in t.GetComponents<Image>()) s += " image " + image.color + (image.sprite != null ? " " + image.sprite.name : "") + (image.enabled ? "" : " hidden") + (image.fillAmount < 1 ? " fill " + image.fillAmount.ToString("F2", CultureInfo.InvariantCulture) : "");
        foreach (Outline outline in t.GetComponents<Outline>()) s += outline.enabled ? " outline" : "";
        if (t.GetComponent<Button>() != null) s += " [button]";
        Console.WriteLine(s);
        // Children are copied to an array first. Only those active themselves are shown, since
        // their parent is already known to be active.
        foreach (Transform child in Enumerable.Range(0, t.childCount).Select(t.GetChild).ToArray())
        {
            if (child.gameObject.activeSelf) Show(child);
        }
    }
}

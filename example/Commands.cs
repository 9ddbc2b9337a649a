using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The player's part: one command a line (wait, click, tap, key, touch, enter, exit, background,
/// foreground, show, prefs, scene), each answered with the text it prints.
/// </summary>
public static class Commands
{
    /// <summary>
    /// Runs one command line and returns the text to print. A blank line or one whose first word
    /// starts with "#" prints nothing.
    /// </summary>
    public static string Run(string line)
    {
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#")) return "";
        // Everything after the first word, inner spaces kept, so names such as "John Tayler" reach
        // Find whole.
        string rest = words.Length > 1 ? line.Trim().Substring(words[0].Length).Trim() : "";
        try
        {
            switch (words[0])
            {
                case "wait": Host.Run(float.Parse(rest, CultureInfo.InvariantCulture)); return "";
                // The argument is whatever follows the Type.Method word, or null when nothing
                // does, which Click treats as zero values.
                case "click": return Click(words[1], words.Length > 2 ? rest.Substring(words[1].Length).Trim() : null);
                case "tap": return Tap(Find(rest).GetComponent<Button>() ?? throw new ArgumentException("'" + rest + "' has no Button"));
                case "key": Host.PressKey(Enum.Parse<KeyCode>(rest, true)); Host.Step(); Host.Step(); return "";
                case "touch":
                    Host.Touch(Enum.Parse<TouchPhase>(words[1], true), Number(words[2]), Number(words[3]));
                    Host.Step();
                    return "";
                case "enter":
                case "exit":
                    Host.Contact(Find(words[1]), Find(words[2]), words[0] == "enter");
                    Host.Step();
                    return "";
                case "background":
                case "foreground":
                    Host.ApplicationPause(words[0] == "background");
                    Host.Step();
                    return "";
                case "show": return Show(words.Length > 1 ? Find(rest) : null);
                case "prefs": return string.Join("\n", PlayerPrefs.All().OrderBy(p => p.Key).Select(p => p.Key + " = " + p.Value));
                case "scene": return Application.loadedLevelName;
                default: return "unknown command '" + words[0] + "' (wait, click, tap, key, touch, enter, exit, background, foreground, show, prefs, scene)";
            }
        }
        catch (Exception e) when (!(e is TargetInvocationException))
        {
            return "error: " + e.Message;
        }
    }

    /// <summary>
    /// The invariant culture makes "1.5" parse the same on every machine locale.
    /// </summary>
    static float Number(string text) { return float.Parse(text, CultureInfo.InvariantCulture); }

    static GameObject Find(string name)
    {
        return GameObject.Find(name) ?? throw new ArgumentException("no active object named '" + name + "'");
    }

    /// <summary>Touching a Button: its onClick with every listener, only while it is interactable.</summary>
    static string Tap(Button button)
    {
        // A Button that is not interactable runs none of its listeners.
        if (!button.interactable) return "'" + button.name + "' is not interactable";
        button.onClick.Invoke();
        Host.Step();
        return "";
    }

    /// <summary>
    /// What a Button's On Click does: the public method on the first active object holding that
    /// component, with the comma-separated values; a Transform or GameObject value names an active
    /// object.
    /// </summary>
    static string Click(string target, string argument)
    {
        // The split is at the last dot, so "SWS.splineMove.Stop" gives type "SWS.splineMove" and
        // method "Stop".
        int dot = target.LastIndexOf('.');
        if (dot < 0) return "error: click takes Type.Method";
        string typeName = target.Substring(0, dot), methodName = target.Substring(dot + 1);
        Type type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(typeName)).FirstOrDefault(t => t != null && typeof(Component).IsAssignableFrom(t));
        if (type == null) return "error: no component type '" + typeName + "'";
        string[] values = argument == null ? new string[0] : argument.Split(',').Select(v => v.Trim()).ToArray();
        // Picks the overload with the fewest parameters that takes every value and whose remaining
        // parameters are optional. With one value, F(int) wins over F(int, bool = true).
        // IsSpecialName keeps property accessors out.
        MethodInfo method = type.GetMethods(BindingFlags.Public | BindingFlags.Instance)
            .Where(m => m.Name == methodName && !m.IsSpecialName)
            .OrderBy(m => m.GetParameters().Length)
            .FirstOrDefault(m => m.GetParameters().Length >= values.Length && m.GetParameters().Skip(values.Length).All(p => p.IsOptional));
        if (method == null) return "error: " + typeName + " has no public method " + methodName + "(" + string.Join(", ", values.Select(v => "ARG")) + ")";
        UnityEngine.Object holder = UnityEngine.Object.FindObjectOfType(type);
        if (!holder) return "error: no active object holds " + typeName;
        // Missing trailing parameters take their defaults. GameObject and Transform values are
        // looked up by name. A value Convert.ChangeType cannot handle throws here and becomes an
        // error line in Run.
        object[] args = method.GetParameters().Select((p, i) => i >= values.Length ? p.DefaultValue
            : p.ParameterType == typeof(GameObject) ? Find(values[i])
            : p.ParameterType == typeof(Transform) ? Find(values[i]).transform
            : Convert.ChangeType(values[i], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
        // One frame follows the call whether it succeeds or throws.
        try
        {
            method.Invoke(holder, args);
        }
        catch (TargetInvocationException e)
        {
            Host.Step();
            return "error: " + e.InnerException.GetType().Name + ": " + e.InnerException.Message;
        }
        Host.Step();
        return "";
    }

    /// <summary>The active objects as an indented tree with each Text, Image fill, CanvasGroup alpha and Button state.</summary>
    static string Show(GameObject root)
    {
        var text = new StringBuilder();
        // A null root shows every root object.
        foreach (GameObject g in root ? new[] { root } : Host.Roots()) Show(g, 0, text);
        return text.ToString().TrimEnd();
    }

    static void Show(GameObject g, int depth, StringBuilder text)
    {
        // An inactive object hides its whole subtree.
        if (!g.activeInHierarchy) return;
        text.Append(new string(' ', depth * 2)).Append(g.name);
        foreach (Component c in g.GetComponents<Component>())
        {
            if (c is Text t) text.Append("  text=\"").Append(t.text).Append('"');
            // Two decimals, invariant, so 0.5 prints "0.50".
            if (c is Image i) text.Append("  fill=").Append(i.fillAmount.ToString("0.00", CultureInfo.InvariantCulture));
            if (c is CanvasGroup cg) text.Append("  alpha=").Append(cg.alpha.ToString("0.00", CultureInfo.InvariantCulture));
            if (c is Button b) text.Append("  interactable=").Append(b.interactable ? "true" : "false");
        }
        text.AppendLine();
        for (int n = 0; n < g.transform.childCount; n++) Show(g.transform.GetChild(n).gameObject, depth + 1, text);
    }
}

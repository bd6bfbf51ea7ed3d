// The start of the program: does the engine's part. It registers the scenes, the prefabs and the card
// library, opens the title scene, runs frames at the fixed step and carries out typed commands.
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using LitJson;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Host
{
    /// <summary>
    /// The object that got OnMouseDown from "press". "release" sends OnMouseUp to that same object
    /// and then clears it.
    /// </summary>
    static GameObject pressed;

    /// <summary>
    /// The order matters: reset the engine, seed the store (which builds through the engine),
    /// register the scenes, then open the title and run one frame.
    /// </summary>
    public static void Boot()
    {
        Engine.Reset();
        Cards.Seed();
        Scenes.Register();
        Engine.LoadScene("CrashTitle");
        Engine.Frame();
    }

    /// <summary>
    /// Runs commands from standard input until input ends or Run returns false on "quit".
    /// </summary>
    public static void Main()
    {
        Boot();
        string line;
        while ((line = Console.ReadLine()) != null)
            if (!Run(line)) break;
    }

    public static GameObject Find(string name)
    {
        return Seek(name) ?? throw new ArgumentException("no active object named " + name);
    }

    /// <summary>
    /// "name#n" picks the nth match, counting from 1, in root order and then depth-first. For
    /// example, "Text#2" gives the second. With all set, inactive objects count too. No match or
    /// too large an n gives null.
    /// </summary>
    static GameObject Seek(string name, bool all = false)
    {
        string[] nth = name.Split('#');
        return Engine.Roots().SelectMany(r => r.GetComponentsInChildren<Transform>(all)).Select(t => t.gameObject).Where(g => g.name == nth[0])
            .ElementAtOrDefault(nth.Length > 1 ? int.Parse(nth[1]) - 1 : 0);
    }

    public static bool Run(string line)
    {
        // Splits into at most three parts, so w[2] keeps any spaces: "type Chat hi there" sets the
        // text "hi there". A blank line returns without running a frame.
        string[] w = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return true;
        try
        {
            // Any exception is printed, using its inner exception when present, and one frame
            // still runs afterwards.
            switch (w[0])
            {
                case "quit": return false;
                case "click": Click(Find(w[1])); break;
                case "enter": Console.WriteLine(Hits(Find(w[1])) ? "pointer over " + w[1] : w[1] + " lets the pointer through"); break;
                case "type": Find(w[1]).GetComponent<InputField>().text = w.Length > 2 ? w[2] : ""; break;
                case "slide": Find(w[1]).GetComponent<Slider>().value = float.Parse(w[2], CultureInfo.InvariantCulture); break;
                case "key": Input.Press(Enum.Parse<KeyCode>(w[1], true)); break;
                case "press":
                    pressed = Find(w[1]);
                    Input.SetMouseButton(0, true);
                    Engine.SendMessage(pressed, "OnMouseDown");
                    break;
                case "release":
                    Input.SetMouseButton(0, false);
                    if (pressed) Engine.SendMessage(pressed, "OnMouseUp");
                    pressed = null;
                    break;
                // Only the first word of the rest is read as y.
                case "mouse": Input.mousePosition = new Vector3(Num(w[1]), Num(w[2].Split(' ')[0]), 0); break;
                case "wait":
                    // Runs frames until unscaled time passes start + seconds. The 1e-4 s slack
                    // keeps float rounding from adding one more frame.
                    for (float end = Time.unscaledTime + Num(w[1]) - 1e-4f; Time.unscaledTime < end;) Engine.Frame();
                    break;
                case "look": Look(); break;
                // "add" and "set" return before the frame at the end, as an unknown command does.
                case "add": (Seek(w[2]) ?? new GameObject(w[2])).AddComponent(Type(w[1])); return true;
                case "set": Set(w[1], w.Length > 2 ? w[2] : ""); return true;
                case "call": Call(w[1], w.Length > 2 ? w[2].Split(' ') : new string[0]); break;
                default: Console.WriteLine("unknown command: " + w[0]); return true;
            }
        }
        catch (Exception e)
        {
            Console.WriteLine((e.InnerException ?? e).Message);
        }
        Engine.Frame();
        return true;
    }

    static float Num(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    /// <summary>
    /// True when every raycast filter on g accepts the mouse position; an object with no filters
    /// always passes.
    /// </summary>
    static bool Hits(GameObject g)
    {
        return g.GetComponents<ICanvasRaycastFilter>().All(f => f.IsRaycastLocationValid(Input.mousePosition, Camera.main));
    }

    static void Click(GameObject g)
    {
        if (!Hits(g)) return;
        // Each click handler gets a fresh PointerEventData with nothing filled in.
        foreach (IPointerClickHandler h in g.GetComponents<IPointerClickHandler>()) h.OnPointerClick(new PointerEventData());
    }

    /// <summary>
    /// Prints Texts only while enabled; TextMeshes and InputFields are printed regardless.
    /// </summary>
    static void Look()
    {
        foreach (GameObject r in Engine.Roots())
        {
            foreach (Text t in r.GetComponentsInChildren<Text>()) if (t.enabled) Console.WriteLine(t.name + ": " + t.text);
            foreach (TextMesh t in r.GetComponentsInChildren<TextMesh>()) Console.WriteLine(t.name + ": " + t.text);
            foreach (InputField f in r.GetComponentsInChildren<InputField>()) Console.WriteLine(f.name + " [" + f.text + "]");
        }
    }

    static Type Type(string name)
    {
        // Returns the type from the first loaded assembly that defines this full name.
        return AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name)).FirstOrDefault(t => t != null)
            ?? throw new ArgumentException("no type named " + name);
    }

    /// <summary>
    /// Splits at the last dot into owner and member. The first component on a matching object
    /// (inactive included) that has the member wins. Otherwise the owner is taken as a type name
    /// and the member is used statically with a null target.
    /// </summary>
    static (object, MemberInfo) Member(string path, Func<Type, string, MemberInfo> pick)
    {
        int dot = path.LastIndexOf('.');
        string owner = path.Substring(0, dot), name = path.Substring(dot + 1);
        GameObject g = Seek(owner, true);
        if (g != null)
            foreach (Component c in g.GetComponents<Component>())
            {
                MemberInfo m = pick(c.GetType(), name);
                if (m != null) return (c, m);
            }
        Type st = Type(owner);
        return (null, pick(st, name) ?? throw new ArgumentException("no member " + path));
    }

    static void Set(string path, string value)
    {
        // Walks up the base types with DeclaredOnly, so private fields declared in base classes
        // are found too.
        var (target, m) = Member(path, (t, n) =>
        {
            for (; t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(n, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                if (f != null) return f;
            }
            return null;
        });
        var field = (FieldInfo)m;
        field.SetValue(target, Convert(value, field.FieldType));
    }

    static void Call(string path, string[] args)
    {
        // Only public methods count. Among same-named overloads, the one whose parameter count is
        // closest to the argument count wins; ties go to the first returned by GetMethods.
        var (target, m) = Member(path, (t, n) => t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public)
            .Where(x => x.Name == n).OrderBy(x => Math.Abs(x.GetParameters().Length - args.Length)).FirstOrDefault());
        var method = (MethodInfo)m;
        ParameterInfo[] ps = method.GetParameters();
        // Parameters beyond the given arguments get their DefaultValue, which is DBNull.Value when
        // none is declared.
        object[] pass = ps.Select((p, i) => i < args.Length ? Convert(args[i], p.ParameterType) : p.DefaultValue).ToArray();
        object r = method.Invoke(target, pass);
        // An IEnumerator result is started as a coroutine on the target. Other results print
        // directly if they are Unity objects, value types or strings, and as JSON otherwise.
        if (r is IEnumerator e && target is MonoBehaviour mb) mb.StartCoroutine(e);
        else if (r != null) Console.WriteLine(r is UnityEngine.Object || r is ValueType || r is string ? r : JsonMapper.ToJson(r));
    }

    static object Convert(string value, Type t)
    {
        // Anything starting with "{" goes to JSON whatever the target type, so this check comes
        // first.
        if (value.StartsWith("[{") || value.StartsWith("{")) return JsonMapper.ToObject(value, t);
        if (t == typeof(Vector3))
        {
            // "1,2" gives (1,2,0); for Color, "1,0,0" gives alpha 1.
            float[] v = value.Split(',').Select(Num).ToArray();
            return new Vector3(v[0], v[1], v.Length > 2 ? v[2] : 0);
        }
        if (t == typeof(Color))
        {
            float[] v = value.Split(',').Select(Num).ToArray();
            return new Color(v[0], v[1], v[2], v.Length > 3 ? v[3] : 1);
        }
        if (t.IsArray)
            return ToArray(value.Split(',', StringSplitOptions.RemoveEmptyEntries).Select(v => Convert(v, t.GetElementType())).ToArray(), t.GetElementType());
        if (t == typeof(string)) return value;
        if (t.IsEnum) return Enum.Parse(t, value, true);
        if (t == typeof(Texture2D)) return Engine.LoadAsset(value);
        if (t == typeof(AudioClip)) return Engine.LoadAsset(value);
        if (t == typeof(AssetBundle)) return new AssetBundle(value);
        if (t == typeof(PhysicMaterial)) return new PhysicMaterial { name = value };
        if (t == typeof(GameObject)) return Seek(value, true);
        if (typeof(Component).IsAssignableFrom(t)) return Seek(value, true).GetComponent(t);
        // The fallback parses with the invariant culture, so decimals use ".".
        return System.Convert.ChangeType(value, t, CultureInfo.InvariantCulture);
    }

    static Array ToArray(object[] items, Type element)
    {
        // Copies into an array of the element type, because the converted items arrive as
        // object[].
        Array a = Array.CreateInstance(element, items.Length);
        Array.Copy(items, a, items.Length);
        return a;
    }
}

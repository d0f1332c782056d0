// The start program: it does Unity's part and no more. It registers the two scenes, loads the title
// and runs the frame loop from commands read on standard input, one a line, printing what the game
// logs and what each command asks for.
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

static class Program
{
    static void Main()
    {
        // Script exceptions are logged as the stand-in logs them, in line with the rest.
        Console.SetError(Console.Out);
        // A working copy of the shipped save file, so a session never writes the shipped one.
        string data = Path.Combine(Path.GetTempPath(), "game-example-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Path.Combine(data, "Resources"));
        string save = Path.Combine(data, "Resources", "SaveData.txt");
        File.Copy(Path.Combine(AppContext.BaseDirectory, "Resources", "SaveData.txt"), save);
        Application.dataPath = data;
        Console.WriteLine("save file: " + save);

        Host.RegisterScene(0, Scenes.Title);
        Host.RegisterScene(1, Scenes.Game);
        Host.LoadScene(0);

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) continue;
            Console.WriteLine("> " + line);
            Run(line);
        }
        Console.WriteLine("errors: " + Host.errors.Count);
        foreach (Exception e in Host.errors) Console.WriteLine("  " + e);
    }

    static void Run(string line)
    {
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string rest = line.Length > w[0].Length ? line.Substring(w[0].Length + 1) : "";
        switch (w[0])
        {
            case "wait":
                Host.Step(int.Parse(w[1]));
                break;
            case "hold":
                for (int i = 1; i < w.Length - 1; i++) Host.Hold(w[i]);
                Host.Step(int.Parse(w[w.Length - 1]));
                for (int i = 1; i < w.Length - 1; i++) Host.Release(w[i]);
                break;
            case "press":
                Host.Hold(w[1]);
                Host.Step();
                Host.Release(w[1]);
                Host.Step();
                break;
            case "type":
                Host.Type(rest.Replace("\\n", "\n").Replace("\\b", "\b"));
                Host.Step();
                break;
            case "click":
                Host.Click(float.Parse(w[1]), float.Parse(w[2]));
                Host.Step();
                break;
            case "clickon":
                GameObject target = Find(rest);
                if (target == null) { Console.WriteLine("no object " + rest); return; }
                // ScreenToWorldPoint is one unit a pixel centred on the camera; this is its inverse,
                // turned into a GUI pixel (y down).
                Vector3 cam = Object.FindObjectOfType<Camera>().transform.position, p = target.transform.position;
                float x = p.x - cam.x + Screen.width / 2f, y = Screen.height - (p.y - cam.y + Screen.height / 2f);
                Console.WriteLine("click at " + x + " " + y);
                Host.Click(x, y);
                Host.Step();
                break;
            case "screen":
                foreach (GUICall c in Host.GuiCalls) Console.WriteLine("  " + c);
                foreach (GUIText t in Host.ShownTexts())
                    if (t.text != "") Console.WriteLine("  Text " + t.name + " \"" + t.text + "\"");
                Console.WriteLine("  Sounds: " + string.Join(", ", Host.Sounds));
                break;
            case "show":
                Show(rest);
                break;
            case "send":
                // The longest leading words that name an active object ("Main Camera"), then METHOD [ARG].
                int n = w.Length - 1;
                while (n > 1 && GameObject.Find(string.Join(" ", w, 1, n - 1)) == null) n--;
                GameObject to = GameObject.Find(string.Join(" ", w, 1, n - 1));
                if (to == null || n >= w.Length) { Console.WriteLine("no active object in: " + rest); return; }
                if (n + 1 < w.Length) to.SendMessage(w[n], Arg(w[n + 1])); else to.SendMessage(w[n]);
                Host.Step();
                break;
            default:
                Console.WriteLine("unknown command; use wait, hold, press, type, click, clickon, screen, show, send");
                break;
        }
    }

    // An object by name, the active one first, else one switched off.
    static GameObject Find(string name)
    {
        return GameObject.Find(name) ?? Host.Objects.FirstOrDefault(o => o.name == name);
    }

    static object Arg(string s)
    {
        if (int.TryParse(s, out int i)) return i;
        if (float.TryParse(s, out float f)) return f;
        if (bool.TryParse(s, out bool b)) return b;
        return s;
    }

    static void Show(string name)
    {
        GameObject go = Find(name);
        if (go == null) { Console.WriteLine("no object " + name); return; }
        Console.WriteLine("  " + go.name + " at " + go.transform.position + (go.activeInHierarchy ? " active" : " inactive"));
        foreach (MonoBehaviour m in Scripts(go))
        {
            var fields = m.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public).Where(f => f.DeclaringType.Assembly != typeof(GameObject).Assembly)
                .Select(f => f.Name + "=" + Format(f.GetValue(m)));
            Console.WriteLine("  " + m.GetType().Name + ": " + string.Join(", ", fields));
        }
    }

    // The scripts on an object, as an inspector lists them, whether the object is active or not.
    static MonoBehaviour[] Scripts(GameObject go)
    {
        return typeof(GameObject).GetField("components", BindingFlags.Instance | BindingFlags.NonPublic)
            .GetValue(go) is IList list ? list.OfType<MonoBehaviour>().ToArray() : new MonoBehaviour[0];
    }

    static string Format(object v)
    {
        if (v is Object o) return o == null ? "null" : o.name;
        if (v == null) return "null";
        if (v is string s) return "\"" + s + "\"";
        if (v is IDictionary d) return "{" + string.Join(", ", d.Keys.Cast<object>().Select(k => k + "=" + Format(d[k]))) + "}";
        if (v is IEnumerable e) return "[" + string.Join(", ", e.Cast<object>().Select(Format)) + "]";
        return v.ToString();
    }
}

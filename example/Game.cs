// The start's player: what Unity's player does around the scripts (prefabs, scenes, frames), and the
// typed commands that stand for the player's touches, keys and joystick.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public class Game
{
    static Game current;
    public bool Quit { get; private set; }

    static Game()
    {
        Application.quitting += () => current.Quit = true;
    }

    /// <summary>A new start of the game, with the preferences kept in prefsPath.</summary>
    public Game(string prefsPath = "playerprefs.txt")
    {
        current = this;
        Player.Reset();
        PlayerPrefs.path = prefsPath;
        PlayerPrefs.Reload();
        // The game's statics live as long as the process, as in Unity: a new start clears them.
        GameManager.CanvasGame = null;
        GameManager.GameController = null;
        GameManager.Controller = null;
        SaveLoadScript.Nodes = null;
        Scenes.Roots.Clear();
        Dictionary<string, GameObject> prefabs = Scenes.Prefabs();
        Player.AddScene(0, () => Scenes.Scene0(prefabs));
        Player.AddScene(1, Scenes.Scene1);
        SceneManager.LoadSceneAsync(0);
        // The scene loads at the end of the first frame; its Start messages run in the second.
        Player.Frame();
        Player.Frame();
    }

    /// <summary>Runs one command, then at least one frame; returns what it printed.</summary>
    public string Run(string command)
    {
        string[] w = command.Trim().Split(' ', 4, StringSplitOptions.RemoveEmptyEntries);
        string said = "";
        int frames = 1;
        switch (w.Length > 0 ? w[0] : "")
        {
            case "click":
                said = Click(w[1], w[2], w.Length > 3 ? w[3] : null);
                break;
            case "press":
                Input.Press(w[1]);
                break;
            case "hold":
                Input.Hold(w[1], float.Parse(w[2], CultureInfo.InvariantCulture));
                break;
            case "slide" or "goto" when Find(w[1]) == null:
                said = "no such object\n";
                break;
            case "slide":
                Find(w[1]).GetComponent<Slider>().value = float.Parse(w[2], CultureInfo.InvariantCulture);
                break;
            case "goto":
                GameManager.Controller.transform.position = Find(w[1]).transform.position - new Vector3(2, 0, 0);
                frames = 2;
                break;
            case "wait":
                frames = Math.Max(1, (int)Math.Round(float.Parse(w[1], CultureInfo.InvariantCulture) * 60));
                break;
            case "show":
                said = w.Length > 1 ? Show(Find(w[1])) : Show();
                break;
            case "quit":
                Application.Quit();
                return "";
            case "":
                break;
            default:
                said = "unknown command: " + command + "\n";
                break;
        }
        Console.Write(said);
        for (int i = 0; i < frames; i++)
        {
            Player.Frame();
        }
        return said;
    }

    static IEnumerable<Transform> Tree(Transform t)
    {
        return new[] { t }.Concat(Enumerable.Range(0, t.childCount).SelectMany(i => Tree(t.GetChild(i))));
    }

    static string Name(Object o)
    {
        return o == null ? "null" : o.name.Replace("(Clone)", "");
    }

    /// <summary>The object of that name, an active one first; a clone answers to its prefab's name.</summary>
    public static GameObject Find(string name)
    {
        return Scenes.Roots.Where(r => r != null).SelectMany(r => Tree(r.transform)).Select(t => t.gameObject)
            .Where(g => Name(g) == name).OrderBy(g => g.activeInHierarchy ? 0 : 1).FirstOrDefault();
    }

    static string Click(string name, string method, string arg)
    {
        GameObject go = Find(name);
        MonoBehaviour script = go == null || !go.activeInHierarchy ? null : go.GetComponents<MonoBehaviour>().FirstOrDefault(b => b.GetType().GetMethod(method) != null);
        if (script == null)
        {
            return "no active object " + name + " with " + method + "\n";
        }
        MethodInfo m = script.GetType().GetMethod(method);
        try
        {
            m.Invoke(script, m.GetParameters().Select(p => Convert.ChangeType(arg, p.ParameterType, CultureInfo.InvariantCulture)).ToArray());
        }
        catch (TargetInvocationException e)
        {
            Debug.LogError(e.InnerException);
        }
        return "";
    }

    /// <summary>The screen: state, time scale, the druid's place, and each active panel with its texts.</summary>
    static string Show()
    {
        var s = new StringBuilder("state " + GameManager.GameState + ", time scale " + Time.timeScale + ", quality " + QualitySettings.GetQualityLevel());
        s.AppendLine(GameManager.Controller != null ? ", druid " + GameManager.Controller.transform.position : "");
        foreach (Transform panel in Tree(GameManager.CanvasGame.transform).Where(t => t.parent == GameManager.CanvasGame.transform && t.gameObject.activeSelf))
        {
            s.AppendLine(Name(panel) + ": " + string.Join(" | ", panel.GetComponentsInChildren<Text>().Where(t => !string.IsNullOrEmpty(t.text)).Select(t => Name(t) + " " + t.text)));
        }
        return s.ToString();
    }

    static bool Plain(Type t)
    {
        return t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(Color) || t == typeof(Vector3) || typeof(Object).IsAssignableFrom(t);
    }

    /// <summary>One object: active or not, its place, and the plain state of each component.</summary>
    static string Show(GameObject go)
    {
        if (go == null)
        {
            return "no such object\n";
        }
        var s = new StringBuilder(Name(go) + (go.activeInHierarchy ? " active " : " inactive ") + go.transform.position + "\n");
        foreach (Component c in go.GetComponents<Component>().Skip(1))
        {
            Type t = c.GetType();
            IEnumerable<string> state = t.GetMethod("ToString").DeclaringType == t ? new[] { c.ToString() } : t.GetFields().Where(f => Plain(f.FieldType)).Select(f => f.Name + "=" + Value(f.GetValue(c)))
                .Concat(t.GetProperties().Where(p => Plain(p.PropertyType) && p.DeclaringType != typeof(Component) && p.DeclaringType != typeof(Object)).Select(p => p.Name + "=" + Value(p.GetValue(c))));
            s.AppendLine("  " + t.Name + " " + string.Join(" ", state));
        }
        return s.ToString();
    }

    static string Value(object v)
    {
        return v is Object o ? Name(o) : Convert.ToString(v, CultureInfo.InvariantCulture);
    }
}

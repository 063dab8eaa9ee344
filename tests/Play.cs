using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>A new start of the example's game on preferences of its own, played by typed commands.</summary>
public sealed class Play : IDisposable
{
    readonly TextWriter console = Console.Out;
    readonly StringWriter log = new StringWriter();
    public readonly string Prefs = Path.GetTempFileName();
    public Game Game;

    /// <summary>With a save, the preferences hold it before the start, as after an earlier session.</summary>
    public Play(Action<NodesV1> save = null, string language = null)
    {
        Console.SetOut(log);
        PlayerPrefs.path = Prefs;
        PlayerPrefs.Reload();
        if (save != null)
        {
            // As a new game leaves the forest: the trash heaps and campfires 2..9 burn.
            NodesV1 nodes = new SaveLoad_Data().LoadMobile();
            nodes.Trash = new[] { true, true, true };
            for (int i = 2; i < nodes.Campfire.Length; i++)
            {
                nodes.Campfire[i] = true;
            }
            save(nodes);
            new SaveLoad_Data().SaveMobile(nodes);
        }
        if (language != null)
        {
            PlayerPrefs.SetString("Language", language);
            PlayerPrefs.Save();
        }
        Game = new Game(Prefs);
    }

    public string Do(params string[] commands)
    {
        return string.Concat(commands.Select(Game.Run));
    }

    /// <summary>A new game up to the HUD: the history skipped once the forest has loaded.</summary>
    public Play NewGame()
    {
        Do("click MainMenu NewGame false", "wait 2", "click History SkipButton", "wait 0.1");
        return this;
    }

    /// <summary>Quits and starts again on the same preferences.</summary>
    public Play Restart()
    {
        Do("quit");
        Game = new Game(Prefs);
        return this;
    }

    public Play Continue()
    {
        Do("click MainMenu ContinueGame", "wait 0.5");
        return this;
    }

    /// <summary>Goes to the object and presses the use button, then waits out the 1.6 s lock.</summary>
    public Play Use(string name, double wait = 1.7)
    {
        Do("goto " + name, "click Interface UsePress", "wait " + wait);
        return this;
    }

    public string Log { get { return log.ToString(); } }
    public static T Get<T>(string name) { return Game.Find(name).GetComponent<T>(); }
    public static string Text(string name) { return Get<Text>(name).text; }
    public static bool Active(string name) { return Game.Find(name).activeInHierarchy; }
    public static Vector3 Place(string name) { return Game.Find(name).transform.position; }
    public static string Count(string item) { return Game.Find(item).transform.Find("Num").GetComponent<Text>().text; }

    public void Dispose()
    {
        Console.SetOut(console);
        File.Delete(Prefs);
    }
}

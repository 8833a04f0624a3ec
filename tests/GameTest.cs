using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game as a fresh process would: every static back to its first value, an
/// empty save folder, a fixed random seed; then it plays the host's commands.
/// </summary>
public abstract class GameTest
{
    protected Host host;
    protected readonly string prefsDir = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid());

    protected GameTest()
    {
        Directory.CreateDirectory(prefsDir);
        Environment.SetEnvironmentVariable("PLAYERPREFS_DIR", prefsDir);
        ResetStatics();
    }

    /// <summary>Ends this run of the game and starts a new one on the same saved progress.</summary>
    protected void Restart(string user = "Guest")
    {
        ResetStatics();
        Kongregate.username = user;
        Boot();
    }

    /// <summary>Saved progress of a player who has seen the help before.</summary>
    protected static void Returning(string user = "Guest") { PlayerPrefs.SetInt(user + "_FIRST_TIME", 1); }

    /// <summary>Every static field's first value, read before any test has played.</summary>
    static readonly Dictionary<FieldInfo, object> s_initial = ReadStatics();

    static Dictionary<FieldInfo, object> ReadStatics()
    {
        Dictionary<FieldInfo, object> values = new Dictionary<FieldInfo, object>();
        foreach (Assembly assembly in new[] { typeof(SoundManager).Assembly, typeof(Engine).Assembly, typeof(Host).Assembly })
            foreach (Type type in assembly.GetTypes())
                if (!type.ContainsGenericParameters)
                    foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (!f.IsLiteral && !f.IsInitOnly)
                            values[f] = f.GetValue(null);
        return values;
    }

    /// <summary>Arrays are copied and collections made anew, so no run sees what another left.</summary>
    void ResetStatics()
    {
        foreach (KeyValuePair<FieldInfo, object> kv in s_initial)
        {
            object v = kv.Value;
            if (v is Array)
                v = ((Array)v).Clone();
            else if (v is System.Collections.ICollection)
                v = Activator.CreateInstance(v.GetType());
            kv.Key.SetValue(null, v);
        }
        Engine.output = TextWriter.Null;
        UnityEngine.Random.seed = 1;
        host = new Host();
    }

    protected void Boot() { host.Boot(); }

    /// <summary>From the main menu through the countdown into play; the launch ad is closed first.</summary>
    protected void StartRun()
    {
        Returning();
        Boot();
        Do("key escape", "tap playButton", "wait 4.5");
        Assert.Equal(GameManager.STATE_PLAY, GameManager.s_state);
    }


    /// <summary>Plays the commands and returns what they printed; no script may throw.</summary>
    protected List<string> Do(params string[] commands)
    {
        int from = Engine.log.Count;
        foreach (string command in commands)
            host.Command(command);
        List<string> printed = Engine.log.GetRange(from, Engine.log.Count - from);
        Assert.DoesNotContain(printed, line => line.StartsWith("exception"));
        return printed;
    }

    protected static GameObject Find(string name) { return GameObject.Find(name); }

    protected static T Get<T>(string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }

    /// <summary>The object at a path a/b/c, the first name found in the scene, the rest its children.</summary>
    protected static Transform At(string path)
    {
        string[] names = path.Split('/');
        Transform t = GameObject.Find(names[0]).transform;
        for (int i = 1; i < names.Length; i++)
            t = t.FindChild(names[i]);
        return t;
    }

    protected static string SpriteOf(string name) { return Get<SpriteRenderer>(name).sprite.name; }

    /// <summary>The pop-up is on screen, not parked off it.</summary>
    protected static bool IsOpen(string name)
    {
        float x = Camera.main.WorldToScreenPoint(Find(name).transform.position).x;
        return x >= 0 && x <= Screen.width;
    }
}

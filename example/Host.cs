/*
 * Registers the five scene builders under build indices 0 to 4, boots the splash scene and runs it
 * for a span of 1. After that it reads typed commands. Each line is split into words and turned
 * into pointer, key, pause or login input, with an Engine.Step after each press and each release.
 * Objects are found by their transform path and touched at the main camera's screen point for
 * them. All output goes through Engine.Print.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The host's part: registers each scene's builder with its build index, boots the splash scene
/// and turns typed commands into touches, keys and waits, printing what the screen shows.
/// </summary>
public class Host
{
    public Host()
    {
        Engine.AddScene("splash", 0, SplashScene.Create);
        Engine.AddScene("main", 1, MainScene.Create);
        Engine.AddScene("achievements", 2, AchievementsScene.Create);
        Engine.AddScene("clothes", 3, ClothesScene.Create);
        Engine.AddScene("game", 4, GameScene.Create);
    }

    public void Boot()
    {
        Engine.Boot("splash");
        Engine.Run(1f);
    }

    /// <summary>
    /// The invariant culture makes "0.5" parse with a dot under any system locale. float.Parse
    /// throws on null or non-numeric text, so a command that needs a number must be given one.
    /// </summary>
    static float Number(string text) { return float.Parse(text, CultureInfo.InvariantCulture); }

    /// <summary>
    /// Float division keeps half pixels: an 801 by 480 screen gives (400.5, 240).
    /// </summary>
    static Vector3 Centre { get { return new Vector3(Screen.width / 2f, Screen.height / 2f, 0); } }

    static string PathOf(Transform t)
    {
        // Joins names recursively from the root down, for example maps/2/5/icon.
        return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
    }

    /// <summary>The first object whose path ends with NAME (a name, or a path a/b/c).</summary>
    static GameObject Find(string name)
    {
        // A name matches the whole path or a suffix that starts right after a slash, so "5/icon"
        // finds maps/2/5/icon but "con" does not match icon. The first match in
        // Engine.sceneObjects order wins, so give enough path to single out a slot, such as 2/5
        // rather than just 5.
        foreach (GameObject go in Engine.sceneObjects)
            if (PathOf(go.transform) == name || PathOf(go.transform).EndsWith("/" + name))
                return go;
        return null;
    }

    static bool InView(Vector3 screen)
    {
        // The bounds are inclusive, so a point exactly on an edge counts as in view.
        return screen.x >= 0 && screen.x <= Screen.width && screen.y >= 0 && screen.y <= Screen.height;
    }

    /// <summary>Where NAME shows on screen, or null (and a notice) when it is unknown or hidden.</summary>
    static Vector3? ScreenPointOf(string name)
    {
        GameObject go = Find(name);
        // An inactive object, a missing main camera or a point outside the screen all fall through
        // to the same notice.
        if (go != null && go.activeInHierarchy && Camera.main != null)
        {
            Vector3 p = Camera.main.WorldToScreenPoint(go.transform.position);
            if (InView(p))
                return new Vector3(p.x, p.y, 0);
        }
        Engine.Print("no object " + name);
        return null;
    }

    public void Command(string line)
    {
        // RemoveEmptyEntries ignores repeated spaces, and a blank line gives no words, so it does
        // nothing.
        string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return;
        // arg is null for one-word commands. tap and drag then use the screen centre, and key uses
        // Escape.
        string arg = words.Length > 1 ? words[1] : null;
        switch (words[0])
        {
            case "tap":
                Tap(arg);
                break;
            case "hold":
                // Presses at the centre, holds for the given span, releases, then takes one step
                // so the release is seen.
                Input.SetPointer(Centre, true);
                Engine.Run(Number(arg));
                Input.SetPointer(Centre, false);
                Engine.Step();
                break;
            case "drag":
                // With four or more words, the second is the object name and the next two are the
                // offsets. "drag swipearea -200 0" starts on that object; "drag -200 0" starts at
                // the centre.
                bool named = words.Length > 3;
                Drag(named ? arg : null, Number(words[named ? 2 : 1]), Number(words[named ? 3 : 2]));
                break;
            case "key":
                // Only the word "menu" picks the menu key; any other word, or none, gives Escape.
                KeyCode key = arg == "menu" ? KeyCode.Menu : KeyCode.Escape;
                Input.SetKey(key, true);
                Engine.Step();
                Input.SetKey(key, false);
                Engine.Step();
                break;
            case "wait":
                Engine.Run(Number(arg));
                break;
            case "background":
                // Sends OnApplicationPause true and then false, with a step after each.
                Engine.Broadcast("OnApplicationPause", true);
                Engine.Step();
                Engine.Broadcast("OnApplicationPause", false);
                Engine.Step();
                break;
            case "login":
                // The username is set before the login call is made.
                Kongregate.username = arg;
                AchievementListener.instance.KongregateLogin();
                break;
            case "show":
                Show();
                break;
            case "inspect":
                Inspect(arg);
                break;
            case "quit":
                Application.Quit();
                break;
            default:
                Engine.Print("unknown command " + words[0]);
                break;
        }
    }

    void Tap(string name)
    {
        Vector3? p = name == null ? Centre : ScreenPointOf(name);
        if (p == null)
            return;
        Input.SetPointer(p.Value, true);
        Engine.Step();
        Input.SetPointer(p.Value, false);
        Engine.Step();
        // After the release, the engine runs a further span of 1 so that what the tap started has
        // advanced before the next command.
        Engine.Run(1f);
    }

    void Drag(string name, float dx, float dy)
    {
        Vector3? start = name == null ? Centre : ScreenPointOf(name);
        if (start == null)
            return;
        Input.SetPointer(start.Value, true);
        Engine.Step();
        // The pointer moves in ten steps of a tenth each: with dx = -200, step 5 puts it 100 left
        // of the start. The release comes at the full offset.
        for (int i = 1; i <= 10; i++)
        {
            Input.SetPointer(start.Value + new Vector3(dx, dy, 0) * (i / 10f), true);
            Engine.Step();
        }
        Input.SetPointer(start.Value + new Vector3(dx, dy, 0), false);
        Engine.Step();
    }

    void Show()
    {
        Engine.Print(Application.loadedLevelName);
        // Prints each TextMesh whose renderer is enabled and whose position is on screen, as path
        // = text.
        foreach (TextMesh text in UnityEngine.Object.FindObjectsOfType<TextMesh>())
            if (text.renderer != null && text.renderer.enabled && InView(Camera.main.WorldToScreenPoint(text.transform.position)))
                Engine.Print(PathOf(text.transform) + " = " + text.text);
    }

    void Inspect(string name)
    {
        GameObject go = Find(name);
        if (go == null)
        {
            Engine.Print("no object " + name);
            return;
        }
        List<Transform> shown = new List<Transform> { go.transform };
        // Iterating a Transform gives only its direct children, so inspect lists the object and
        // one level below it.
        foreach (Transform child in go.transform)
            shown.Add(child);
        foreach (Transform t in shown)
        {
            string line = PathOf(t) + ": active=" + t.gameObject.activeInHierarchy + " pos=" + t.position;
            // The renderer, colour, sprite and text parts are added to the line only when that
            // component exists.
            Renderer r = t.renderer;
            if (r != null)
                line += " renderer=" + (r.enabled ? "on" : "off") + " order=" + r.sortingOrder;
            SpriteRenderer sr = r as SpriteRenderer;
            if (sr != null)
                line += " color=" + sr.color + " sprite=" + (sr.sprite != null ? sr.sprite.name : "none");
            TextMesh tm = t.GetComponent<TextMesh>();
            if (tm != null)
                line += " text=\"" + tm.text + "\"";
            Engine.Print(line);
        }
    }
}

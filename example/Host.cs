using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using UnityStandardAssets.Vehicles.Car;

/// <summary>
/// The engine's host: registers the scenes, makes the assets once, loads scene 0 and passes the
/// player's actions. The buttons of the current scene call the game's own methods, as the scene's
/// wiring would.
/// </summary>
public partial class Host
{
    public bool quit;
    // The current scene's buttons by name, with the object they sit on.
    Dictionary<string, (GameObject on, Action<string> press)> buttons = new Dictionary<string, (GameObject, Action<string>)>();
    // The current scene's part of the show line.
    Func<string> showScene = () => "";

    public void start()
    {
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Engine.reset();
        GameManager.instance = null;
        StaticVariables.coins = 0;
        StaticVariables.cars = new List<string>();
        StaticVariables.levels = new List<string>();
        StaticVariables.iapPurchased = new List<int>();
        StaticVariables.earlySupporter = false;
        StaticVariables.overall = 0f;
        Engine.assets(makeAssets);
        Engine.registerScene(0, buildMenu);
        Engine.registerScene(1, buildLoader);
        for (int i = 2; i <= 5; i++) { int kind = i; Engine.registerScene(i, () => buildPlaneLevel(kind)); }
        Engine.registerScene(6, buildTerrainLevel);
        Engine.loadScene(0);
    }

    // Runs one action line and returns what it prints, or null.
    public string command(string line)
    {
        string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return null;
        switch (w[0])
        {
            case "frames": Engine.frames(int.Parse(w[1])); return null;
            case "axis": CrossPlatformInputManager.SetAxis(w[1], float.Parse(w[2], CultureInfo.InvariantCulture)); return null;
            case "button":
                if (w[2] == "down") CrossPlatformInputManager.SetButtonDown(w[1]); else CrossPlatformInputManager.SetButtonUp(w[1]);
                return null;
            case "key": Input.setKey(Enum.Parse<KeyCode>(w[1]), w[2] == "down"); return null;
            case "pause": Engine.sendApplicationPause(true); return null;
            case "resume": Engine.sendApplicationPause(false); return null;
            case "quit": Engine.sendApplicationQuit(); quit = true; return null;
            case "show": return show();
            case "click": return click(w[1], w.Length > 2 ? w[2] : null);
            default: return "unknown action: " + w[0];
        }
    }

    string click(string name, string arg)
    {
        if (!buttons.TryGetValue(name, out var b) || b.on == null || !b.on.activeInHierarchy)
            return "no button " + name + " here";
        b.press(arg);
        return null;
    }

    void button(string name, GameObject on, Action<string> press) { buttons[name] = (on, press); }

    public string show()
    {
        return "scene=" + SceneManager.GetActiveScene().buildIndex + " coins=" + StaticVariables.coins
            + " overall=" + StaticVariables.overall.ToString("0.#", CultureInfo.InvariantCulture)
            + " supporter=" + StaticVariables.earlySupporter + showScene()
            + " save=" + PlayerPrefs.GetString(GameManager.SAVE_NAME);
    }

    static string shown(GameObject go) { return go != null && go.activeInHierarchy ? "shown" : "hidden"; }

    // Builds an object with components, each set up by the inspector values given.
    static GameObject make(string name, GameObject parent = null, string tag = null, bool active = true, params Type[] rect)
    {
        GameObject go = new GameObject(name, rect);
        if (tag != null) go.tag = tag;
        if (parent != null) { go.transform.parent = parent.transform; go.transform.localPosition = Vector3.zero; }
        go.SetActive(active);
        return go;
    }

    static T add<T>(GameObject go, Action<T> inspector = null) where T : Component
    {
        T c = go.AddComponent<T>();
        inspector?.Invoke(c);
        return c;
    }

    // A private field that the inspector sets.
    static void serialized(object target, string field, object value)
    {
        target.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(target, value);
    }
}

// The start: does the host's part of Unity (loads a scene, passes typed input on, steps frames) and no more.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Cyvatix.PanelSystem;

public static class Program
{
    /// <summary>
    /// Registers the scene builders with EngineHost before any scene is loaded. With "level N" or
    /// "shop N" it starts through StartLevel, as the map would; otherwise it loads the scene named
    /// or numbered by the first argument, or "mainmenu" when there is none. It then hands each
    /// stdin line to Run until input ends or Run returns false. Example: args "shop 4" call
    /// StartLevel(4, true).
    /// </summary>
    public static int Main(string[] args)
    {
        Scenes.Register();
        // Both words are needed, since args[1] is parsed as the level number; a lone "level" falls
        // through to the scene-name branch.
        if (args.Length > 1 && (args[0] == "level" || args[0] == "shop"))
        {
            Scenes.StartLevel(int.Parse(args[1]), args[0] == "shop");
        }
        else
        {
            SceneManager.LoadScene(Scenes.IndexOf(args.Length > 0 ? args[0] : "mainmenu"));
        }
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (!Run(line))
            {
                break;
            }
        }
        return 0;
    }

    // runs one typed command; false on quit
    public static bool Run(string line)
    {
        // The line splits into at most two parts, so everything after the first word stays one
        // argument: "click Button Start" gives the command "click" and the argument "Button
        // Start". A blank line yields no words and is ignored.
        var words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return true;
        }
        // The rest is trimmed again because it can keep leading spaces; commands without an
        // argument get "".
        string arg = words.Length > 1 ? words[1].Trim() : "";
        switch (words[0])
        {
            case "frames":
                EngineHost.Frames(int.Parse(arg));
                break;
            case "wait":
                // Invariant culture makes "0.5" parse the same under any system locale.
                EngineHost.Wait(float.Parse(arg, CultureInfo.InvariantCulture));
                break;
            case "click":
                // The name must match exactly and the object must be active; if several match, the
                // first in SceneObjects order wins.
                var target = EngineHost.SceneObjects.FirstOrDefault(x => x.name == arg && x.activeInHierarchy);
                if (target == null)
                {
                    Console.WriteLine("no active object " + arg);
                }
                EngineHost.Click(target);
                // Each input command steps one frame right after the input, while frames and wait
                // step only as their argument says.
                EngineHost.Frame();
                break;
            case "key":
                // KeyCode is parsed ignoring case, so "space" and "Space" both give KeyCode.Space.
                EngineHost.PressKey(Enum.Parse<KeyCode>(arg, true));
                EngineHost.Frame();
                break;
            case "mouse":
                EngineHost.PressMouse(int.Parse(arg));
                EngineHost.Frame();
                break;
            case "focus":
                // Any argument other than "off", including none, turns focus on.
                EngineHost.SetFocus(arg != "off");
                EngineHost.Frame();
                break;
            case "show":
                Console.Write(Show());
                break;
            case "quit":
                return false;
            default:
                Console.WriteLine("commands: frames N, wait SECONDS, click NAME, key K, mouse N, focus on|off, show, quit");
                break;
        }
        return true;
    }

    // what a player would see and hear, and what is saved
    public static string Show()
    {
        // The report has a fixed order: scene index, texts, pictures, busy clients, coins, shown
        // windows, sounds, then saved data.
        var text = new StringBuilder();
        // This snapshot of active objects feeds every section except sounds, which scan all
        // SceneObjects and keep only playing sources.
        var live = EngineHost.SceneObjects.Where(x => x.activeInHierarchy).ToList();
        text.AppendLine("scene " + SceneManager.GetActiveScene().buildIndex);
        foreach (var go in live)
        {
            foreach (var label in go.GetComponents<TMPro.TMP_Text>())
            {
                // TextMeshPro and legacy UI Text labels are both listed; empty ones are skipped.
                if (!string.IsNullOrEmpty(label.text)) text.AppendLine("  text " + go.name + ": " + label.text);
            }
            foreach (var label in go.GetComponents<Text>())
            {
                if (!string.IsNullOrEmpty(label.text)) text.AppendLine("  text " + go.name + ": " + label.text);
            }
        }
        foreach (var go in live)
        {
            // A SpriteRenderer wins over an Image on the same object; with neither, or with a null
            // sprite, no picture line is printed.
            var sprite = go.GetComponent<SpriteRenderer>() != null ? go.GetComponent<SpriteRenderer>().sprite : go.GetComponent<Image>() != null ? go.GetComponent<Image>().sprite : null;
            if (sprite != null) text.AppendLine("  picture " + go.name + ": " + sprite.name);
        }
        foreach (var client in live.Select(x => x.GetComponent<ClientController>()).Where(x => x != null && x.IsBusy))
        {
            // The line is named after the client's parent, the seat built by Scenes.Seat. Orders
            // no longer in OpenOrders get " done": orders A and B with only B open print "A done,
            // B".
            text.AppendLine("  client " + client.transform.parent.name + ": " + string.Join(", ", client.Client.Orders.Select(x => x.ingredient.Name + (client.OpenOrders.Contains(x) ? "" : " done"))));
        }
        foreach (var coin in live.Select(x => x.GetComponent<CoinObject>()).Where(x => x != null))
        {
            text.AppendLine("  coin " + coin.name + ": $ " + coin.Payment);
        }
        // Only panels whose IsShowed is true are listed, by GameObject name.
        var windows = live.Select(x => x.GetComponent<UiPanel>()).Where(x => x != null && x.IsShowed).Select(x => x.name);
        text.AppendLine("windows: " + string.Join(", ", windows));
        var sounds = EngineHost.SceneObjects.SelectMany(x => x.GetComponents<AudioSource>()).Where(x => x.isPlaying && x.clip != null);
        text.AppendLine("playing: " + string.Join(", ", sounds.Select(x => x.clip.name + (x.loop ? " (loop)" : ""))));
        // The saved line needs both a UserData and a current profile. Level results are added only
        // once LevelsData reports IsLoaded.
        if (UserData.I != null && Cyvatix.Profiles.ProfilesManager.Instance.CurrentProfile != null)
        {
            var results = LevelsData.I != null && LevelsData.I.IsLoaded ? UserData.I.GetResults() : "";
            text.AppendLine("saved: profile " + Cyvatix.Profiles.ProfilesManager.Instance.CurrentProfileName + ", piasters " + UserData.I.Piasters + results);
        }
        return text.ToString();
    }

    static string GetResults(this UserData data)
    {
        // LoadDumps runs before LoadedDumps is read, and only levels with positive Scores appear.
        // Each entry carries its own leading ", ", so levels 1 and 3 with 120 and 80 give ", level
        // 1 120, level 3 80".
        data.LoadDumps();
        return string.Concat(data.LoadedDumps.Where(x => x.Scores > 0).Select(x => ", level " + x.Number + " " + x.Scores));
    }
}

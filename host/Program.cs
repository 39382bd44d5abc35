// The host: loads SplashScene, runs the player loop at the pace of real time and reads typed
// commands that stand for what a player and the engine do. `help` lists them.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using Spine.Unity;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Runs the game on one thread: the main loop alternates between taking a command and running a
/// frame, while a second thread does nothing but read the console.
/// </summary>
public static class Program
{
    /// <summary>
    /// Printed once at start and again for any command word that Run does not know, so it doubles
    /// as the reply to a typo.
    /// </summary>
    private const string Help = @"Objects are named by path from their scene root, e.g. HomeController/rankBtn; name[2] is the third of that name.
  click PATH                   press a button
  set PATH VALUE               a toggle (true/false), slider, input field or dropdown
  type PATH TEXT               type into an input field, a character at a time
  call PATH METHOD [ARGS]      call a public method of a script on that object (a button's hook)
  touch X Y [ui]               touch the screen at X,Y (ui: the touch lands on a button)
  trigger PATH COIN            COIN enters the trigger PATH (FallSuccessView, FallFailView)
  hit COIN                     COIN hits something
  focus true|false             the game gains or loses focus
  network on|off               the phone's network
  wait SECONDS                 let the game run
  show [PATH]                  the active objects with their texts, sprites and values
  quit";

    public static void Main()
    {
        // The scene builders must be registered before loading, because LoadScene(0) resolves
        // index 0 to the first registered builder, SplashScene.
        Scenes.Register();
        SceneManager.LoadScene(0);
        // The reader thread blocks on ReadLine and hands each line over here, so the main loop can
        // keep running frames while no input arrives.
        var lines = new BlockingCollection<string>();
        new Thread(() =>
        {
            for (string line; (line = Console.ReadLine()) != null;) lines.Add(line);
            // Marks the end of piped input so the loop below can stop once every line has been
            // taken.
            lines.CompleteAdding();
        }) { IsBackground = true }.Start();
        Console.WriteLine(Help);
        var clock = Stopwatch.StartNew();
        // last is the time of the previous frame, used for its delta; resume is the time before
        // which no further command is taken.
        double last = 0, resume = 0;
        while (true)
        {
            double now = clock.Elapsed.TotalSeconds;
            // While a wait is pending no line is taken, but frames still run; wait 2 given at 1.0
            // s sets resume to 3.0, and the next command is read on the first pass at or after 3.0
            // s.
            if (now >= resume && lines.TryTake(out var line))
            {
                // Split into at most two words so that wait receives its whole argument; quit and
                // wait are handled here because Run would answer them with the help text.
                var words = line.Trim().Split(' ', 2);
                if (words[0] == "quit") break;
                if (words[0] == "wait") resume = now + double.Parse(words[1], CultureInfo.InvariantCulture);
                else Console.WriteLine(Run(line));
            }
            else if (now >= resume && lines.IsCompleted) break;
            // A frame runs on every pass, with or without a command, and a command is carried out
            // before the frame of the same pass, so its effects show in that frame.
            Frame((float)(now - last));
            last = now;
            // The sleep keeps passes about 15 ms apart, but the delta is measured from the clock,
            // so game time still follows real time when a pass runs long.
            Thread.Sleep(15);
        }
        // Quit handlers get one more frame to run in after the broadcast.
        PlayerLoop.Broadcast("OnApplicationQuit");
        Frame(0f);
    }

    /// <summary>One frame of the loop; a touch lasts one frame.</summary>
    public static void Frame(float deltaTime)
    {
        PlayerLoop.Frame(deltaTime);
        // Clearing touches and the UI flag after the frame is what makes a touch command last
        // exactly one frame.
        Input.touches.Clear();
        EventSystem.current.pointerOverUI = false;
    }

    /// <summary>Carries out one command and gives what it prints.</summary>
    public static string Run(string line)
    {
        // Empty entries are dropped, so runs of spaces count as one, and set or type text is
        // joined back with single spaces: "a  b" becomes "a b".
        var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (words[0])
            {
                case "click":
                    var button = Find(words[1]).GetComponent<Button>();
                    // A hidden object or a disabled Button is reported instead of invoked, like a
                    // button the player cannot reach.
                    if (!button.gameObject.activeInHierarchy || !button.enabled) return words[1] + " is not on screen";
                    button.onClick.Invoke();
                    return "clicked " + words[1];
                case "set":
                    var target = Find(words[1]);
                    // Every word after the path forms the value, so input text may contain spaces.
                    string value = string.Join(" ", words.Skip(2));
                    // The first matching kind wins, in this order; an object with none of the
                    // first three is taken to hold a dropdown, and if it has none either the
                    // failure comes back through the catch.
                    if (target.GetComponent<Toggle>() is Toggle toggle) toggle.isOn = bool.Parse(value);
                    else if (target.GetComponent<Slider>() is Slider slider) slider.value = float.Parse(value, CultureInfo.InvariantCulture);
                    else if (target.GetComponent<TMP_InputField>() is TMP_InputField input) input.text = value;
                    else target.GetComponent<TMP_Dropdown>().value = int.Parse(value);
                    return words[1] + Describe(target);
                case "type":
                    // Append feeds the text through the field one character at a time, so a
                    // validator such as the digit or phone validator sees each character.
                    Find(words[1]).GetComponent<TMP_InputField>().Append(string.Join(" ", words.Skip(2)));
                    return words[1] + Describe(Find(words[1]));
                case "call":
                    var go = Find(words[1]);
                    // Takes the first script on the object that has a public method of that name;
                    // an overloaded name fails as ambiguous and lands in the catch.
                    var script = go.GetComponents<MonoBehaviour>().FirstOrDefault(c => c.GetType().GetMethod(words[2]) != null)
                        ?? throw new ArgumentException($"no script on {words[1]} has {words[2]}");
                    var method = script.GetType().GetMethod(words[2]);
                    // Parameter i takes word 3+i, converted to the parameter's type with the
                    // invariant culture, and a missing word takes the parameter's default: for
                    // Foo(int a, bool b = false), "call P Foo 5" passes 5 and false. Extra words
                    // are ignored.
                    var args = method.GetParameters().Select((p, i) => 3 + i < words.Length ? Convert.ChangeType(words[3 + i], p.ParameterType, CultureInfo.InvariantCulture) : p.DefaultValue).ToArray();
                    // An exception thrown inside the method arrives wrapped by reflection, and the
                    // catch unwraps it.
                    method.Invoke(script, args);
                    return $"called {script.GetType().Name}.{words[2]}";
                case "touch":
                    Input.touches.Add(new Touch { phase = TouchPhase.Began, position = new Vector2(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture)) });
                    // Only a trailing "ui" marks this touch as over the interface; the flag is
                    // cleared again after the frame.
                    EventSystem.current.pointerOverUI = words.Length > 3 && words[3] == "ui";
                    return "touched " + words[1] + "," + words[2];
                case "trigger":
                    // Delivers the coin's Collider to each script's OnTriggerEnter on the trigger
                    // object, as a physics contact would.
                    Find(words[1]).SendMessage("OnTriggerEnter", Find(words[2]).GetComponent<Collider>());
                    return $"{words[2]} entered {words[1]}";
                case "hit":
                    // The Collision is empty; "the table" appears only in the reply.
                    Find(words[1]).SendMessage("OnCollisionEnter", new Collision());
                    return words[1] + " hit the table";
                case "focus":
                    PlayerLoop.Broadcast("OnApplicationFocus", bool.Parse(words[1]));
                    return "focus " + words[1];
                case "network":
                    // Any word other than "off" makes the network reachable over LAN.
                    Application.internetReachability = words[1] == "off" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
                    return "network " + words[1];
                case "show":
                    // Without a path, every root object of the active scene is listed in turn.
                    return words.Length > 1 ? Show(Find(words[1]), "") : string.Concat(SceneManager.GetActiveScene().GetRootGameObjects().Select(r => Show(r, "")));
                default:
                    return Help;
            }
        }
        catch (Exception e)
        {
            // Any failure becomes a one-line reply instead of ending the loop; InnerException
            // gives the real cause when reflection or an event wrapped it.
            return $"cannot {line}: {(e.InnerException ?? e).Message}";
        }
    }

    /// <summary>Finds an object by its path from the scene root.</summary>
    public static GameObject Find(string path)
    {
        GameObject found = null;
        foreach (var part in path.Split('/'))
        {
            var name = part.Split('[')[0];
            // "coin[2]" gives name "coin" and index 2, the third sibling of that name; a part
            // without brackets means index 0.
            int index = part.Contains('[') ? int.Parse(part.Split('[', ']')[1]) : 0;
            // The first part is looked up among the scene roots, and each later part among the
            // direct children of the previous match only.
            var candidates = found == null ? SceneManager.GetActiveScene().GetRootGameObjects() : found.transform.Cast<Transform>().Select(t => t.gameObject).ToArray();
            // A missing name, or an index beyond the siblings of that name, fails with the whole
            // path in the message.
            found = candidates.Where(g => g.name == name).ElementAtOrDefault(index) ?? throw new ArgumentException("no object " + path);
        }
        return found;
    }

    private static string Show(GameObject go, string indent)
    {
        // An inactive object is left out together with everything below it.
        if (!go.activeSelf) return "";
        var text = new StringBuilder(indent + go.name + Describe(go) + "\n");
        // Each level of depth adds two spaces of indent.
        foreach (Transform child in go.transform) text.Append(Show(child.gameObject, indent + "  "));
        return text.ToString();
    }

    private static string Describe(GameObject go)
    {
        // Each component gives at most one entry, taken from the first matching arm, so their
        // order matters; a fill is shown only below 1, and a collider only when it is off.
        var parts = go.GetComponents<Component>().Select(c => c switch
        {
            TMP_Text t => $"\"{t.text}\"",
            Text t => $"\"{t.text}\"",
            TMP_InputField f => $"input \"{f.text}\"",
            TMP_Dropdown d => $"dropdown {d.value}",
            Image i => $"image {i.sprite?.name ?? "none"}{(i.fillAmount < 1 ? $" fill {i.fillAmount:0.##}" : "")}{(i.enabled ? "" : " (off)")}",
            Slider s => $"slider {s.value:0.##}{(s.enabled ? "" : " (locked)")}",
            Toggle t => $"toggle {(t.isOn ? "on" : "off")}",
            Button => "button",
            AudioSource a => $"audio {a.clip?.name ?? "none"} volume {a.volume:0.##}{(a.mute ? " muted" : "")}",
            Rigidbody r => $"at {r.position} velocity {r.velocity}",
            CoinComponent coin => $"coin {coin.coinId} {coin.coinType}",
            Collider collider => collider.enabled ? "" : "collider off",
            SkeletonGraphic s => "spine " + string.Join(",", s.AnimationState.tracks.Select(t => $"{t.Key}:{t.Value.animationName}")),
            _ => "",
        }).Where(p => p != "");
        // An object with no state to report prints its bare name; otherwise it gets ": " followed
        // by the entries separated by commas.
        return parts.Any() ? ": " + string.Join(", ", parts) : "";
    }
}

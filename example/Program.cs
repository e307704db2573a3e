/*
 * Drives the game from text. Main registers and loads the start scene, then reads actions from
 * standard input and echoes each trimmed line with a "> " prefix before Act runs it. Act turns
 * each action into engine calls: mouse states, single frames and timed runs. It can also hand off
 * to Press, which finds a public method on an active behaviour by reflection, or to Show, which
 * prints the active objects. Program keeps no state of its own; everything it reads or changes
 * lives in Engine and the scene objects.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: does Unity's part. Registers the scenes, loads StartMenu and feeds the user's
/// actions from standard input, one a line, until the input ends or the game quits.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Scenes.Register();
        UnityEngine.SceneManagement.SceneManager.LoadScene("StartMenu");
        // Two frames' worth of game time passes before the first action is read.
        Engine.Run(2 * Time.deltaTime);
        string line;
        // Reading stops when a quit is pending or when input ends, because ReadLine returns null
        // at the end.
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length > 0)
            {
                Console.WriteLine("> " + line.Trim());
                // Only these four exception types become "cannot do that". For example, "drag 1 2"
                // fails reading n[2], and "type Nope" fails in First when no object has that name.
                // Any other exception leaves Main.
                try
                {
                    Act(line.Trim().Split(' '));
                }
                catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is InvalidOperationException || e is ArgumentNullException)
                {
                    Console.WriteLine("cannot do that: " + line.Trim());
                }
            }
        }
    }

    public static void Act(string[] words)
    {
        // Every word after the action is parsed as an invariant-culture float, and a word that
        // does not parse becomes 0. So "drag 10 20 30 40 0.5" gives n = {10, 20, 30, 40, 0.5},
        // while "wait soon" waits 0.
        float[] n = words.Skip(1).Select(w => float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : 0).ToArray();
        switch (words[0])
        {
            case "press":
                Press(words[1], words.Length > 2 ? words[2] : null);
                Engine.Run(2 * Time.deltaTime);
                break;
            case "type":
                // Inactive objects are searched too. The remaining words are joined back with
                // single spaces.
                Engine.SceneObjects.First(o => o.name == words[1]).GetComponent<Text>().text = string.Join(" ", words.Skip(2));
                Engine.Frame();
                break;
            case "tap":
                // A tap is a drag that starts and ends at one point with no hold, so "tap 5 6"
                // becomes "drag 5 6 5 6 0".
                Act(new[] { "drag", words[1], words[2], words[1], words[2], "0" });
                break;
            case "drag":
                // The sequence is: press at the start, one frame, move to the end, hold for n[4]
                // seconds, then release and one more frame. A drag therefore needs all five
                // numbers.
                Engine.SetMouse(true, new Vector3(n[0], n[1], 0));
                Engine.Frame();
                Engine.SetMouse(true, new Vector3(n[2], n[3], 0));
                Engine.Run(n[4]);
                Engine.SetMouse(false, new Vector3(n[2], n[3], 0));
                Engine.Frame();
                break;
            case "wait":
                Engine.Run(n[0]);
                break;
            case "show":
                Show();
                break;
            default:
                Console.WriteLine("unknown action: " + words[0]);
                break;
        }
    }

    /// <summary>A UI button: calls the public method on the active behaviour that has it.</summary>
    private static void Press(string method, string arg)
    {
        // Behaviours on active objects are tried in scene order, and only the first one with the
        // method is called. DeclaredOnly skips methods a class merely inherits.
        foreach (MonoBehaviour behaviour in Active().SelectMany(o => o.GetComponents<Component>()).OfType<MonoBehaviour>())
        {
            MethodInfo info = behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly);
            if (info != null)
            {
                ParameterInfo[] parameters = info.GetParameters();
                // An int parameter takes int.Parse of the word, which throws ArgumentNullException
                // when no word was given. Any other first parameter gets the scene object with
                // that name, or null.
                object[] args = parameters.Length == 0 ? new object[0]
                    : parameters[0].ParameterType == typeof(int) ? new object[] { int.Parse(arg) }
                    : new object[] { Engine.SceneObjects.FirstOrDefault(o => o.name == arg) };
                Engine.Call(behaviour, info, args);
                return;
            }
        }
        Console.WriteLine("no button for " + method);
    }

    private static System.Collections.Generic.IEnumerable<GameObject> Active() => Engine.SceneObjects.Where(o => o.activeInHierarchy);

    /// <summary>Prints what the screen shows.</summary>
    public static void Show()
    {
        Console.WriteLine("scene: " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Camera cam = Camera.main;
        foreach (GameObject go in Active())
        {
            Text text = go.GetComponent<Text>();
            Image image = go.GetComponent<Image>();
            // Empty texts are skipped, and line breaks print as " | " so each object stays on one
            // line.
            if (text != null && text.text.Length > 0)
            {
                Console.WriteLine($"  text {go.name}: {text.text.Replace("\n", " | ")}");
            }
            if (image != null)
            {
                Console.WriteLine($"  image {go.name}: {image.sprite?.name ?? "blank"} fill {image.fillAmount:0.00}");
            }
            // Only objects with a component from GameMaster's assembly get an object line. The
            // line shows the position only when a main camera exists and the hp only when the
            // object has HPControl.
            if (go.GetComponents<Component>().Any(c => c.GetType().Assembly == typeof(GameMaster).Assembly))
            {
                HPControl hp = go.GetComponent<HPControl>();
                Vector3 at = cam != null ? cam.WorldToScreenPoint(go.transform.position) : Vector3.zero;
                Console.WriteLine($"  object {go.name} [{go.tag}]" + (cam != null ? $" at ({at.x:0}, {at.y:0})" : "") + (hp != null ? $" hp {hp.hp}/{hp.maxHP}" : ""));
            }
        }
    }
}

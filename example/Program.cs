// The start of the game: plays Unity's part. It builds the scene, runs the frame loop, and takes
// one button press a line from standard input, then prints what changed on screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Drives the scene from text commands: Main reads a line, Press acts on the named object, then
/// frames run and Screen is compared with what was printed last. Only entries that changed are
/// printed.
/// </summary>
public static class Program
{
    /// <summary>
    /// Animator state names that Screen tests in this order. The first one that layer 0 is in gets
    /// printed; if it is in none of them, the Animator gets no entry.
    /// </summary>
    static readonly string[] States = { "Stand", "Attack1H", "Jump", "Die" };

    public static void Main()
    {
        bool quit = false;
        // A script that quits the application sets this flag, so the loop stops before it reads
        // the next line.
        Application.quitting += () => quit = true;
        Scene scene = Scene.Build();
        // The screen as it stands before any input, so the first command prints only what it
        // changed.
        Dictionary<string, string> shown = Screen();
        Console.WriteLine("Ready: type '<object> <method> [arguments]' or '<object> <field> <text>'.");
        string line;
        while (!quit && (line = Console.ReadLine()) != null)
        {
            // Blank lines and lines starting with # are skipped: nothing is echoed and no frames
            // run for them.
            if (line.Trim().Length == 0 || line.StartsWith("#"))
            {
                continue;
            }
            Console.WriteLine("> " + line);
            try
            {
                // Empty entries are dropped, so repeated spaces do not make empty words. A line
                // with a single word fails at words[1] in Press, and the catch below prints that
                // failure.
                Press(scene, line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
            }
            catch (Exception e)
            {
                // MethodInfo.Invoke wraps a handler's exception in a TargetInvocationException, so
                // the inner message is printed when there is one.
                Console.WriteLine("! " + (e.InnerException ?? e).Message);
            }
            // Frames run even after a failed command, so backend answers that are still pending go
            // on arriving.
            scene.Frames();
            Dictionary<string, string> now = Screen();
            // Only entries that are new or whose value changed are printed; an entry that vanished
            // is not reported. For example, gold text going from "500" to "450" prints
            // mainMenuCanvas/gold TextMeshPro = "450".
            foreach (KeyValuePair<string, string> item in now.Where(i => !shown.TryGetValue(i.Key, out string old) || old != i.Value))
            {
                Console.WriteLine("  " + item.Key + " = " + item.Value);
            }
            shown = now;
        }
    }

    /// <summary>
    /// Calls a public handler of the named object's scripts (or of the backend stand-in), or
    /// types into one of their input fields.
    /// </summary>
    static void Press(Scene scene, string[] words)
    {
        // The word backend targets the backend object. Any other word selects the MonoBehaviours
        // on that object itself, inactive ones included because of the true argument; the Where
        // drops those of its children. A name not in Objects throws KeyNotFoundException.
        IEnumerable<object> targets = words[0] == "backend" ? new object[] { scene.Backend } : scene.Objects[words[0]].transform.GetComponentsInChildren<MonoBehaviour>(true).Where(b => b.gameObject == scene.Objects[words[0]]);
        foreach (object target in targets)
        {
            // A public field holding an InputField is checked before any method of the same name.
            // The remaining words, joined by single spaces, become its text: "login userNameInput
            // alice" sets the text to "alice".
            if (target.GetType().GetField(words[1])?.GetValue(target) is InputField input)
            {
                input.text = string.Join(" ", words.Skip(2));
                return;
            }
            // Takes the first public method, inherited ones included, whose name matches and whose
            // parameter count equals the number of words after the second. Overloads that differ
            // only in parameter types go to whichever one comes first.
            MethodInfo method = target.GetType().GetMethods().FirstOrDefault(m => m.Name == words[1] && m.GetParameters().Length == words.Length - 2);
            if (method != null)
            {
                // Each word is converted to its parameter's type with the invariant culture, so
                // "0.5" parses with a dot; the word null passes null. "editor SetColor Hair 1 0.5
                // 0" calls SetColor("Hair", 1f, 0.5f, 0f).
                object[] arguments = method.GetParameters().Select((p, i) => words[i + 2] == "null" ? null : Convert.ChangeType(words[i + 2], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
                method.Invoke(target, arguments);
                return;
            }
        }
        // Reached when no target has a matching field or method; Main's catch prints this message.
        throw new ArgumentException("No handler or input field " + words[1] + " on " + words[0]);
    }

    /// <summary>
    /// What the screen shows: each object's visibility, texts, sprites, colours and animation.
    /// </summary>
    static Dictionary<string, string> Screen()
    {
        Dictionary<string, string> shown = new Dictionary<string, string>();
        foreach (GameObject item in GameObject.All)
        {
            string path = item.name;
            // Ancestor names are put in front one at a time. ladderHead3 becomes
            // tournamentCanvas/tournamentLadder/ladderHead3.
            for (Transform parent = item.transform.parent; parent != null; parent = parent.parent)
            {
                path = parent.gameObject.name + "/" + path;
            }
            // This is activeSelf, so an object under a hidden canvas still shows True when its own
            // flag is set.
            shown[path + " active"] = item.activeSelf.ToString();
            // Only the components on this object count, inactive ones included; each child is
            // visited on its own turn of the outer loop.
            foreach (Component component in item.transform.GetComponentsInChildren<Component>(true).Where(c => c.gameObject == item))
            {
                // An Image with no sprite yields null and is skipped. A SpriteRenderer with no
                // sprite still yields a value, starting with a space, because a null string joins
                // as empty.
                string value = component switch
                {
                    TextMeshPro text => "\"" + text.text + "\"",
                    Text text => "\"" + text.text + "\"",
                    InputField input => "\"" + input.text + "\"",
                    Image image => image.sprite?.name,
                    SpriteRenderer renderer => renderer.sprite?.name + " " + renderer.color + " order " + renderer.sortingOrder,
                    Animator animator => States.FirstOrDefault(s => animator.GetCurrentAnimatorStateInfo(0).IsName(s)),
                    _ => null
                };
                if (value != null)
                {
                    // The key ends in the component's type name, so two components of one type on
                    // one object overwrite each other and only the last one shows.
                    shown[path + " " + component.GetType().Name] = value;
                }
            }
        }
        return shown;
    }
}

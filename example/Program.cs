// The start: opens a scene (Menu1 unless one is named), plays the key script read from standard
// input a line at a time and prints a snapshot after each line.
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

static class Program
{
    static void Main(string[] args)
    {
        Scenes.Open(args.Length > 0 ? args[0] : "Menu1");
        Snapshot();
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#")) continue;
            if (words[0] == "send" && words.Length == 3) Send(words[1], words[2]);
            else if (int.TryParse(words[0], out int frames)) Play(frames, words.Skip(1));
            else Console.WriteLine("unknown line: " + line);
            Snapshot();
        }
        if (Engine.quit) Console.WriteLine("the game quit");
    }

    static void Play(int frames, IEnumerable<string> names)
    {
        var keys = new List<KeyCode>();
        foreach (string name in names)
        {
            if (Enum.TryParse(name, out KeyCode key)) keys.Add(key);
            else Console.WriteLine("unknown key: " + name);
        }
        Engine.Hold(keys.ToArray());
        for (int i = 0; i < frames && !Engine.quit; i++) Engine.Frame();
    }

    // What a UI button's click does: calls that public method on the object's components.
    static void Send(string objectName, string method)
    {
        GameObject target = Engine.Objects().FirstOrDefault(o => o.name == objectName);
        if (target == null)
        {
            Console.WriteLine("no active object: " + objectName);
            return;
        }
        var found = target.GetComponents<MonoBehaviour>()
            .Select(b => (b, m: b.GetType().GetMethod(method, Type.EmptyTypes)))
            .Where(p => p.m != null).ToList();
        if (found.Count == 0) Console.WriteLine("no method " + method + " on " + objectName);
        foreach (var (b, m) in found) m.Invoke(b, null);
    }

    static void Snapshot()
    {
        var texts = Engine.Objects().Select(o => o.GetComponent<TMP_Text>()).Where(t => t != null).Select(t => " | " + t.text);
        Console.WriteLine($"== frame {Engine.frame}, scene {SceneManager.GetActiveScene().name}{string.Concat(texts)}");
        foreach (GameObject o in Engine.Objects().Where(o => o.tag != "Untagged" || o.GetComponent<Rigidbody>() != null))
        {
            Transform parent = o.transform.parent;
            Console.WriteLine($"   {o.name} [{o.tag}] in {(parent == null ? "-" : parent.name)} at {o.transform.position}");
        }
    }
}

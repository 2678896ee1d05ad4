// Helpers shared by the tests: the engine is static, so the tests run one at a time.
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Play
{
    public static void Open(string scene) => Scenes.Open(scene);

    public static void Run(int frames, params KeyCode[] keys)
    {
        Engine.Hold(keys);
        for (int i = 0; i < frames; i++) Engine.Frame();
        Engine.Hold();
    }

    public static GameObject Find(string name) => Engine.Objects().FirstOrDefault(o => o.name == name);

    public static T Get<T>(string name) => Find(name).GetComponent<T>();

    // Sets a script's private field, to put the game in a state that is otherwise left to chance.
    public static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
}

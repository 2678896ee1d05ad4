// Builds each scene in code when it loads, the way the game's scene files would: the project's own
// components, placeholder clips, and prefabs under an inactive "Prefabs" object.
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Scenes
{
    public const int FanLayer = 8;
    public const int PlayerLayer = 9;

    static Transform prefabs;

    static Scenes()
    {
        SceneManager.sceneLoaded += (scene, mode) => Build(scene.name);
    }

    /// <summary>Starts afresh in the named scene, which loads at the end of one frame.</summary>
    public static void Open(string name)
    {
        Engine.Reset();
        SceneManager.LoadScene(name);
        Engine.Frame();
    }

    static void Build(string name)
    {
        prefabs = Make("Prefabs", Vector3.zero).transform;
        prefabs.gameObject.SetActive(false);
        switch (name)
        {
            case "Menu1": Menu(); break;
            case "GameOverScene": GameOver(); break;
        }
    }

    static void Menu()
    {
        Camera main = Make("Main Camera", new Vector3(0, 1, -12)).AddComponent<Camera>();
        Make("Menu", Vector3.zero).AddComponent<MenuController>();
        foreach (float x in new[] { -2f, 2f })
        {
            GameObject ragdoll = Make(x < 0 ? "Ragdoll1" : "Ragdoll2", new Vector3(x, 1, 0));
            ragdoll.AddComponent<Rigidbody>();
            ragdoll.AddComponent<FloatingRagdoll>().mainCamera = main;
        }
    }

    static void GameOver()
    {
        Make("Main Camera", new Vector3(0, 1, -10)).AddComponent<Camera>();
        Scores();
        Make("Menu", Vector3.zero).AddComponent<MenuController>();
    }

    static void Scores()
    {
        ScoreUI ui = Make("ScoreUI", Vector3.zero).AddComponent<ScoreUI>();
        ui.player1ScoreText = Make("Player1Score", Vector3.zero, ui.transform).AddComponent<TMP_Text>();
        ui.player2ScoreText = Make("Player2Score", Vector3.zero, ui.transform).AddComponent<TMP_Text>();
    }

    static GameObject Make(string name, Vector3 localPosition, Transform parent = null, string tag = "Untagged")
    {
        var o = new GameObject(name) { tag = tag };
        o.transform.SetParent(parent);
        o.transform.localPosition = localPosition;
        return o;
    }

    static BoxCollider Box(GameObject o, Vector3 size, bool trigger = false)
    {
        BoxCollider c = o.AddComponent<BoxCollider>();
        c.size = size;
        c.isTrigger = trigger;
        return c;
    }

    static Rigidbody Body(GameObject o, bool kinematic)
    {
        Rigidbody rb = o.AddComponent<Rigidbody>();
        rb.isKinematic = kinematic;
        return rb;
    }

    static AudioClip Clip(string name, float seconds = 0.5f) => AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
}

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
    static Camera camera1, camera2;
    static BubbleMovement player1, player2;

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
            case "MapTruck": Arena(); Truck(); break;
            case "MapFan": Arena(); Fans(); break;
            case "MapIce": Arena(); Ice(); break;
            case "MapUFO": Arena(); Ufo(); break;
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

    // What every arena has: rounds, ground, the two bubbles, scores, a kill zone and two cameras.
    static void Arena()
    {
        Make("GameManager", Vector3.zero).AddComponent<GameManager>().scenes = new[] { "MapTruck", "MapFan", "MapIce", "MapUFO" };
        Box(Make("Ground", new Vector3(0, -0.5f, 0), null, "Ground"), new Vector3(40, 1, 40));
        GameObject deathEffect = Make("DeathEffect", Vector3.zero, prefabs);
        deathEffect.AddComponent<ParticleSystem>();
        player1 = Bubble("Player1", new Vector3(-3, 1, 0), 90, deathEffect);
        player2 = Bubble("Player2", new Vector3(3, 1, 0), -90, deathEffect);
        Scores();
        Box(Make("KillZone", new Vector3(0, -6, 0)), new Vector3(200, 2, 200), true).gameObject.AddComponent<KillZone>();
        camera1 = Make("Camera1", new Vector3(-3, 3, -8)).AddComponent<Camera>();
        camera2 = Make("Camera2", new Vector3(3, 3, -8)).AddComponent<Camera>();
    }

    static BubbleMovement Bubble(string name, Vector3 position, float yaw, GameObject deathEffect)
    {
        GameObject o = Make(name, position, null, name);
        o.layer = PlayerLayer;
        o.transform.rotation = Quaternion.Euler(0, yaw, 0);
        Body(o, false);
        Box(o, Vector3.one);
        BubbleMovement bubble = o.AddComponent<BubbleMovement>();
        bubble.isPlayer1 = name == "Player1";
        bubble.leftArm = Make("LeftArm", new Vector3(-0.6f, 0, 0), o.transform).transform;
        bubble.rightArm = Make("RightArm", new Vector3(0.6f, 0, 0), o.transform).transform;
        bubble.leftHand = Box(Make("LeftHand", new Vector3(-0.4f, 0, 0), bubble.leftArm), Vector3.one * 0.3f).transform;
        bubble.rightHand = Box(Make("RightHand", new Vector3(0.4f, 0, 0), bubble.rightArm), Vector3.one * 0.3f).transform;
        bubble.swordSound = Clip("sword");
        bubble.punchSound = Clip("punch");
        bubble.deathEffectPrefab = deathEffect;
        o.AddComponent<PlayerHealth>().dieSound = Clip("die");
        return bubble;
    }

    static void Truck()
    {
        foreach (var (cam, bubble) in new[] { (camera1, player1), (camera2, player2) })
        {
            CameraForTruck follow = cam.gameObject.AddComponent<CameraForTruck>();
            follow.target = bubble.transform;
            follow.offset = new Vector3(0, 3, -8);
            follow.isPlayer1 = bubble == player1;
            follow.cam = cam;
        }

        GameObject building = Make("Building", Vector3.zero, prefabs, "Building");
        building.transform.localScale = new Vector3(4, 8, 4);
        building.AddComponent<Renderer>();
        GameObject background = Make("Background", Vector3.zero);
        ObjectPool pool = background.AddComponent<ObjectPool>();
        pool.prefab = building;
        background.AddComponent<LoopingBackground>().objectPool = pool;

        GameObject bullet = Make("Bullet", Vector3.zero, prefabs);
        Body(bullet, false).useGravity = false;
        Box(bullet, Vector3.one * 0.1f, true);
        bullet.AddComponent<Bullet>();
        GameObject sword = Weapon("Sword", new Vector3(0.2f, 1, 0.2f));
        GameObject gunObject = Weapon("Gun", new Vector3(0.2f, 0.3f, 0.6f));
        Gun gun = gunObject.AddComponent<Gun>();
        gun.firePoint = Make("FirePoint", new Vector3(0, 0, 0.4f), gunObject.transform).transform;
        gun.bulletPrefab = bullet;
        gun.player1Camera = camera1;
        gun.player2Camera = camera2;

        ItemSpawner spawner = Make("ItemSpawner", Vector3.zero).AddComponent<ItemSpawner>();
        spawner.itemPrefabs = new[] { sword, gunObject };
        spawner.spawnPoints = new[] { Make("SpawnPoint1", new Vector3(-1, 0, 0)).transform, Make("SpawnPoint2", new Vector3(1, 0, 0)).transform };
        spawner.spawnInterval = 0.8f;
    }

    static void Fans()
    {
        foreach (var (cam, bubble) in new[] { (camera1, player1), (camera2, player2) })
        {
            CameraFollow follow = cam.gameObject.AddComponent<CameraFollow>();
            follow.target = bubble.transform;
            follow.offset = new Vector3(0, 2, -6);
            follow.isPlayer1 = bubble == player1;
            follow.collisionMask = 1 << FanLayer;
            follow.cam = cam;
        }

        GameObject fans = Make("Fans", Vector3.zero);
        Body(fans, true);
        FanController controller = fans.AddComponent<FanController>();
        controller.fan1 = Fan("Fan1", new Vector3(-3, 1, 3.5f), fans.transform);
        controller.fan2 = Fan("Fan2", new Vector3(3, 1, 3.5f), fans.transform);
        controller.fanSound = Clip("fan", 4);
    }

    // A fan on the fans' layer, its light, and in front of it the push zone that is its collider.
    static FanController.FanSetup Fan(string name, Vector3 position, Transform fans)
    {
        GameObject fan = Make(name, position, fans);
        fan.layer = FanLayer;
        Box(fan, Vector3.one);
        GameObject light = Make(name + "Light", new Vector3(0, 1, 0), fan.transform);
        light.AddComponent<Renderer>();
        GameObject zone = Make(name + "Zone", new Vector3(0, 0, -1.5f), fan.transform);
        zone.transform.localScale = new Vector3(2, 2, 2);
        PushZone push = zone.AddComponent<PushZone>();
        push.windParticles = zone.AddComponent<ParticleSystem>();
        push.warningSound = Clip("warning", 1);
        return new FanController.FanSetup { fan = fan, light = light, fanCollider = Box(zone, Vector3.one, true) };
    }

    static void Ice()
    {
        foreach (var (cam, bubble) in new[] { (camera1, player1), (camera2, player2) })
        {
            PlayerCamera follow = cam.gameObject.AddComponent<PlayerCamera>();
            follow.target = bubble.transform;
            follow.isPlayerOne = bubble == player1;
        }

        GameObject area = Make("SpawnArea", new Vector3(0, 6, 0));
        area.transform.localScale = new Vector3(6, 0.1f, 2);
        area.AddComponent<Renderer>();
        GameObject spike = Make("IceSpike", Vector3.zero, prefabs);
        Body(spike, false);
        Box(spike, new Vector3(0.2f, 0.2f, 1));
        spike.AddComponent<IceSpike>();
        IceSpikeController spikes = Make("IceSpikes", Vector3.zero).AddComponent<IceSpikeController>();
        spikes.spawnArea = area.transform;
        spikes.iceSpikePrefab = spike;

        Box(Make("Platform", new Vector3(0, 0.25f, -4)), new Vector3(3, 0.5f, 3)).gameObject.AddComponent<RandomPlatformMover>();
    }

    static void Ufo()
    {
        SplitScreenCamera rig = Make("CameraRig", Vector3.zero).AddComponent<SplitScreenCamera>();
        rig.player1 = player1.transform;
        rig.player2 = player2.transform;
        rig.camera1 = camera1;
        rig.camera2 = camera2;
        camera1.gameObject.AddComponent<CameraShake>();
        camera2.gameObject.AddComponent<CameraShake>();

        GameObject ufo = Make("UFO", new Vector3(0, 6, 0), null, "UFO");
        Body(ufo, true);
        Box(ufo, new Vector3(2, 0.5f, 2));
        UFOController shuttle = ufo.AddComponent<UFOController>();
        shuttle.pointA = Make("PointA", new Vector3(-4, 6, 0)).transform;
        shuttle.pointB = Make("PointB", new Vector3(4, 6, 0)).transform;
        ufo.AddComponent<UFOAttack>().alienSound = Clip("alien");
        ufo.AddComponent<pullItemUFO>().pullableLayer = 1 << PlayerLayer;
    }

    static GameObject Weapon(string name, Vector3 size)
    {
        GameObject o = Make(name, Vector3.zero, prefabs, "Weapon");
        Box(o, size, true);
        Body(o, true);
        o.AddComponent<WeaponGravity>();
        o.AddComponent<Item>();
        o.AddComponent<Weapon>();
        return o;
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
        o.transform.localRotation = Quaternion.identity;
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

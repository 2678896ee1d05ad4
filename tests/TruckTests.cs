/*
 * Checks the truck arena: a picked-up gun firing bursts and shaking both cameras, bullets, items
 * dropped onto spawn points, weapons falling and removing objects, pooled scrolling buildings and
 * split-screen cameras. Tests open MapTruck, often disable the ItemSpawner so its random items
 * don't change the counts, and create helper objects tagged "Player" to trigger contacts.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class TruckTests
{
    /// <summary>
    /// Counts live objects with that exact name, such as "Bullet(Clone)".
    /// </summary>
    static int Count(string name) => Engine.Objects().Count(o => o.name == name);

    // Something tagged exactly "Player", which the scenes' bubbles are not.
    static GameObject Tagged(Vector3 position)
    {
        var o = new GameObject("Tagged") { tag = "Player" };
        // The collider lets this object touch bullets, items and weapons.
        o.AddComponent<BoxCollider>();
        o.transform.position = position;
        return o;
    }

    static ItemSpawner Spawner() => Play.Get<ItemSpawner>("ItemSpawner");

    [Fact]
    public void APickedUpGunFiresABurstAndShakesBothCameras()
    {
        Play.Open("MapTruck");
        Spawner().enabled = false;
        // The follow scripts are disabled, so only the shake can move Camera2 away from rest.
        foreach (string cam in new[] { "Camera1", "Camera2" }) Play.Get<CameraForTruck>(cam).enabled = false;
        Transform camera = Play.Find("Camera2").transform;
        Vector3 rest = camera.position;
        // Index 1 holds the gun prefab; placed on Player1, it is picked up and fires one bullet
        // within a single run.
        Object.Instantiate(Spawner().itemPrefabs[1], Play.Find("Player1").transform.position, Quaternion.identity);
        Play.Run(1);
        Assert.Equal(1, Count("Bullet(Clone)"));
        Assert.NotEqual(rest, camera.position);
        Play.Run(10);
        Assert.Equal(rest, camera.position);

        Object.FindObjectOfType<Gun>().StartFiring();
        Play.Run(600);
        // The second burst brings the total to 5 bullets.
        Assert.Equal(5, Count("Bullet(Clone)"));
    }

    [Fact]
    public void ABurstWithoutFirePointStillCountsItsShots()
    {
        Play.Open("MapTruck");
        Gun gun = Object.Instantiate(Spawner().itemPrefabs[1]).GetComponent<Gun>();
        Transform firePoint = gun.firePoint;
        // Without a fire point the burst spawns nothing but still spends its shots, so after 620
        // runs it is over and the next StartFiring fires at once.
        gun.firePoint = null;
        gun.StartFiring();
        Play.Run(620);
        Assert.Equal(0, Count("Bullet(Clone)"));
        gun.firePoint = firePoint;
        gun.StartFiring();
        Assert.Equal(1, Count("Bullet(Clone)"));
    }

    [Fact]
    public void ABulletTouchingAPlayerTaggedObjectIsRemoved()
    {
        Play.Open("MapTruck");
        GameObject bullet = Object.Instantiate(Spawner().itemPrefabs[1].GetComponent<Gun>().bulletPrefab, new Vector3(9, 9, 9), Quaternion.identity);
        Tagged(new Vector3(9, 9, 9));
        Play.Run(1);
        Assert.True(bullet == null);
    }

    [Fact]
    public void ItemsDropAboveFreeSpawnPointsAndFreeThemWhenCollected()
    {
        Play.Open("MapTruck");
        Play.Run(49);
        GameObject item = Engine.Objects().Single(o => o.GetComponent<Item>() != null);
        Transform point = Spawner().spawnPoints[item.GetComponent<Item>().spawnerIndex];
        // The item sits at the x of the spawn point recorded in its spawnerIndex.
        Assert.Equal(point.position.x, item.transform.position.x);
        Assert.InRange(item.transform.position.y, 4.9f, 5f);

        Play.Run(200);
        Assert.Equal(2, Engine.Objects().Count(o => o.GetComponent<Item>() != null));
        Spawner().OnItemCollected(7);

        // Touching a Player-tagged object collects the item and frees its spawn point, so within
        // 50 runs a single new item drops at that same x.
        Tagged(item.transform.position);
        Play.Run(1);
        Assert.True(item == null);
        Play.Run(50);
        Assert.Single(Engine.Objects(), o => o.GetComponent<Item>() != null && o.transform.position.x == point.position.x);
    }

    [Fact]
    public void WeaponsFallToTheGroundAndRemoveAnotherPlayersObject()
    {
        Play.Open("MapTruck");
        Spawner().enabled = false;
        GameObject kept = Object.Instantiate(Spawner().itemPrefabs[0], new Vector3(9, 3, 9), Quaternion.identity);
        GameObject sword = Object.Instantiate(Spawner().itemPrefabs[0], new Vector3(12, 3, 9), Quaternion.identity);
        // Kept's owner tag matches the helper's tag, so kept and its helper both stay, while the
        // sword removes itself and the other helper.
        kept.GetComponent<Weapon>().ownerTag = "Player";
        Play.Run(60);
        float rest = sword.transform.position.y;
        // Within 60 runs the sword lands between 0 and 0.6 high, then holds that height.
        Assert.InRange(rest, 0, 0.6f);
        Play.Run(30);
        Assert.Equal(rest, sword.transform.position.y);

        GameObject owner = Tagged(kept.transform.position), other = Tagged(sword.transform.position);
        Play.Run(1);
        Assert.True(kept != null && owner != null);
        Assert.True(sword == null && other == null);
    }

    [Fact]
    public void FiveBuildingsScrollLeftAndAreRecycledThroughThePool()
    {
        Play.Open("MapTruck");
        Play.Run(1);
        var buildings = Engine.Objects().Where(o => o.name == "Building(Clone)").ToList();
        // Adding 5/60 cancels the leftward drift of one run, so the spawn positions compare as 20
        // to 60 in steps of 10.
        Assert.Equal(new[] { 20f, 30f, 40f, 50f, 60f }, buildings.Select(b => (float)System.Math.Round(b.transform.position.x + 5 / 60f, 2)));
        Play.Run(480);
        var now = Engine.Objects().Where(o => o.name == "Building(Clone)").ToList();
        Assert.Equal(5, now.Count);
        Assert.All(now, b => Assert.Contains(b, buildings));
        // The same five objects are reused, and the first has been moved back to the right of x
        // 19.
        Assert.Contains(now, b => b.transform.position.x > 19 && b == buildings[0]);
    }

    [Fact]
    public void TruckCamerasTakeHalfTheScreenAndFollowTheirBubble()
    {
        Play.Open("MapTruck");
        Play.Run(120);
        Camera left = Play.Get<Camera>("Camera1"), right = Play.Get<Camera>("Camera2");
        Assert.Equal(0f, left.rect.x);
        Assert.Equal(0.5f, right.rect.x);
        Transform p2 = Play.Find("Player2").transform;
        // Camera2 stays within 0.5 of Player2 offset by (0, 3, -8) and points at it within 2
        // degrees.
        Assert.True(Vector3.Distance(right.transform.position, p2.position + new Vector3(0, 3, -8)) < 0.5f);
        Assert.True(Vector3.Angle(right.transform.forward, p2.position - right.transform.position) < 2);
    }
}

/*
 * Tests for the arena hazards: the MapFan fans and push zones, the MapIce spikes and moving
 * platform, and the MapUFO ship. They mostly check timings as frame counts, scores in
 * GameManager.Instance, and which objects still exist. Hold pins a bubble the same way
 * CameraTests.Still does, without turning it. Light reads the material colour of the renderer on
 * the object named after the fan plus "Light".
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class HazardTests
{
    static Transform Player(int n) => Play.Find("Player" + n).transform;

    static Color Light(string fan) => Play.Get<Renderer>(fan + "Light").material.color;

    // Holds a bubble still where it is put.
    static Transform Hold(int n, Vector3 position)
    {
        Transform p = Player(n);
        p.GetComponent<BubbleMovement>().enabled = false;
        p.GetComponent<Rigidbody>().isKinematic = true;
        p.position = position;
        return p;
    }

    [Fact]
    public void FansTakeTurnsYellowThenRedWithColliderAndSoundThenBlue()
    {
        Play.Open("MapFan");
        Collider zone = Play.Get<Collider>("Fan1Zone");
        // After the first frame, Fan1 is yellow, Fan2 is blue and Fan1's zone collider is off.
        Play.Run(1);
        AudioSource sound = Play.Get<AudioSource>("Fans");
        Assert.Equal(Color.yellow, Light("Fan1"));
        Assert.Equal(Color.blue, Light("Fan2"));
        Assert.False(zone.enabled);
        // Counted from the start, Fan1 is red with its zone and the shared "Fans" sound on at
        // frame 191 and blue and silent at frame 431. By frame 671 Fan2 has left blue.
        Play.Run(190);
        Assert.Equal(Color.red, Light("Fan1"));
        Assert.True(zone.enabled && sound.isPlaying);
        Play.Run(240);
        Assert.Equal(Color.blue, Light("Fan1"));
        Assert.False(zone.enabled || sound.isPlaying);
        Play.Run(240);
        Assert.NotEqual(Color.blue, Light("Fan2"));
    }

    [Fact]
    public void APushZoneKnocksOutOnEntryAndWarnsWhileAPlayerStays()
    {
        Play.Open("MapFan");
        Play.Run(1);
        Collider zone = Play.Get<Collider>("Fan1Zone");
        // The zone is switched on by hand so the test does not depend on the fan timer.
        zone.enabled = true;
        Hold(1, zone.transform.position);
        // Player 1 entering the zone gives player 2 a point at once, and the zone's particles are
        // stopped.
        Play.Run(1);
        Assert.Equal(1, GameManager.Instance.player2Score);
        Assert.False(Play.Get<ParticleSystem>("Fan1Zone").isPlaying);

        // The round is over, so the next player who enters stays in the zone.
        Transform p2 = Hold(2, zone.transform.position);
        // Player 2 still overlaps the zone bounds after 2 frames, so the zone's sound plays.
        // Lifting player 2 by 5 ends the overlap, and Physics.Step's exit message must stop the
        // sound.
        Play.Run(2);
        Assert.True(Play.Get<AudioSource>("Fan1Zone").isPlaying);
        p2.position += Vector3.up * 5;
        Play.Run(1);
        Assert.False(Play.Get<AudioSource>("Fan1Zone").isPlaying);
    }

    [Fact]
    public void APushZoneWithoutParticlesIsReported()
    {
        Play.Open("MapFan");
        Play.Get<PushZone>("Fan2Zone").windParticles = null;
        var output = new StringWriter();
        // Console output is captured for one frame and then pointed back at standard output with
        // AutoFlush, so later tests still print.
        System.Console.SetOut(output);
        Play.Run(1);
        System.Console.SetOut(new StreamWriter(System.Console.OpenStandardOutput()) { AutoFlush = true });
        Assert.Contains("Error: Particle System", output.ToString());
    }

    [Fact]
    public void IceSpikesFallInWavesOverTheAreaHurtPlayersAndMeltOnTheGround()
    {
        Play.Open("MapIce");
        // Both players are held at (±20, 1, 20), away from where the spikes fall.
        Transform p1 = Hold(1, new Vector3(20, 1, 20));
        Hold(2, new Vector3(-20, 1, 20));
        Play.Run(1);
        var wave = Engine.Objects().Where(o => o.name == "IceSpike(Clone)").ToList();
        // The first wave must hold exactly 5 clones, all within 3 of the centre on x and 1 on z.
        Assert.Equal(5, wave.Count);
        Assert.All(wave, s => Assert.True(Mathf.Abs(s.transform.position.x) <= 3 && Mathf.Abs(s.transform.position.z) <= 1));
        Play.Run(120);
        // The list keeps references to the clones; a destroyed clone compares equal to null, so
        // after 120 frames every one of them must be gone.
        Assert.All(wave, s => Assert.True(s == null));

        GameObject prefab = Play.Get<IceSpikeController>("IceSpikes").iceSpikePrefab;
        // The spike spawner is switched off. Spikes are then dropped by hand from 2 above player
        // 1, rotated 90 degrees about x.
        Play.Find("IceSpikes").SetActive(false);
        p1.GetComponent<PlayerHealth>().health = 2;
        Object.Instantiate(prefab, p1.position + Vector3.up * 2, Quaternion.Euler(90, 0, 0));
        Play.Run(60);
        // With health set to 2, the first spike only takes one point. The second spike destroys
        // player 1 and gives player 2 a point.
        Assert.Equal(1, p1.GetComponent<PlayerHealth>().health);
        Assert.Equal(0, GameManager.Instance.player2Score);
        Object.Instantiate(prefab, p1.position + Vector3.up * 2, Quaternion.Euler(90, 0, 0));
        Play.Run(60);
        Assert.Equal(1, GameManager.Instance.player2Score);
        Assert.True(p1 == null);
    }

    [Fact]
    public void ThePlatformIdlesThenMovesAndCarriesWhatIsOnIt()
    {
        Play.Open("MapIce");
        Play.Find("IceSpikes").SetActive(false);
        Transform platform = Play.Find("Platform").transform;
        // Physics.Step gives no collision response and this body has no gravity, so the box can
        // move only if the game moves it.
        var box = new GameObject("Box");
        box.transform.position = platform.position + Vector3.up * 0.5f;
        box.AddComponent<BoxCollider>();
        Rigidbody body = box.AddComponent<Rigidbody>();
        body.useGravity = false;
        // Both stay at x = 0 for 50 frames. After 300 more, the platform is away from 0 but within
        // ±3, with the box within 0.1 of it on x.
        Play.Run(50);
        Assert.Equal(0, platform.position.x);
        Assert.Equal(0, box.transform.position.x);
        Play.Run(300);
        Assert.NotEqual(0, platform.position.x);
        Assert.InRange(platform.position.x, -3, 3);
        Assert.Equal(platform.position.x, box.transform.position.x, 0.1f);
    }

    [Fact]
    public void TheUfoShuttlesWithWaitsPullsFromBelowAndHurtsOnTouch()
    {
        Play.Open("MapUFO");
        Transform ufo = Play.Find("UFO").transform;
        Hold(1, new Vector3(-20, 1, 0));
        Transform p2 = Hold(2, new Vector3(20, 1, 0));
        // The UFO is at x = -4 after 90 frames and still after 370, both to 2 decimals. By frame
        // 430 it has moved past -3.5.
        Play.Run(90);
        Assert.Equal(-4, ufo.position.x, 2);
        Play.Run(280);
        Assert.Equal(-4, ufo.position.x, 2);
        Play.Run(60);
        Assert.True(ufo.position.x > -3.5f);

        Rigidbody body = p2.GetComponent<Rigidbody>();
        body.isKinematic = false;
        body.useGravity = false;
        // Player 2 is made free to move, with gravity off, and placed 4 below the UFO.
        p2.position = ufo.position - Vector3.up * 4;
        Play.Run(1, KeyCode.S);
        // Holding S for one frame must give a vertical speed of 4.5, and the next frame 15, each
        // to 1 decimal. Touching the UFO within 20 more frames scores for player 1.
        Assert.Equal(4.5f, body.velocity.y, 1);
        Play.Run(1);
        Assert.Equal(15, body.velocity.y, 1);
        Play.Run(20);
        Assert.Equal(1, GameManager.Instance.player1Score);
    }
}

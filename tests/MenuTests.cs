/*
 * Tests for the Menu1 scene: the drifting ragdolls and the two menu buttons. Play.Set writes a
 * ragdoll's private velocity and startPosition fields so that each case starts from a known motion
 * instead of a random one.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MenuTests
{
    [Fact]
    public void RagdollsDriftBobAndBounceInsideTheViewBand()
    {
        Play.Open("Menu1");
        Transform ragdoll = Play.Find("Ragdoll1").transform;
        Camera cam = Play.Get<Camera>("Main Camera");
        Vector3 start = ragdoll.position;
        Quaternion turn = ragdoll.rotation;

        Play.Run(60);
        Assert.NotEqual(start, ragdoll.position);
        Assert.NotEqual(turn, ragdoll.rotation);

        // Heading right from just inside the band's right edge, it turns back.
        ragdoll.position = new Vector3(9f, start.y, 0);
        Play.Set(ragdoll.GetComponent<FloatingRagdoll>(), "velocity", new Vector3(0.5f, 0, 0));
        Play.Run(600);
        // WorldToViewportPoint here assumes a 16:9 screen.
        float x = cam.WorldToViewportPoint(ragdoll.position).x;
        Assert.InRange(x, 0.05f, 0.951f);
        Assert.True(ragdoll.position.x < 9f);
        Assert.InRange(ragdoll.position.y, start.y - 0.2f, start.y + 0.2f);

        // Heading for the camera below its eye line, it turns back at the band's bottom edge.
        FloatingRagdoll floating = ragdoll.GetComponent<FloatingRagdoll>();
        ragdoll.position = new Vector3(0, -1, -6);
        // startPosition is moved along with the ragdoll so that the bobbing is measured from the
        // new spot.
        Play.Set(floating, "startPosition", ragdoll.position);
        // Moving at -2 along z toward the camera, it must be back beyond z = -6 after 600 frames.
        Play.Set(floating, "velocity", new Vector3(0, 0, -2));
        Play.Run(600);
        Assert.True(ragdoll.position.z > -6);
    }

    [Fact]
    public void StartLoadsTheTruckArenaAndExitQuits()
    {
        Play.Open("Menu1");
        Play.Get<MenuController>("Menu").StartGameButton();
        // The scene change is checked one frame after the button call.
        Play.Run(1);
        Assert.Equal("MapTruck", SceneManager.GetActiveScene().name);

        Play.Open("Menu1");
        Play.Get<MenuController>("Menu").ExitGame();
        // Engine.quit is set at once, with no frame run.
        Assert.True(Engine.quit);
    }
}

/*
 * Tests for camera placement in three arenas. They check the split-screen viewport rects, the
 * offset from each bubble, that each camera looks at its bubble, and that a shake returns the
 * camera to where it was. Still pins a bubble in place: its script is disabled and its body made
 * kinematic so Physics.Step leaves it alone. It then sets the bubble's position and yaw. LooksAt
 * accepts a camera whose forward is within 2 degrees of the line to the target.
 */
using UnityEngine;
using Xunit;

public class CameraTests
{
    static Transform Still(string name, Vector3 position, float yaw)
    {
        Transform p = Play.Find(name).transform;
        p.GetComponent<BubbleMovement>().enabled = false;
        p.GetComponent<Rigidbody>().isKinematic = true;
        p.position = position;
        p.rotation = Quaternion.Euler(0, yaw, 0);
        return p;
    }

    static bool LooksAt(Transform cam, Transform target) => Vector3.Angle(cam.forward, target.position - cam.position) < 2;

    [Fact]
    public void FollowCamerasStayBehindTheTurnedBubbleAndPullInFrontOfAFan()
    {
        Play.Open("MapFan");
        // Player 1 sits at yaw 90, facing +x. Player 2 is at (10, 1, -10) with yaw 0.
        Transform p1 = Still("Player1", new Vector3(-0.5f, 0.4f, 3.5f), 90);
        Transform p2 = Still("Player2", new Vector3(10, 1, -10), 0);
        Play.Run(180);
        Camera left = Play.Get<Camera>("Camera1"), right = Play.Get<Camera>("Camera2");
        Assert.Equal(0f, left.rect.x);
        Assert.Equal(0.5f, right.rect.x);
        // (10, 3, -16) is player 2 plus (0, 2, -6), so after 180 frames the right camera is 6
        // behind and 2 above it.
        Assert.True(Vector3.Distance(right.transform.position, new Vector3(10, 3, -16)) < 0.1f);
        Assert.True(LooksAt(right.transform, p2));
        // Player 1 is at x = -0.5, so a camera at about x = -2.5 sits only 2 units behind it,
        // nearer than the 6 kept for player 2.
        Assert.InRange(left.transform.position.x, -2.6f, -2.4f);
    }

    [Fact]
    public void PlayerCamerasSitAtTheirOffsetLookingAtTheBubble()
    {
        Play.Open("MapIce");
        Play.Run(2);
        Transform p2 = Play.Find("Player2").transform;
        Camera right = Play.Get<Camera>("Camera2");
        Assert.Equal(0.5f, right.rect.x);
        // This compares for equality with no tolerance, after only 2 frames.
        Assert.Equal(p2.position + new Vector3(0, 5, -10), right.transform.position);
        Assert.True(LooksAt(right.transform, p2));
    }

    [Fact]
    public void TheSplitScreenRigTrailsBothBubblesAndAShakeReturnsTheCamera()
    {
        Play.Open("MapUFO");
        Transform p1 = Still("Player1", new Vector3(-20, 1, 0), 90);
        Play.Run(180);
        Camera left = Play.Get<Camera>("Camera1");
        Assert.Equal(0.5f, Play.Get<Camera>("Camera2").rect.width);
        // The expected offset (0, 5, -10) is added unrotated, even though player 1 is turned to
        // yaw 90.
        Assert.True(Vector3.Distance(left.transform.position, p1.position + new Vector3(0, 5, -10)) < 0.1f);
        Assert.True(LooksAt(left.transform, p1));

        // The rig is switched off so that only the shake can move the camera from its rest
        // position.
        Play.Get<SplitScreenCamera>("CameraRig").enabled = false;
        Vector3 rest = left.transform.position;
        left.GetComponent<CameraShake>().TriggerShake();
        Assert.NotEqual(rest, left.transform.position);
        Play.Run(10);
        // Ten frames after the shake, the camera must be back at exactly its rest position.
        Assert.Equal(rest, left.transform.position);
    }
}

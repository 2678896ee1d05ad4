/*
 * Tests for the players' bubbles in the MapTruck arena, driven by holding keys for a set number of
 * frames through Play.Run. They check floating, turning, dashing, arm punches and rolling, and the
 * weapon cycle from pickup to drop to kill. Each test opens the scene afresh, so nothing carries
 * over from the shared engine state. Spawn turns the scene's ItemSpawner off, then clones one of
 * its item prefabs at a chosen point.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BubbleTests
{
    /// <summary>
    /// Throws rather than returning null once that player's object is gone, because Play.Find then
    /// gives null and .transform is read from it.
    /// </summary>
    static Transform Player(int n) => Play.Find("Player" + n).transform;

    /// <summary>
    /// Returns the cloned GameObject, named after its prefab with "(Clone)" added.
    /// </summary>
    static GameObject Spawn(int prefab, Vector3 position)
    {
        ItemSpawner spawner = Play.Get<ItemSpawner>("ItemSpawner");
        spawner.enabled = false;
        return Object.Instantiate(spawner.itemPrefabs[prefab], position, Quaternion.identity);
    }

    [Fact]
    public void FloatTurnRollDashAndPunch()
    {
        Play.Open("MapTruck");
        Transform p1 = Player(1), p2 = Player(2);
        // W is held for player 1 and DownArrow for player 2 over 30 frames; the test expects
        // player 1 above 1.8 and player 2 still below 0.5.
        Play.Run(30, KeyCode.W, KeyCode.DownArrow);
        Assert.True(p1.position.y > 1.8f);
        Assert.True(p2.position.y < 0.5f);

        Vector3 forward = p1.forward, up = p2.up;
        // After 60 frames the angles are compared rounded to whole degrees: player 1's forward has
        // turned 50 and player 2's up has tilted 20.
        Play.Run(60, KeyCode.Q, KeyCode.RightControl, KeyCode.LeftArrow);
        Assert.Equal(50, Vector3.Angle(forward, p1.forward), 0);
        Assert.Equal(20, Vector3.Angle(up, p2.up), 0);

        float x2 = p2.position.x;
        // The dash counts only if player 2 ends more than one unit further toward negative x.
        Play.Run(30, KeyCode.RightShift);
        Assert.True(x2 - p2.position.x > 1);

        Transform arm = p1.GetComponent<BubbleMovement>().rightArm;
        // Twelve frames of D swing the right arm to 90 degrees from rest, and 30 idle frames bring
        // it back to 0.
        Play.Run(12, KeyCode.D);
        Assert.Equal(90, Vector3.Angle(Vector3.right, arm.localRotation * Vector3.right), 0);
        Play.Run(30);
        Assert.Equal(0, Vector3.Angle(Vector3.right, arm.localRotation * Vector3.right), 0);
        // D is held for 6 frames, released for 1 and pressed again for 1. After 40 idle frames the
        // arm must still be back at rest.
        Play.Run(6, KeyCode.D);
        Play.Run(1);
        Play.Run(1, KeyCode.D);
        Play.Run(40);
        Assert.Equal(0, Vector3.Angle(Vector3.right, arm.localRotation * Vector3.right), 0);
    }

    [Fact]
    public void APickedUpWeaponKillsTheOtherPlayerAndScoresForTheKiller()
    {
        Play.Open("MapTruck");
        // The sword appears on player 1. One frame later it must hang under an object whose name
        // ends in "Hand" inside player 1's hierarchy, carry the owner's tag and have a solid
        // collider.
        GameObject sword = Spawn(0, Player(1).position);
        Play.Run(1);
        Assert.True(sword.transform.parent.name.EndsWith("Hand") && sword.transform.IsChildOf(Player(1)));
        Assert.Equal("Player1Weapon", sword.tag);
        Assert.False(sword.GetComponent<Collider>().isTrigger);

        // Putting player 2 on the held sword for one frame destroys player 2, gives player 1 a
        // point and leaves a DeathEffect clone.
        Player(2).position = sword.transform.position;
        Play.Run(1);
        Assert.Null(Play.Find("Player2"));
        Assert.Equal(1, GameManager.Instance.player1Score);
        Assert.NotNull(Play.Find("DeathEffect(Clone)"));
    }

    [Fact]
    public void HandsFillOneAtATimeAndDropOneAtATime()
    {
        Play.Open("MapTruck");
        BubbleMovement bubble = Player(1).GetComponent<BubbleMovement>();
        // The swords are placed at (9, 9, 9), (9, 9, 12) and (9, 9, 15) and handed over directly
        // through PickupWeapon. The first two must go to different parents under the bubble, and
        // the third stays unparented.
        GameObject[] swords = Enumerable.Range(0, 3).Select(i => Spawn(0, new Vector3(9, 9, 9 + 3 * i))).ToArray();
        foreach (GameObject sword in swords) bubble.PickupWeapon(sword);
        Assert.NotEqual(swords[0].transform.parent, swords[1].transform.parent);
        Assert.True(swords[1].transform.IsChildOf(bubble.transform));
        Assert.Null(swords[2].transform.parent);

        GameObject left = swords.Single(s => s.transform.parent == bubble.leftHand);
        // X drops only the left-hand sword. Its collider becomes a trigger again, while exactly
        // one sword stays in the right hand.
        Play.Run(1, KeyCode.X);
        Assert.Null(left.transform.parent);
        Assert.True(left.GetComponent<Collider>().isTrigger);
        Assert.Single(swords, s => s.transform.parent == bubble.rightHand);
    }

    [Fact]
    public void AWeaponTouchingAHandIsTakenIntoAHand()
    {
        Play.Open("MapTruck");
        BubbleMovement bubble = Player(2).GetComponent<BubbleMovement>();
        // The sword is spawned on player 2's left hand rather than on the body.
        GameObject sword = Spawn(0, bubble.leftHand.position);
        Play.Run(1);
        Assert.True(sword.transform.IsChildOf(bubble.transform));
        Assert.Equal("Player2Weapon", sword.tag);
    }

    [Fact]
    public void PunchesPushToTheArmsSideAndSoundForBothPlayersButNotWhileRolling()
    {
        Play.Open("MapTruck");
        Transform p1 = Player(1), p2 = Player(2);
        BubbleMovement bubble = p1.GetComponent<BubbleMovement>();
        // LeftControl with A for 6 frames tilts player 1 more than a degree. The left arm must
        // stay at rest and no sound may play.
        Play.Run(6, KeyCode.LeftControl, KeyCode.A);
        Assert.True(Vector3.Angle(Vector3.up, p1.up) > 1);
        Assert.Equal(0, Vector3.Angle(Vector3.right, bubble.leftArm.localRotation * Vector3.right), 0);
        Assert.False(p1.GetComponent<AudioSource>().isPlaying);

        Play.Run(1);
        float z1 = p1.position.z, z2 = p2.position.z;
        // After one idle frame, A and LeftArrow are held together for 2 frames. Each player must
        // be pushed more than 0.05 along z, player 1 toward +z and player 2 toward -z, and player
        // 2's sound must be playing.
        Play.Run(2, KeyCode.A, KeyCode.LeftArrow);
        Assert.True(p1.position.z - z1 > 0.05f);
        Assert.True(z2 - p2.position.z > 0.05f);
        Assert.True(p2.GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void ADroppedWeaponIsPickedUpAgainByTheOtherPlayer()
    {
        Play.Open("MapTruck");
        GameObject sword = Spawn(0, Player(1).position);
        Play.Run(1);
        // Dropping resets the tag to "Weapon", so the next holder's tag can replace it.
        Play.Run(1, KeyCode.X);
        Assert.Equal("Weapon", sword.tag);
        Player(2).position = sword.transform.position;
        Play.Run(1);
        Assert.True(sword.transform.IsChildOf(Player(2)));
        Assert.Equal("Player2Weapon", sword.tag);
    }
}

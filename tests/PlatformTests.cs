/*
 * Checks the platform pieces of the scene: player states on ground, wall and air, slide platforms,
 * break-force areas, jump paths for rope, trampoline and pole, rope parts and the swing. Most
 * tests move the player copy with Place, which sets position and velocity and re-evaluates state
 * without running physics, so each result depends only on those two values and on what the copy
 * has already seen. Swing and rope tests instead run game time or act on the scene's players.
 */
using UnityEngine;
using Xunit;

public class PlatformTests
{
    readonly Scene scene = SceneBuilder.Build();

    /// <summary>
    /// No Run happens between setting the values and UpdatePlayerState, so gravity does not change
    /// the velocity that is set; the copy is returned for chained checks.
    /// </summary>
    CollisionCheck Place(Vector3 position, Vector3 velocity)
    {
        var copy = scene.playerCopy;
        copy.transform.position = position;
        copy.GetRigid().velocity = velocity;
        copy.UpdatePlayerState();
        return copy;
    }

    [Fact]
    public void PlayerStateFollowsGroundWallAndAir()
    {
        Program.Run(0.02f);
        var copy = scene.playerCopy;
        copy.SetDirection(Vector3.right);
        // By the asserts, (0, 1) is on ground and x 19 touches a wall: moving up there climbs up,
        // moving down climbs down, standing still counts as air, and falling at (0, 10) is air.
        Assert.Equal(PlayerState.OnGround, Place(new Vector3(0, 1, 0), Vector3.zero).GetPlayerState());
        // Rising through ground while jumping is not a landing.
        Assert.Equal(PlayerState.OnAir, Place(new Vector3(0, 1, 0), Vector3.up).GetPlayerState());
        Assert.Equal(PlayerState.ClimbingUp, Place(new Vector3(19, 5, 0), Vector3.up).GetPlayerState());
        Assert.Equal(PlayerState.ClimbingDown, Place(new Vector3(19, 5, 0), Vector3.down).GetPlayerState());
        Assert.Equal(PlayerState.OnAir, Place(new Vector3(19, 5, 0), Vector3.zero).GetPlayerState());
        Assert.Equal(PlayerState.OnAir, Place(new Vector3(0, 10, 0), Vector3.down).GetPlayerState());

        // Sliding down the wall at x 19 and landing at x 18 turns the move direction from right to
        // left.
        Place(new Vector3(19, 5, 0), Vector3.down);
        Place(new Vector3(18, 1, 0), Vector3.down);
        Assert.Equal(PlayerState.OnGround, copy.GetPlayerState());
        Assert.Equal(Vector3.left.x, copy.GetComponent<Controller>().GetMoveDirection().x);
    }

    [Fact]
    public void SlidePlatformsKeepTheSpeedMultiplierAndOtherGroundRestoresIt()
    {
        Program.Run(0.02f);
        var copy = scene.playerCopy;
        copy.UpdateSpeedMultiplier(1.5f);
        // x 40 is a slide platform that keeps the 1.5 multiplier, whether standing on it or
        // falling there; the ground at x 0 and the air above it both reset it to 1.
        Place(new Vector3(40, 2, 0), Vector3.zero);
        Assert.Equal(1.5f, copy.PlayerSpeedMultiplier());
        Place(new Vector3(40, 5, 0), Vector3.down);
        Assert.Equal(1.5f, copy.PlayerSpeedMultiplier());
        Place(new Vector3(0, 5, 0), Vector3.down);
        Assert.Equal(1f, copy.PlayerSpeedMultiplier());
        copy.UpdateSpeedMultiplier(1.5f);
        Place(new Vector3(0, 10, 0), Vector3.down);
        Assert.Equal(1f, copy.PlayerSpeedMultiplier());
    }

    [Fact]
    public void BreakForceAreaPushesOnceUntilTheCollidersAreReset()
    {
        Program.Run(0.02f);
        var copy = scene.playerCopy;
        copy.SetDirection(Vector3.right);
        // The area at x -80 adds -5 to a zero x velocity once, a second update without
        // ResetColliders adds nothing, and after the reset it pushes again: -5 + -5 = -10.
        Place(new Vector3(-80, 5, 0), Vector3.zero);
        Assert.Equal(-5, copy.GetRigid().velocity.x);
        copy.UpdatePlayerState();
        Assert.Equal(-5, copy.GetRigid().velocity.x);
        copy.ResetColliders();
        copy.UpdatePlayerState();
        Assert.Equal(-10, copy.GetRigid().velocity.x);

        // A collider already seen does not hide a new break force behind it.
        copy.ResetColliders();
        Place(new Vector3(0, 1, 0), Vector3.zero);
        Place(new Vector3(-80, 1, 0), Vector3.zero);
        Assert.Equal(-5, copy.GetRigid().velocity.x);

        // Against the move direction, the area force keeps the direction on landing from a wall.
        Place(new Vector3(19, 5, 0), Vector3.down);
        Place(new Vector3(18, 1, 0), Vector3.down);
        Assert.Equal(1, copy.GetComponent<Controller>().GetMoveDirection().x);
    }

    [Fact]
    public void JumpPathsStartAtTheJumpPointsAndEndWhereTheCopyLands()
    {
        Program.Run(0.02f);
        // The part closest to the origin starts its jump path at (-50, 6, 0).
        var rope = scene.rope.GetClosestRopePart(Vector3.zero);
        rope.CalculateJumpPath();
        Assert.Equal(new Vector3(-50, 6, 0), SceneBuilder.JumpPath(rope)[0]);

        scene.trampoline.CalculatePaths();
        // Each of the three trampoline paths starts 0.5 up at its own x and lands between 0 and
        // 1.1 high, more than 10 units further right; ResetPath empties the list.
        var starts = new[] { -10f, -9f, -11f };
        for (int i = 0; i < 3; i++)
        {
            var path = scene.trampoline.paths[i];
            Assert.Equal(new Vector3(starts[i], 0.5f, 0), path[0]);
            Assert.InRange(path[path.Count - 1].y, 0, 1.1f);
            Assert.True(path[path.Count - 1].x > starts[i] + 10);
        }
        scene.trampoline.ResetPath();
        Assert.Empty(scene.trampoline.paths);

        scene.pole.CalculateJumpPath();
        var polePath = SceneBuilder.JumpPath(scene.pole);
        Assert.Equal(new Vector3(-30, 3, 0), polePath[0]);
        Assert.InRange(polePath[polePath.Count - 1].y, 0, 1.1f);
        // Working out the pole path leaves the copy parked at (-100, 1, 0). polePath is checked
        // empty after ResetPath, so the list JumpPath returns is the one ResetPath clears.
        Assert.Equal(new Vector3(-100, 1, 0), scene.playerCopy.transform.position);
        scene.pole.ResetPath();
        Assert.Empty(polePath);
    }

    [Fact]
    public void RopeFindsItsClosestPartAndCapsPushes()
    {
        Program.Run(0.02f);
        var player = scene.players[0];
        player.transform.position = new Vector3(-50, 5.1f, 0);
        // With the player at (-50, 5.1), the closest part is RopePart5 and its parent RopePart4;
        // two equal pushes to the right leave its x velocity at 10.
        var part = scene.rope.GetClosestRopePart(Vector3.zero).GetClosestRope(player);
        Assert.Equal("RopePart5", part.name);
        Assert.Equal("RopePart4", part.GetParentRope().name);
        part.AddForce(Vector3.right);
        part.AddForce(Vector3.right);
        Assert.Equal(10, part.GetComponent<Rigidbody>().velocity.x, 3);
    }

    [Fact]
    public void SwingMovesOnlyOnceStartedAndTellsItsNextStop()
    {
        Program.Run(0.3f);
        // The swing stays at 0 until StartSwing, even after 0.3 s of game time.
        Assert.Equal(0, scene.swing.GetSwingPosition());
        scene.swing.StartSwing();
        Program.Run(0.3f);
        Assert.Equal(0.809f, scene.swing.GetSwingPosition(), 2);
        // The parent's z angle is 45 degrees times the swing position. The stops trace a half
        // swing of 1 s: 1 is reached 0.5 s after the start (0.3 + 0.2), and from 0.6 s the next
        // stop, -1, is 0.9 s away, at 1.5 s.
        Assert.Equal(45 * 0.809f, scene.swing.transform.parent.localEulerAngles.z, 1);
        var stop = scene.swing.GetStopData();
        Assert.Equal(0.2f, stop.stopTime, 3);
        Assert.Equal(1, stop.stopPosition);
        Program.Run(0.3f);
        stop = scene.swing.GetStopData();
        Assert.Equal(0.9f, stop.stopTime, 3);
        Assert.Equal(-1, stop.stopPosition);
    }
}

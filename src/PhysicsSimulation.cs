/*
 * Predicts the flight of a player leaving a trampoline, pole or rope by driving the CollisionCheck
 * copy held in player. Each public simulation first sets direction and launch on that copy, then
 * SimulatePath moves it to the given point and steps it with fixed time steps, recording where it
 * is after each one. ResetPlayer clears the copy's rigid body, colliders and state, and puts it
 * back at its Awake position unless settings.updatePlayerPosition is set.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Simulates where a player leaving a platform goes: a player copy is placed at the jump point,
/// launched the platform's way and stepped until it lands or touches a wall.
/// </summary>
public class PhysicsSimulation : MonoBehaviour
{
    public enum Direction { Left, Right }

    public static PhysicsSimulation Instance;

    public CollisionCheck player;
    public int maxSteps = 500;
    private SimulateController settings;
    private Vector3 startPosition;

    void Awake()
    {
        Instance = this;
        settings = player.GetComponent<SimulateController>();
        startPosition = player.transform.position;
    }

    public List<Vector3> TrampolineSimulation(Vector3 position, Trampoline trampoline)
    {
        player.SetDirection(trampoline.GetMoveDirection());
        player.TrampolineJump(trampoline.GetJumpDirection());
        return SimulatePath(position);
    }

    public List<Vector3> PoleSimulation(Vector3 position, PolePlatform pole)
    {
        return PlatformExitSimulation(position, pole.GetExitForce(), pole.GetPoleSpeedMultiplier());
    }

    public List<Vector3> RopeSimulation(Vector3 position, Rope rope)
    {
        return PlatformExitSimulation(position, rope.GetExitForce(), rope.GetRopeSpeedMultiplier());
    }

    public void ResetPlayer()
    {
        player.ResetRigid();
        player.ResetColliders();
        player.SetPlayerState(PlayerState.OnAir);
        if (!settings.updatePlayerPosition)
            player.transform.position = startPosition;
    }

    private List<Vector3> PlatformExitSimulation(Vector3 position, Vector3 exitForce, float speedMultiplier)
    {
        // Pole and rope exits take their side from settings.startDirection, while trampolines
        // supply their own move direction.
        player.SetDirection(settings.startDirection == Direction.Left ? Vector3.left : Vector3.right);
        player.UpdateSpeedMultiplier(speedMultiplier);
        player.SwingJump(exitForce);
        return SimulatePath(position);
    }

    private List<Vector3> SimulatePath(Vector3 position)
    {
        // The path starts at the given point, so it holds at most maxSteps + 1 points: 501 with
        // the default 500 if the copy never lands.
        var path = new List<Vector3> { position };
        player.SetPlayerPosition(position);
        for (int i = 0; i < maxSteps; i++)
        {
            player.UpdatePhysics(Time.fixedDeltaTime);
            player.UpdatePlayerState();
            path.Add(player.transform.position);
            // The landing or wall point is added before the loop ends, so it is always the last
            // point in the path.
            if (player.GetPlayerState() == PlayerState.OnGround || player.PlayerOnWall())
                break;
        }
        return path;
    }
}

using UnityEngine;

/// <summary>
/// A player in the race: its state, run direction and speed, jumps and the forces on it. The
/// Simulate methods move it for path simulation, one physics step at a time.
/// </summary>
public class Controller : MonoBehaviour
{
    public bool isAIPlayer;
    public string playerName;
    public float moveSpeed = 10f;
    public float jumpSpeed = 10f;

    private Rigidbody rigid;
    private PlayerState state = PlayerState.OnAir;
    private Vector3 moveDirection = Vector3.right;
    private float speedMultiplier = 1f;
    private bool doubleJumpState;
    private float lastJumpTime;
    private float climbTime;
    private PlatformBase lastPlatform;
    private bool areaForceApplyed;
    private Vector3 areaForce;
    private bool moveForceDisabled;
    private float disabledForceGravity;

    void Awake()
    {
        rigid = GetComponent<Rigidbody>();
    }

    public string GetPlayerName()
    {
        return isAIPlayer ? playerName : GameManager.Instance.GetPlayerName();
    }

    public PlayerState GetState()
    {
        return state;
    }

    public void UpdateState(PlayerState newState)
    {
        state = newState;
    }

    public Vector3 GetMoveDirection()
    {
        return moveDirection;
    }

    public void SetMoveDirection(Vector3 direction)
    {
        moveDirection = direction;
    }

    public void ReverseMoveDirection()
    {
        moveDirection = -moveDirection;
    }

    public float GetSpeedMultiplier()
    {
        return speedMultiplier;
    }

    public void SetSpeedMultiplier(float multiplier)
    {
        speedMultiplier = multiplier;
    }

    public void UpdateSpeedMultiplier(float multiplier)
    {
        SetSpeedMultiplier(multiplier);
    }

    public void SetDoubleJumpState(bool canDoubleJump)
    {
        doubleJumpState = canDoubleJump;
    }

    public void ResetLastPlatform()
    {
        lastPlatform = null;
    }

    /// <summary>
    /// The first touch of a wall starts the climb time.
    /// </summary>
    public void CheckFirstTouch()
    {
        if (state != PlayerState.ClimbingUp && state != PlayerState.ClimbingDown)
            UpdateClimbTime();
    }

    public void UpdateClimbTime()
    {
        climbTime = Time.time;
    }

    public float GetLastJumpTime()
    {
        return lastJumpTime;
    }

    public bool IsAreaForceApplyed()
    {
        return areaForceApplyed;
    }

    /// <summary>
    /// True when the area force pushes along the move direction.
    /// </summary>
    public bool GetWallDirectionState()
    {
        return Vector3.Dot(areaForce, moveDirection) > 0;
    }

    public void ResetAreaForce()
    {
        areaForceApplyed = false;
    }

    public void AddSimulationForce(Vector3 force, ForceMode mode)
    {
        rigid.AddForce(force, mode);
        areaForce = force;
        areaForceApplyed = true;
    }

    public Rigidbody GetRigidbody()
    {
        return rigid;
    }

    public float GetMoveSpeed()
    {
        return moveSpeed;
    }

    public void SimulateJump()
    {
        var velocity = rigid.velocity;
        velocity.y = jumpSpeed;
        rigid.velocity = velocity;
        lastJumpTime = Time.time;
    }

    /// <summary>
    /// Wall jump: away from the wall and up, once per wall touch.
    /// </summary>
    public void SimulateSecondJump()
    {
        if (!doubleJumpState)
            return;
        doubleJumpState = false;
        ReverseMoveDirection();
        SimulationStartVel();
        SimulateJump();
    }

    public void TrampolineSimulate(Vector3 jumpDirection)
    {
        rigid.velocity = jumpDirection;
        lastJumpTime = Time.time;
    }

    public void SwingJumpSimulate(Vector3 force)
    {
        rigid.AddForce(force, ForceMode.VelocityChange);
        lastJumpTime = Time.time;
    }

    /// <summary>
    /// Sets the run velocity along the move direction and keeps the vertical one.
    /// </summary>
    public void SimulationStartVel()
    {
        var velocity = moveDirection * moveSpeed * speedMultiplier;
        velocity.y = rigid.velocity.y;
        rigid.velocity = velocity;
    }

    public void SimulatePhysics(float timeStep)
    {
        if (moveForceDisabled)
            rigid.velocity += Vector3.down * disabledForceGravity * timeStep;
        else
            SimulationStartVel();
        Physics.Simulate(timeStep);
    }

    public void ResetVelocity()
    {
        rigid.velocity = Vector3.zero;
    }

    public void ResetDisabledForces()
    {
        moveForceDisabled = false;
        disabledForceGravity = 0;
    }

    public void DisableMoveForceSimulate()
    {
        moveForceDisabled = true;
    }

    /// <summary>
    /// Without the run force the player flies free, pulled down by this much more gravity.
    /// </summary>
    public void DisableMoveForceSimulate(float gravity)
    {
        DisableMoveForceSimulate();
        disabledForceGravity = gravity;
    }
}

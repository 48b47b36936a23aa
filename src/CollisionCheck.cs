using UnityEngine;
using System.Collections.Generic;

public class CollisionCheck : MonoBehaviour {

	[SerializeField] Controller control;
	[SerializeField] CapsuleCollider coll;
	[SerializeField] Rigidbody rigid;
	public LayerMask groundLayerMask;

    private List<Collider> usedCollisions = new List<Collider>();

    /// <summary>
    /// Break forces are checked first. Ground then wins over wall contact. With neither, the player
    /// falls through to OnAir.
    /// </summary>
    public void UpdatePlayerState(){
		Vector3 playerPosition = transform.position;
		// The ray reaches 0.1 past the capsule bottom; height 2 gives 1.1 from the centre.
		float checkRaycastDistance = (coll.height/2) +0.1f;
		float checkBoxLenth = ((transform.localScale.x/2) + 0.1f);
		// Used as BoxCast half extents with zero x and z, so the box is a vertical line; height 2
		// gives (0, 0.8, 0).
		float playerHeigt = coll.height/2 *0.8f;
		float rigidVelocityY = rigid.velocity.y;
        CheckCollisions();
        RaycastHit hit;
        // Needs vertical speed below 0.1, so passing upward through ground while jumping does not
        // count as landing.
        if (Physics.Raycast (playerPosition, Vector3.down, out hit, checkRaycastDistance, groundLayerMask) && rigidVelocityY < 0.1f) {
			
			// Landing from a wall reverses direction unless an area force is applied and the wall
			// direction state is false.
			if ((control.GetState () == PlayerState.ClimbingDown || control.GetState () == PlayerState.ClimbingUp) && 
				(!control.IsAreaForceApplyed () || control.GetWallDirectionState ())) {
                control.ReverseMoveDirection ();
            }
			control.SetDoubleJumpState (false);
			control.ResetLastPlatform ();
			control.UpdateState (PlayerState.OnGround);

			// Slide platforms keep their current speed multiplier; any other ground restores 1.
			bool isSlidePlatform = hit.collider.GetComponent<SlidePlatform> ();

			if (!isSlidePlatform) {
				control.SetSpeedMultiplier (1);
			}
			return;
		} 
		else if (Physics.BoxCast (playerPosition, (Vector3.up * playerHeigt),
				control.GetMoveDirection (), out hit, transform.rotation, checkBoxLenth, groundLayerMask)) {
            bool slidePlatform = hit.collider.GetComponent<SlidePlatform>();
            if (slidePlatform)
            {
                // A slide platform hit sideways is not treated as a wall, and no state changes.
                return;
            }
            control.SetDoubleJumpState (true);
			control.CheckFirstTouch ();
			control.ResetLastPlatform ();

			// True within 0.2 s of the last jump.
			bool timeAfterJumpIsSheort = Time.time - control.GetLastJumpTime () < 0.2f;
            bool checkAirControlTimeLost = (control.IsAreaForceApplyed() && control.GetWallDirectionState()) && timeAfterJumpIsSheort;
            if (checkAirControlTimeLost)
            {
                control.ResetAreaForce(); 
            }

            if (!slidePlatform)
            {
                control.SetSpeedMultiplier(1);
            }
            // Zero vertical speed on a wall falls through to OnAir.
            if (rigidVelocityY > 0){
				control.UpdateState(PlayerState.ClimbingUp);
				return;
			}else if(rigidVelocityY < 0) {
				if(control.GetState () != PlayerState.ClimbingDown)
					control.UpdateClimbTime ();
				control.UpdateState (PlayerState.ClimbingDown);
				return;
			}
		}
		if(control.GetState () != PlayerState.OnAir){
				control.UpdateState(PlayerState.OnAir);
		}
		if (control.GetState () == PlayerState.OnAir) {
			// Looks 5 units further down so a slide platform below the airborne player keeps its
			// multiplier.
			if (Physics.Raycast (playerPosition, Vector3.down, out hit, checkRaycastDistance + 5, groundLayerMask)) {
				bool isSlidePlatform = hit.collider.GetComponent<SlidePlatform> ();
				if (!isSlidePlatform) {
					control.SetSpeedMultiplier (1);
				}
			}else {
				control.SetSpeedMultiplier (1);
			}
		}
	}


	public Vector3 GroundPosition(){
		RaycastHit hit;

		if(Physics.Raycast(transform.position, Vector3.down, out hit, Mathf.Infinity, groundLayerMask)){
			// Hit point raised by half the capsule height gives the centre position; no hit
			// returns Vector3.zero.
			return hit.point + Vector3.up * (coll.height/2);
		}
		return Vector3.zero;
	}

	void CheckCollisions(){
        // A collider triggers at most once until ResetColliders clears the list; colliders already
        // seen are skipped, and scanning stops at the first break force.
        Collider[] cols = PhysicsExtensions.OverlapCapsule(coll, -5, QueryTriggerInteraction.UseGlobal);
        foreach (var col in cols)
        {
            if (usedCollisions.IndexOf(col) != -1)
            {
                continue;
            }

            usedCollisions.Add(col);
            BreakForce breakComponent = col.gameObject.GetComponent<BreakForce>();
            if (breakComponent)
            {
                print("break force");
                control.AddSimulationForce(breakComponent.GetBreakDirection(), ForceMode.VelocityChange);
                return;
            }
        }
	}

	/// <summary>
	/// check velocoty of rigidbody, for wall jump
	/// </summary>
	public bool CheckMoveSpeed(){
		// True when horizontal speed is within 5% of move speed; move speed 10 accepts |x| from
		// 9.5 to 10.5.
		return Mathf.Abs(Mathf.Abs(control.GetRigidbody ().velocity.x / control.GetMoveSpeed ()) - 1) <= 0.05f;
	}

    public void ResetColliders()
    {
        usedCollisions.Clear();
    }

    public float GetHalfPlayerHeight(){
		return coll.height / 2;
	}

	/// <summary>
	/// simulator control jump method
	/// </summary>
	public void NormalJump(){
			control.SimulateJump ();
	}
	/// <summary>
	/// simulator control second jump method
	/// </summary>
	public void DoubleJump(){
			control.SimulateSecondJump ();
	}

	/// <summary>
	/// simulator control trampoline jump
	/// </summary>
	public void TrampolineJump(Vector3 jumpDirection){
		control.TrampolineSimulate(jumpDirection);
	}

	/// <summary>
	/// simulator control main method, set default speed
	/// </summary>
	public void SetDefultSpeed(){
			control.SimulationStartVel ();
	}

	/// <summary>
	/// simulator control main method, update player physics
	/// </summary>
	public void UpdatePhysics(float timeStep){
			control.SimulatePhysics (timeStep);
	}

	/// <summary>
	/// Gets the rigid.
	/// </summary>
	/// <returns>The rigid.</returns>
	public Rigidbody GetRigid(){
		return rigid;
	}

	public void ResetRigid(){
		control.ResetVelocity ();
		control.ResetDisabledForces ();
		control.UpdateSpeedMultiplier (1);
	}

	public void ResetVelocity(){
		control.ResetVelocity ();
	}

	/// <summary>
	/// Gets the state of the player.
	/// </summary>
	/// <returns>The player state.</returns>
	public PlayerState GetPlayerState(){
		return control.GetState ();
	}

	/// <summary>
	/// simulator controll swing jump method
	/// </summary>
	public void SwingJump(Vector3 force){
		control.SwingJumpSimulate (force);
	}

	/// <summary>
	/// Sets the player position.
	/// </summary>
	/// <param name="newPosition">New position.</param>
	public void SetPlayerPosition(Vector3 newPosition){
		// MovePosition applies at the next physics step.
		rigid.MovePosition (newPosition);
	}

	/// <summary>
	/// Sets the state of the player.
	/// </summary>
	/// <param name="newState">New state.</param>
	public void SetPlayerState(PlayerState newState){
		control.UpdateState (newState);
	}

	/// <summary>
	/// Players the on wall.
	/// </summary>
	/// <returns><c>true</c>, if on wall was playered, <c>false</c> otherwise.</returns>
	public bool PlayerOnWall(){
		return control.GetState () == PlayerState.ClimbingDown || control.GetState () == PlayerState.ClimbingUp;
	}

	/// <summary>
	/// Chances the direction.
	/// </summary>
	public void ChanceDirection(){
		control.ReverseMoveDirection ();
	}

	public void SetDirection(Vector3 direction){
		control.SetMoveDirection (direction);
	}

	public float PlayerSpeedMultiplier(){
		return control.GetSpeedMultiplier ();
	}

	public void DisableMoveForce(float gravity){
		control.DisableMoveForceSimulate (gravity);
	}

	public void DisableMoveForce(){
		control.DisableMoveForceSimulate ();
	}

	public void AddForce(Vector3 force, ForceMode mode){
		control.AddSimulationForce (force, mode);
	}

	public void UpdateSpeedMultiplier(float multiplier){
		control.UpdateSpeedMultiplier (multiplier);
	}
}

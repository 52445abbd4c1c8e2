/*
 * Keeps the camera on a CamTarget: each LateUpdate computes a goal from the target's position and
 * rigidbody velocity, then eases toward it, while Start snaps there at once. The last awakened
 * instance is kept in a static field.
 */
using UnityEngine;

[ExecuteInEditMode]
public class FollowerCam : MonoBehaviour {

	[HideInInspector]
	public CamTarget target;
	public float stiffness = 3.0f;
	public float orthoDistanceScale = 5;
	
	public static FollowerCam instance = null;

	public void Start () 
	{
		SnapToTarget();
		Application.targetFrameRate = 80;		// 60 default, 80 for nicer moving cam!
	}

	void Awake()
	{
		instance = this;
	}

	void OnDestroy()
	{
		instance = null;
	}

	public virtual Vector3 CalculateGoalPosition( bool snap )
	{
		if(target == null)
			return transform.position;
		
		float z = transform.position.z;
		Vector3 targetVelocity = Vector3.zero;
		if(target.rigidbody != null)
		  	targetVelocity = target.rigidbody.velocity;
		
		// Faster targets pull the camera back: default 10 plus speed 6 times modifier 1 gives 16,
		// clamped to 5..20.
		float distance = target.defaultDistance + 
		  				 targetVelocity.magnitude * target.distanceModifier;
		distance = Mathf.Clamp(distance, target.minDistance, target.maxDistance);
		
		Vector3 lookAhead = targetVelocity * target.velocityLookAhead;
		lookAhead.x = Mathf.Clamp(lookAhead.x, 0, target.maxLookAhead.x);
		lookAhead.y = Mathf.Clamp(lookAhead.y, 0, target.maxLookAhead.y);

		// Look-ahead grows with distance: velocity (8, 2, 0) clamps to (5, 2, 0), then scales by
		// 18.25/10 (distance at speed 8.25) to about (9.1, 3.65); defaultDistance must not be
		// zero.
		Vector3 goalPos = new Vector3(0, target.heightOffset, -distance) +
										 target.transform.position + lookAhead*distance/target.defaultDistance;

		if (camera.isOrthoGraphic)
		{
			if (!snap)
				camera.orthographicSize = Mathf.SmoothStep(camera.orthographicSize, distance/orthoDistanceScale, Time.deltaTime * stiffness*stiffness*stiffness);
			else
				camera.orthographicSize = distance/orthoDistanceScale;
		}

		// The camera keeps its own z, so distance only matters through orthographicSize.
		goalPos = new Vector3(goalPos.x, goalPos.y, z);

		return goalPos;
	}
	
	public virtual Vector3 CalculateGoalPosition() 
	{
		return CalculateGoalPosition(false);
	}
	
	public virtual void MoveToPosition(Vector3 position)
	{
		Vector3 velocity = Vector3.one;
		if(target != null && target.rigidbody != null)
			velocity = target.rigidbody.velocity;
		
		Vector3 travelDelta = position - transform.position;
		// Farther goals are chased faster: at 80 fps, stiffness 3 and a 30-unit gap, t is 0.0125 ×
		// 3 × 1.5 ≈ 0.056, plus speed/900.
		float speedFactor = Time.deltaTime * stiffness * Mathf.Pow(1.5f, travelDelta.magnitude / 30f);
		
		Vector3 newPosition = Vector3.Lerp(transform.position, position, speedFactor + velocity.magnitude / 900f);
		
		transform.position = newPosition;
	}

	public virtual void SnapToTarget()
	{
		transform.position = this.CalculateGoalPosition(true);
	}
	
	// Update is called even when game is paused after reaching goal
	public virtual void LateUpdate () 
	{
		if (RigidSkater.instance && RigidSkater.instance.IsCrashed)
			return;

		UnityHelpers.updateStats(this.stiffness.ToString(), "Stiffness");
		if(target != null) {
			MoveToPosition(CalculateGoalPosition());
		}
	}
}

/*
 * Reports a wheel as grounded whenever its WheelCollider touches ground.
 */
using UnityEngine;

public class RigidSkaterWheel : ASkaterWheel
{
	public WheelCollider wheelCollider;
	
	public override bool IsOnGround
	{
		get { return wheelCollider.isGrounded; }
	}
}

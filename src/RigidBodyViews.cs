using UnityEngine;

/// <summary>
/// View of common rigidBody stuff for debuging.
/// </summary>
public class RigidBodyViews : MonoBehaviour
{
	public CenterOfMassView centerOfMass;

	public void LateUpdate()
	{
		// Runs in LateUpdate so the view shows the rigidbody after this frame's physics and Update
		// calls.
		centerOfMass.Show(this.rigidbody);
	}
}

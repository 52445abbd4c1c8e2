using UnityEngine;

/// <summary>
/// On start, gives the skater's rigidbody an instant velocity change of (1, 8, 0), which is mostly
/// upward.
/// </summary>
public class SpringItemEffect : AItemEffect 
{
    private RigidSkater skater;
	
	public override void OnStart() 
	{
		this.skater = RigidSkater.instance;
		if (this.skater != null) {
		  skater.rigidbody.AddForce (1.0f, 8, 0.0f, ForceMode.VelocityChange);
		}
	}
}

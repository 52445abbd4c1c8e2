/*
 * Gives the skater's rigidbody an instant, mass-independent velocity change of (8, 1, 0) on start.
 */
using UnityEngine;

public class BoostItemEffect : AItemEffect
{
	private RigidSkater skater;

	public override void OnStart()
	{
		skater = RigidSkater.instance;
		if(skater != null)
			skater.rigidbody.AddForce(8, 1, 0, ForceMode.VelocityChange);
	}
}

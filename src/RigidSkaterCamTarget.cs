using UnityEngine;

/// <summary>
/// Script for the camTarget attached to the skater while using RigidSkaters
/// </summary>
[ExecuteInEditMode]
public class RigidSkaterCamTarget : CamTarget
{
	private RigidSkater skater;
    private RaycastHit lastHitInfo;
	
	public void Start()
	{
		skater = GetComponent<RigidSkater>();
	}
	
    public void FixedUpdate() {
        if (Physics.Raycast(this.transform.position, Vector3.down, out lastHitInfo))
        {
            // Half the ground distance is subtracted from a base of 1.3, e.g. ground 2 units below
            // gives 1.3 - 1 = 0.3; with no hit the previous offset is kept.
            heightOffset = -lastHitInfo.distance / 2 + 1.3f;
        }
    }
}

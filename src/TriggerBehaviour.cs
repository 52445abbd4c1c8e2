/*
 * Trigger variants of the collision prefab setup, where the added MeshCollider is switched to a
 * trigger.
 */
using UnityEngine;

// specialized version of Collision; trigger user behaviour instead of 
// stopping skater movement
public class TriggerBehaviour : CollisionBehaviour
{
	public override void SetupPrefab() {
		base.SetupPrefab();
		// GetComponent finds the collider that base.SetupPrefab just added, so the base call must
		// come first.
		GetComponent<MeshCollider>().isTrigger = true;
	}
}

public class CrashTrigger : TriggerBehaviour {}
public class FallTrigger : CrashTrigger {}
public class ObstacleTrigger : TriggerBehaviour {}
public class ItemTrigger : TriggerBehaviour {}
public class Grind : TriggerBehaviour {}
public class GrindInTrigger : TriggerBehaviour {}
public class LevelEndTrigger : TriggerBehaviour {
	public override void SetupPrefab() {
		base.SetupPrefab();
	} 
}
public class SpawnTrigger : TriggerBehaviour {
	public override void SetupPrefab() {
		base.SetupPrefab();
	} 
	/// <summary>
	/// Needs a parent; it stops the first Animation found in the parent or its children.
	/// </summary>
	void Awake() {
		transform.parent.GetComponentInChildren<Animation>().Stop();
	}
}

/*
 * Prefab setup turns a mesh into an invisible collision mesh: the renderer is removed, a
 * MeshCollider is added, and a parent slice, if present, records it on the world layer.
 */
using UnityEngine;

public class MaxBehaviour : MonoBehaviour {
	public virtual void SetupPrefab() {}
}
public class CollisionBehaviour : MaxBehaviour
{
	public override void SetupPrefab() {
		DestroyImmediate(gameObject.GetComponent<MeshRenderer>());
		gameObject.AddComponent<MeshCollider>();
		if (transform.parent!=null) {
			SliceBehaviour slice = transform.parent.GetComponent<SliceBehaviour>();
			if (slice!=null) {
				slice.collide = gameObject;
				gameObject.layer = LayerMask.NameToLayer("world");
			}
		}
	}
}

public class CrashCollide : CollisionBehaviour {}
public class ObstacleCollide : CollisionBehaviour {}

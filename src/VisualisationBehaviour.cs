/*
 * Prepares a slice's visible mesh. Prefab setup registers it with a parent slice, assigns a shared
 * atlas material and adds four named animation clips that do not autoplay. At runtime it disables
 * the collider mesh under the same parent and enables it whenever this mesh becomes visible. In
 * release builds the collider is disabled again when the mesh leaves view.
 */
using UnityEngine;

public class VisualisationBehaviour : MaxBehaviour
{
	public GameObject collider_go = null;
	public override void SetupPrefab () {
		base.SetupPrefab();
		if (transform.parent!=null) {
			SliceBehaviour slice = transform.parent.GetComponent<SliceBehaviour>();
			if (slice) {
				slice.visualisation = gameObject;
			}
		}
		GetComponent<MeshRenderer>().material = Resources.Load("Prefabs/Obstacles/Atlas1", typeof(Material)) as Material;
		gameObject.AddComponent<Animation>().AddClip(Resources.Load("Animations/Selected") as AnimationClip, "Selected");
		gameObject.GetComponent<Animation>().AddClip(Resources.Load("Animations/Unselected") as AnimationClip, "Unselected");
		gameObject.GetComponent<Animation>().AddClip(Resources.Load("Animations/CannotPlace") as AnimationClip, "CannotPlace");
		gameObject.GetComponent<Animation>().AddClip(Resources.Load("Animations/ItemWhobble") as AnimationClip, "ItemWhobble");
		gameObject.GetComponent<Animation>().playAutomatically = false;
	}
	void Start() {
		// visualization has the same mesh as the collider
		if (!transform.parent)
			return;
		// GetComponentInChildren searches the parent and everything below it, so the first
		// MeshCollider anywhere under the parent is taken.
		var col = transform.parent.GetComponentInChildren<MeshCollider>();
		if (!col)
			return;
		collider_go = col.gameObject;
		collider_go.active = false;
	}
	void OnBecameVisible() {
		if (collider_go) {
			collider_go.active = true;
		}
	}
	void OnBecameInvisible() {
		if (collider_go && GlobalSettings.Instance.is_release_build) {
			collider_go.active = false;
		}
	}
}

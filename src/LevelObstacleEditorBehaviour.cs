using UnityEngine;

/// <summary>
/// Sets the chosen obstacle at a slice's obstacle anchor, or clears it.
/// </summary>
public class LevelObstacleEditorBehaviour : BaseEditorBehaviour
{
	GameObject chosen;

	protected override string GetEditedObjectType()
	{
		return "Obstacles";
	}

	protected override void OnPrefabMouse(GameObject prefab)
	{
		if (Input.GetMouseButtonDown(0))
			chosen = prefab;
	}

	protected override void OnLevelObjectMouse(GameObject anchor)
	{
		if (Input.GetMouseButtonDown(0) && chosen != null)
			level.SetObstacle(chosen, anchor.transform.position);
		else if (Input.GetMouseButtonDown(1))
			level.SetObstacle(null, anchor.transform.position);
	}
}

using UnityEngine;

/// <summary>
/// Sets the chosen obstacle at a slice's obstacle anchor, or clears it.
/// </summary>
public class LevelObstacleEditorBehaviour : BaseEditorBehaviour
{
	protected override string GetEditedObjectType()
	{
		return "Obstacles";
	}

	/// <summary>
	/// An anchor is a unit box at its place, whatever obstacle it holds.
	/// </summary>
	protected override Bounds GetObjectBounds(GameObject go)
	{
		if (go.GetComponent<ObstacleBehaviour>() == null)
			return new Bounds(go.transform.position, Vector3.one);
		return base.GetObjectBounds(go);
	}

	protected override void OnLevelObjectMouse(GameObject anchor)
	{
		if (Input.GetMouseButtonDown(0) && chosen != null)
			level.SetObstacle(chosen, anchor.transform.position);
		else if (Input.GetMouseButtonDown(1))
			level.SetObstacle(null, anchor.transform.position);
	}
}

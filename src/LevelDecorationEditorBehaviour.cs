using UnityEngine;

/// <summary>
/// Places the chosen decoration where the mouse is, once a choice, and removes the one under it.
/// </summary>
public class LevelDecorationEditorBehaviour : BaseEditorBehaviour
{
	protected override string GetEditedObjectType()
	{
		return "Decorations";
	}

	protected override void OnLevelObjectMouse(GameObject decoration)
	{
		if (Input.GetMouseButtonDown(1))
			level.RemoveDecoration(MouseWorld());
		else
			OnNothingMouse(MouseWorld());
	}

	protected override void OnNothingMouse(Vector3 position)
	{
		if (!Input.GetMouseButtonDown(0) || chosen == null)
			return;
		// The palette piece is copied where the mouse is, then goes back to its place.
		Vector3 place = chosen.transform.localPosition;
		chosen.transform.position = position;
		level.AddDecoration(chosen);
		chosen.transform.localPosition = place;
		chosen = null;
	}
}

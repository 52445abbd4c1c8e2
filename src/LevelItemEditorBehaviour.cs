/*
 * Places items: a left click on a palette piece makes a ghost copy of it that follows the mouse,
 * moved each frame before the base hit test runs. A left click away from the palette adds the
 * ghost to the level if a slice's item zone holds the point, and otherwise plays CannotPlace on
 * it. Placing a teleporter chooses the palette's teleporter target next, and placing a target
 * clears the choice. A right click on a level item removes the item under the mouse.
 */
using UnityEngine;

/// <summary>
/// Places items where a slice's item zone holds the mouse and removes them; a teleporter is
/// followed by its target.
/// </summary>
public class LevelItemEditorBehaviour : BaseEditorBehaviour
{
	GameObject ghost;

	protected override string GetEditedObjectType()
	{
		return "Items";
	}

	void Choose(GameObject piece)
	{
		// Destroying the old ghost first keeps at most one ghost alive.
		if (ghost)
			Destroy(ghost);
		chosen = piece;
		ghost = piece == null ? null : Instantiate(piece) as GameObject;
	}

	protected override void Update()
	{
		if (ghost)
			ghost.transform.position = MouseWorld();
		base.Update();
	}

	protected override void OnPrefabMouse(GameObject prefab)
	{
		if (Input.GetMouseButtonDown(0))
			Choose(prefab);
	}

	protected override void OnLevelObjectMouse(GameObject level_object)
	{
		if (Input.GetMouseButtonDown(1))
			level.RemoveItem(MouseWorld());
		else
			OnNothingMouse(MouseWorld());
	}

	protected override void OnNothingMouse(Vector3 position)
	{
		if (!Input.GetMouseButtonDown(0) || chosen == null)
			return;
		foreach (var slice in level.slices)
		{
			if (slice.ItemZoneContains(position))
			{
				level.AddItem(ghost);
				// The next choice depends on what was placed: a teleporter leads to its target, a
				// target ends the pair, and any other item stays chosen.
				if (chosen.GetComponent<TeleporterItemBehaviour>())
					Choose(TeleporterTarget());
				else if (chosen.GetComponent<TeleporterTargetItemBehaviour>())
					Choose(null);
				return;
			}
		}
		ghost.PlayAnimationRecursive("CannotPlace");
	}

	GameObject TeleporterTarget()
	{
		foreach (Transform piece in prefab_visualisations.transform)
			if (piece.GetComponent<TeleporterTargetItemBehaviour>())
				return piece.gameObject;
		return null;
	}

	protected override void OnDestroy()
	{
		if (ghost)
			Destroy(ghost);
		base.OnDestroy();
	}
}

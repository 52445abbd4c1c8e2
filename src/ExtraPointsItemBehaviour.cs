/*
 * Single-trigger points pickup that adds an ExtraPointsEffect to the given parent.
 */
using UnityEngine;

public class ExtraPointsItemBehaviour : ItemBehaviour {

	ExtraPointsItemBehaviour ()
	{
		triggerOnce = true;
	}

	// Starts the Item effect
	public override AItemEffect StartItemEffect(GameObject parent) {
		return parent.AddComponent<ExtraPointsEffect>();
	}
}

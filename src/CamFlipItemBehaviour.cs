/*
 * Camera-flip pickup: shows its collect message and adds a CamFlipEffect to the parent.
 */
using UnityEngine;

public class CamFlipItemBehaviour : ItemBehaviour
{
	public override string CollectMessage()
	{
		return "Die Welt dreht sich";
	}

	// Starts the Item effect
	public override AItemEffect StartItemEffect(GameObject parent) {
		return parent.AddComponent<CamFlipEffect>();
	}
}

/*
 * Slow-motion pickup: shows "Slow Motion" and adds a BulletTimeEffect to the parent.
 */
using UnityEngine;

public class BulletTimeItemBehaviour : ItemBehaviour
{
	public override AItemEffect StartItemEffect(GameObject parent)
	{
		return parent.AddComponent<BulletTimeEffect>();
	}

	public override string CollectMessage()
	{
		return "Slow Motion";
	}
}

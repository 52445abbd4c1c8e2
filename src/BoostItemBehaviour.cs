/*
 * Boost pickup: plays the boost sound, shows "Boost" on collection and adds a BoostItemEffect to
 * the given parent.
 */
using UnityEngine;

public class BoostItemBehaviour : ItemBehaviour
{
	public override MusicPlayerBehaviour.eSFXId SoundEffect()
	{
		return MusicPlayerBehaviour.eSFXId.ITEM_BOOST;
	}

    public override string CollectMessage()
    {
        return "Boost";
    }

	// Starts the Item effect
	public override AItemEffect StartItemEffect(GameObject parent) {
		return parent.AddComponent<BoostItemEffect>();
	}
}

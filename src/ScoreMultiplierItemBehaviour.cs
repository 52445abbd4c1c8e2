/*
 * Single-trigger pickup that plays the multiplier sound, shows its collect message and adds a
 * ScoreMultipliersEffect to the parent.
 */
using UnityEngine;

public class ScoreMultiplierItemBehaviour : ItemBehaviour
{
	ScoreMultiplierItemBehaviour()
	{
		triggerOnce = true;
	}

    public override MusicPlayerBehaviour.eSFXId SoundEffect()
    {
        return MusicPlayerBehaviour.eSFXId.ITEM_SCORE_MULTIPLIER;
    }

    // Starts the Item effect
    public override AItemEffect StartItemEffect(GameObject parent) {
        return parent.AddComponent<ScoreMultipliersEffect>();
    }

    public override string CollectMessage()
    {
        return "Punkte Multiplikator";
    }
}

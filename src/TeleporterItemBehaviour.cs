using UnityEngine;

/// <summary>
/// Teleporter entrance that stays active and can be triggered again. On pickup it finds itself in
/// the level's item list and takes the next item as its TeleporterTargetItemBehaviour, handing it
/// to a new TeleporterEffect. The target therefore has to come directly after the teleporter in
/// level.items.
/// </summary>
public class TeleporterItemBehaviour : ItemBehaviour {
	
    public override MusicPlayerBehaviour.eSFXId SoundEffect()
    {
        return MusicPlayerBehaviour.eSFXId.ITEM_TELEPORT;
    }

    protected override void Awake(){
        destroyOnTrigger = false; // bad idea to destroy!
		triggerOnce = false;
		base.Awake();
	}
	
    public override string CollectMessage()
    {
        return "Portal";
    }
    
	public override AItemEffect StartItemEffect(GameObject parent) {
		// find my little brother
		LevelBehaviour level = LevelBehaviour.instance;

		// find index 
		int brother_index = level.items.FindIndex(x => x == this);
		Shuffle_.Assert(brother_index >= 0, "failed to lookup item");
		
		// If this is the last item, or the next item is of another type, the target is null and
		// the assert below fires.
		TeleporterTargetItemBehaviour teleporter_target = brother_index + 1 < level.items.Count ?
			level.items[brother_index + 1] as TeleporterTargetItemBehaviour : null;
			
		Shuffle_.Assert(teleporter_target != null, "failed to lookup teleporter target.");
		
		TeleporterEffect teleporter_effect = parent.AddComponent<TeleporterEffect>();
		teleporter_effect.target = teleporter_target;
        
        if (!GlobalSettings.Instance.diasble_teleport_fx)
        {
            // Unless teleport effects are disabled in the settings, the effect prefab is placed
            // one unit up and one unit along negative z from the item.
            GameObject spawned = Instantiate(
                Resources.Load("Prefabs/FX/TeleporterItem")) as GameObject;
            spawned.transform.position = 
                transform.position + new Vector3(0.0f, 1.0f, -1.0f);
        }
        
		return teleporter_effect;
	}
}

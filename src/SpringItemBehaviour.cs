using UnityEngine;

/// <summary>
/// Item that adds a SpringItemEffect to the collector object, plays the spring sound, shows its
/// message and deactivates on pickup by default.
/// </summary>
public class SpringItemBehaviour : ItemBehaviour {

    public override MusicPlayerBehaviour.eSFXId SoundEffect()
    {
        return MusicPlayerBehaviour.eSFXId.ITEM_SPRING;
    }
    
    public override AItemEffect StartItemEffect(GameObject parent) {
        return parent.AddComponent<SpringItemEffect>();
    }

    public override string CollectMessage()
    {
        return "Sprungfeder";
    }
} 

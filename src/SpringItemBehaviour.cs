using UnityEngine;

public class SpringItemBehaviour : ItemBehaviour {

    /// <summary>
    /// Overrides the generic pickup sound.
    /// </summary>
    public override MusicPlayerBehaviour.eSFXId SoundEffect()
    {
        return MusicPlayerBehaviour.eSFXId.ITEM_SPRING;
    }
    
    public override AItemEffect StartItemEffect(GameObject parent) {
        SpringItemEffect box_collider = parent.AddComponent<SpringItemEffect>();
        return box_collider;
    }

    public override string CollectMessage()
    {
        // Shown to the user after localization.
        return "Sprungfeder";
    }
} 

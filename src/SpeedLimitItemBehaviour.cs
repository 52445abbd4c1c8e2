using UnityEngine;

public class SpeedLimitItemBehaviour : ItemBehaviour {

    public override AItemEffect StartItemEffect(GameObject parent) {
        // The effect lives on the collector object passed in, not on the item.
        SpeedLimitEffect box_collider = parent.AddComponent<SpeedLimitEffect>();
        return box_collider;
    }

    public override string CollectMessage()
    {
        return "Speed Limit";
    }
} 

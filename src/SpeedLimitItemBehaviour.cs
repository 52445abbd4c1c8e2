using UnityEngine;

/// <summary>
/// Item that adds a SpeedLimitEffect to the collector object and shows the "Speed Limit" message
/// when collected.
/// </summary>
public class SpeedLimitItemBehaviour : ItemBehaviour {

    public override AItemEffect StartItemEffect(GameObject parent) {
        return parent.AddComponent<SpeedLimitEffect>();
    }

    public override string CollectMessage()
    {
        return "Speed Limit";
    }
} 

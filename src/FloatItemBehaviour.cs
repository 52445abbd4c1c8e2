/*
 * Hover pickup: shows its collect message and adds a FloatEffect to the parent.
 */
using UnityEngine;

public class FloatItemBehaviour : ItemBehaviour
{
    public override AItemEffect StartItemEffect(GameObject parent)
    {
        return parent.AddComponent<FloatEffect>();
    }

    public override string CollectMessage()
    {
        return "Schweben";
    }
}

/*
 * Pickup that adds a FastForwardEffect to the given parent.
 */
using UnityEngine;

public class FastForwardItemBehaviour : ItemBehaviour
{
    public override AItemEffect StartItemEffect(GameObject parent)
    {
        return parent.AddComponent<FastForwardEffect>();
    }
}

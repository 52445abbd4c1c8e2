/*
 * Item that adds a TimeBonusEffect to the collector object when collected.
 */
using UnityEngine;
public class TimeBonusItemBehaviour : ItemBehaviour {
	
	public override AItemEffect StartItemEffect (GameObject parent)
	{
		return parent.AddComponent<TimeBonusEffect>();
	}
}

/*
 * Holds the item effect components on its object and is reachable through a static instance set on
 * awake and cleared on destroy.
 */
using UnityEngine;

public class ItemBehaviourCollector : MonoBehaviour
{
	public static ItemBehaviourCollector instance = null;

	// Use this for initialization
	void Awake ()
	{
		instance = this;
	}

	void OnDestroy()
	{
		instance = null;
	}

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	/// <summary>
	/// True when another enabled component of the same concrete type as effect sits on this object.
	/// </summary>
	public bool IsEffectAnActiveChild(AItemEffect effect)
	{
		Shuffle_.Assert(effect != null, "effect parameter is null!");

		Component[] effects = this.GetComponents(effect.GetType());

		foreach(AItemEffect neffect in effects)
		{
			if(neffect == effect) // eigene ignorieren
				continue;

			if(neffect.enabled)
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Enabled effects are always put to sleep; with removeHistory every effect component is also
	/// destroyed.
	/// </summary>
	public void RemoveItems(bool removeHistory)
	{
		if (removeHistory)
		{
			foreach (AItemEffect effect in this.GetComponents<AItemEffect>())
			{
				if (effect.enabled)
				{
					effect.Sleep();
				}

				Destroy(effect);
			}
		}
		else
		{
			foreach (AItemEffect effect in this.GetComponents<AItemEffect>())
			{
				if (effect.enabled)
				{
					effect.Sleep();
				}
			}
		}
	}
}

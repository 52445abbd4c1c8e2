using UnityEngine;

/// <summary>
/// Item that adds a ZoomOutEffect to the collector object and shows the "Kamera Zoom" message when
/// collected.
/// </summary>
public class ZoomOutItemBehaviour : ItemBehaviour {

	public override AItemEffect StartItemEffect(GameObject parent)
	{
		return parent.AddComponent<ZoomOutEffect>();
	}

    public override string CollectMessage()
    {
        return "Kamera Zoom";
    }
} 

/*
 * Shows the garage introduction text in the info line on start.
 */
using UnityEngine;
public class GarageSceneContext : Obdalio.Modules.Scene.Context
{
	public void Start()
	{
		UnityHelpers.updateStats("In the Garage Emily and her board can be customized.", string.Empty, "info");
	}
}

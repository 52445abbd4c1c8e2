/*
 * Routes the garage path to the Garage scene, echoing each route argument to the stats display
 * before reporting success.
 */
using UnityEngine;
public class GarageSceneController : Obdalio.Modules.Scene.MenuController
{
	public override string Path { get { return "/garage"; } }
	public override string Scene { get { return "Garage"; } }

	public override bool OnSceneLoaded(object[] args)
	{
		int i = 0;
		foreach (string arg in args)
			UnityHelpers.updateStats(arg, "Argument " + i++);
		return true;
	}

	public override void Init()
	{
	}
}

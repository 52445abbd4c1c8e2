/*
 * Routes the outro path to the Outro scene with no argument handling.
 */
using UnityEngine;
public class OutroSceneController : Obdalio.Modules.Scene.MenuController
{
	public override string Path { get { return "/outro"; } }
	public override string Scene { get { return "Outro"; } }

	public override bool OnSceneLoaded(object[] args)
	{
		return true;
	}

	public override void Init()
	{
	}
}

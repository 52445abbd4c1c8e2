/*
 * Binds the root route "/" to the Title scene with no argument handling.
 */
using UnityEngine;
public class TitleSceneController : Obdalio.Modules.Scene.MenuController
{
	public override string Path { get { return "/"; } }
	public override string Scene { get { return "Title"; } }

	public override bool OnSceneLoaded(object[] args)
	{
		return true;
	}

	public override void Init()
	{
	}
}

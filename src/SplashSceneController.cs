/*
 * Routes the splash path to the Splash scene and, once loaded, plays the animation on the object
 * named Splash.
 */
using UnityEngine;
[System.Serializable]
public class SplashSceneController : Obdalio.Modules.Scene.MenuController
{
	public override string Path { get { return "/splash"; } }
	public override string Scene { get { return "Splash"; } }
	
	public override bool OnSceneLoaded(object[] args)
	{
		GameObject.Find("Splash").animation.Play();
		return true;
	}
	
	public override void Init()
	{
	}
}

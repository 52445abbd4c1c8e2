/*
 * Flips the main camera for five seconds by playing its FlipCamera_Rotation animation, then plays
 * FlipCamera_RotationBack on finish; the "Main Camera" object needs an Animation with both clips.
 */
using UnityEngine;

public class CamFlipEffect : AItemEffect
{
	static float EFFECT_TIME = 5f;
	/// <summary>
	/// Static, so every instance shares one countdown, and a refresh with 1 s left extends it to 6
	/// s.
	/// </summary>
	static float time;
	GameObject main_camera = null;

	public override void OnStart () 
	{
		main_camera = GameObject.Find("Main Camera");
		if(main_camera != null)
		{
			main_camera.animation.Play("FlipCamera_Rotation");
		}

		time = EFFECT_TIME;
	}

	public override void OnFinished ()
	{
		time = 0f;

		if(main_camera != null)
		{
			Singleton<Platform>.Instance.Log("Finish");
			// Normal speed here; Sleep plays the same clip at 20 so the view snaps back almost at
			// once.
			main_camera.animation["FlipCamera_RotationBack"].speed = 1;
			main_camera.animation.Play("FlipCamera_RotationBack");
		}

		base.OnFinished();
	}
	
	public override void Sleep ()
	{
		if(main_camera != null)
		{
			Singleton<Platform>.Instance.Log("Skleep");
			main_camera.animation["FlipCamera_RotationBack"].speed = 20;
			main_camera.animation.Play("FlipCamera_RotationBack");
		}

		time = 0f;
		base.Sleep();
	}
	
	public override void Update () 
	{
		time -= Time.deltaTime;
		
		base.Update();
	}
	
	protected override bool IsFinished ()
	{
		return time <= 0f;
	}
	
	public override void OnRefreshEffect ()
	{
		time += EFFECT_TIME;
	}
}

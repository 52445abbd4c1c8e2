/*
 * Halves game speed through Time.timeScale for a 2.5-second countdown and restores 1 on finish or
 * sleep.
 */
using UnityEngine;

public class BulletTimeEffect : AItemEffect
{
	static float time;
	static float EFFECT_TIME = 2.5f;

	public override void OnStart () 
	{
		Time.timeScale = 0.5f;
		time = EFFECT_TIME;
	}

	public override void OnFinished ()
	{
		Time.timeScale = 1.0f;
		time = 0f;
		base.OnFinished();
	}

	public override void Sleep ()
	{
		Time.timeScale = 1.0f;
		time = 0f;
		base.Sleep();
	}

	public override void Update () 
	{
		// deltaTime is scaled, so at 0.5 the 2.5-second countdown lasts about 5 real seconds.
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

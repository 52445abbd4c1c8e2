/*
 * Doubles game speed through Time.timeScale for a ten-second countdown, restoring 1 on finish or
 * sleep.
 */
using UnityEngine;

public class FastForwardEffect : AItemEffect
{
	static float EFFECT_TIME = 10.0f;
	static float time;

	public override void OnStart () 
	{
		Time.timeScale = 2f;
		time = EFFECT_TIME;
	}

	public override void OnFinished ()
	{
		Time.timeScale = 1f;
		time = 0f;
		base.OnFinished();
	}

	public override void Sleep ()
	{
		Time.timeScale = 1f;
		time = 0f;
		base.Sleep();
	}

	public override void Update () 
	{
		// deltaTime is scaled, so at 2 the countdown ends after about 5 real seconds.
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

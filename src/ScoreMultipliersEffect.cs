/*
 * Raises the score multiplier once on start and lowers it once on finish or sleep, keeping the
 * pair balanced; refreshes only extend the shared five-second countdown, e.g. 2 s left becomes 7
 * s.
 */
using UnityEngine;

public class ScoreMultipliersEffect : AItemEffect
{
    static float EFFECT_TIME = 5f;
    static float time;
	
	ScoreCounter score = null;

	public override void OnStart () 
	{
		score = ScoreCounter.instance;
		score.IncreaseMultiplier();
		time = EFFECT_TIME;
	}

	public override void OnFinished ()
	{
		score.DecreaseMultiplier();
		time = 0f;
		base.OnFinished();
	}
	
	public override void Sleep ()
	{
		score.DecreaseMultiplier();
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

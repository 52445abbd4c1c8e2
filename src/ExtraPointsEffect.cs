/*
 * Awards points on pickup and escalates the award when pickups follow each other within half a
 * second; the bonus and timer are static and shared by all instances.
 */
using UnityEngine;

public class ExtraPointsEffect : AItemEffect
{
	static float EFFECT_TIME = 0.5f;
	static float time;
	public static int scoreRowBonus = 0;
	public int scoreValue = 100;

	public override void OnStart () 
	{
		Player p = Player.instance;
		if (p != null)
		{
			p.SpawnSimpleScoreCounter(scoreValue);
		}

		scoreRowBonus = 0;
		time = EFFECT_TIME;
	}

	public override void OnFinished ()
	{
		time = 0f;
		scoreRowBonus = 0;

		base.OnFinished();
	}
	
	public override void Sleep ()
	{
		time = 0f;
		scoreRowBonus = 0;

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
		// Each refresh inside the window adds scoreValue to the bonus: with 100 the counters show
		// 100, then 200, then 300, and the timer restarts at 0.5 s.
		scoreRowBonus += scoreValue;

		Player p = Player.instance;
		if (p != null)
		{
			p.SpawnSimpleScoreCounter(scoreValue + scoreRowBonus);
		}

		time = EFFECT_TIME;
	}
}

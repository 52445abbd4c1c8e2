/*
 * Drives the skater while it accelerates. The clip loops back and forth, and on each physics step
 * the skater is pushed forward through skater.Accelerate as long as it reports that it
 * accelerates.
 */
using System;
using UnityEngine;

/// <summary>
/// Acceleration move.
/// </summary>
[Serializable]
public class AccelerationMove : AMove
{
	public static bool forceAnimation = true;

	float interval;
	public float minInterval = 2;
	public float maxInterval = 8;

	public override string StateID
	{
		get
		{
			return "acceleration";
		}
	}

	public override void Init(ASkater skater)
	{
		base.Init(skater);

		// This is set once at Init, so each later CrossFade in Enter loops the clip instead of
		// stopping at its end.
		skater.skaterModel.animation[this.FullName].wrapMode = WrapMode.PingPong;
	}

	void nextInterval()
	{
		forceAnimation = false;
		interval = UnityEngine.Random.value * (maxInterval - minInterval) + minInterval;
	}

	public override void Enter(ASkater skater)
	{
		this.interval = 0;
		skater.skaterModel.animation.CrossFade(this.FullName);
	}

	public override void Update(ASkater skater)
	{
		
	}

	public override void FixedUpdate(ASkater skater)
	{
		base.FixedUpdate(skater);

		if (skater.Accelerates)
		{
			skater.Accelerate(this);
		}
	}

	/// <summary>
	/// Only another acceleration state is refused; every other target is allowed.
	/// </summary>
	public override bool PermitsTransitionTo(ref ASkater skater, IMFSMState<ASkater> target)
	{
		if(target is AccelerationMove)
			return false;
		return true;
	}
}

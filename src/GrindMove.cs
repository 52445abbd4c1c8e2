/*
 * Keeps the skater grinding. Touching the ground during a physics step makes the skater crash.
 */
using System;
using UnityEngine;

/// <summary>
/// Grind move.
/// </summary>
[System.Serializable]
public class GrindMove : AEffectMove
{
	private float grind_time;

	public override string StateID
	{
		get
		{
			return "grind";
		}
	}

	public override void Enter(ASkater skater)
	{
		skater.skaterModel.animation[this.FullName].wrapMode = WrapMode.PingPong;
		skater.skaterModel.animation.CrossFade(this.FullName);
	}

	public override void FixedUpdate(ASkater skater)
	{
		if (skater.IsOnGround)
		{
			skater.Crash();
		}
		this.grind_time += Time.fixedDeltaTime;
	}

	public override bool PermitsTransitionTo(ref ASkater skater, IMFSMState<ASkater> target)
	{
		// A request to go idle is refused and replaced by a forced crash.
		if(target is IdleMove)
		{
			skater.Moves.ChangeTo("crash");
			(skater.Moves.Current as CrashMove).force = true;
			return false;
		}
		// A jump needs a real grind on the rigid skater. Acceleration and another grind are
		// refused, and anything else is allowed.
		if(target is JumpMove && !(skater as RigidSkater).ReallyGrinding)
			return false;
		if(!(target is AccelerationMove) && !(target is GrindMove))
			return true;
		return false;
	}

}

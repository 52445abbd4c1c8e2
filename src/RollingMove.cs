/*
 * Ground travel state. It loops the rolling clip and scales its playback with skater speed. On
 * entry it tells the skater a move finished, and it hands over to air as soon as the skater leaves
 * the ground.
 */
using System;
using UnityEngine;

/// <summary>
/// Rolling move.
/// </summary>
[System.Serializable]
public class RollingMove : AMove
{
	/// <summary>
	/// A custom speed range configuration to decide when to change the move automatically.
	/// </summary>
	[Serializable]
	public class SpeedRangeContainer
	{
		/// <summary>
		/// The min.
		/// </summary>
		public float min;
		/// <summary>
		/// The max.
		/// </summary>
		public float max = -1;
	}

	public SpeedRangeContainer SpeedRange;

	public bool DynamicSpeed = true;
	public float SpeedAnimationNormal = 5;
	public float SpeedAnimationMultiplier = 1;

	public override string StateID
	{
		get
		{
			return "rolling";
		}
	}

	public override void Enter(ASkater skater)
	{
		skater.skaterModel.animation[this.FullName].wrapMode = WrapMode.PingPong;
		if (skater.IsOnGround)
		{
			skater.skaterModel.animation.CrossFade(this.FullName);
		}
		skater.SendMessage("OnSkaterFinishesMove", SendMessageOptions.DontRequireReceiver);
	}

	public override void Update(ASkater skater)
	{
		if (this.DynamicSpeed)
		{
			// Example: with multiplier 1 and normal 5, a speed of 10 plays the clip twice as fast,
			// and a speed of 0 freezes it.
			skater.skaterModel.animation[this.FullName].speed = SpeedAnimationMultiplier * skater.Speed / SpeedAnimationNormal;
		}
	}

	public override void FixedUpdate(ASkater skater)
	{
		base.FixedUpdate(skater);

		if (!skater.IsOnGround)
		{
			skater.Moves.ChangeTo("air");
		}
	}

	public override bool PermitsTransitionTo(ref ASkater skater, IMFSMState<ASkater> target)
	{
		if(target is CrashMove)
			return true;
		if(target is AccelerationMove)
			return true;
		// Crash and acceleration are always allowed. Air is always allowed too, and any other
		// target needs the skater to have been recently on the ground.
		if (skater.WasRecentlyOnGround || target is AirMove)
			return true;
		else
			return false;
	}
}

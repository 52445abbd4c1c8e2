/*
 * The standing-still state allows every transition and hands over to rolling once the skater moves
 * fast enough.
 */
using System;
using UnityEngine;

/// <summary>
/// Idle move.
/// </summary>
[System.Serializable]
public class IdleMove : AMove
{
	public override string StateID
	{
		get
		{
			return "idle";
		}
	}

	public override void Init(ASkater skater)
	{
		base.Init(skater);

		skater.skaterModel.animation[this.FullName].wrapMode = WrapMode.PingPong;
	}

	public override void Enter(ASkater skater)
	{
		skater.skaterModel.animation[this.FullName].wrapMode = WrapMode.PingPong;
		// The clip is faded in only when the skater is grounded and still.
		if (skater.IsOnGround && !skater.IsMoving)
		{
			skater.skaterModel.animation.CrossFade(this.FullName);
		}
	}

	public override void FixedUpdate(ASkater skater)
	{
		if (skater.IsMoving)
		{
			// A squared threshold of 0.2 means the speed must exceed about 0.45.
			if (skater.Velocity.sqrMagnitude > 0.2f)
			{
				skater.Moves.ChangeTo("rolling");
			}
		}
	}

	public override bool PermitsTransitionTo(ref ASkater skater, IMFSMState<ASkater> target)
	{
		return true;
	}
}

/*
 * Plays the landing clip once and holds its last frame. Update switches to rolling when the clip
 * reaches its end.
 */
using System;
using UnityEngine;

/// <summary>
/// Land move.
/// </summary>
[System.Serializable]
public class LandMove : AMove
{
	public override string StateID
	{
		get
		{
			return "land";
		}
	}

	public override void Init(ASkater skater)
	{
		base.Init(skater);

		skater.skaterModel.animation[this.FullName].wrapMode = WrapMode.ClampForever;
	}

	public override void Enter(ASkater skater)
	{
		skater.skaterModel.animation.CrossFade(this.FullName);
	}

	public override void Update(ASkater skater)
	{
		AnimationState state = skater.skaterModel.animation[this.FullName];
		if (state.normalizedTime >= 1.0f)
		{
			skater.Moves.ChangeTo("rolling");
		}
	}

	public override bool PermitsTransitionTo(ref ASkater skater, IMFSMState<ASkater> target)
	{
		// A jump is refused unless the skater was recently on the ground; everything else is
		// allowed.
		if(!skater.WasRecentlyOnGround && target is JumpMove)
			return false;
		return true;
	}
}

using System;
using UnityEngine;

/// <summary>
/// Jump move.
/// </summary>
[System.Serializable]
public class JumpMove : AEffectMove
{
	/// <summary>
	/// The add acceleration when jumping.
	/// </summary>
	public float addAcceleration = 2.0f;
	/// <summary>
	/// The delay when the jump should be executed in seconds.
	/// </summary>
	public float delay = 0.2f;
	/// <summary>
	/// A flag to mark that any update call should lead to an executiong of Skater.Jump().
	/// </summary>
	private bool need_to_jump;

	public override string StateID
	{
		get
		{
			return "jump";
		}
	}

	public override void Init(ASkater skater)
	{
		base.Init(skater);

		// ClampForever holds the last frame, so normalizedTime keeps rising past 1 and Update can
		// detect the end.
		skater.skaterModel.animation[this.FullName].wrapMode = WrapMode.ClampForever;
	}

	public override void Enter(ASkater skater)
	{
		// The jump force is deferred to the next FixedUpdate so it is applied in the physics step.
		this.need_to_jump = true;
		skater.skaterModel.animation.CrossFade(this.FullName);
		skater.SendMessage("OnSkaterJumps", SendMessageOptions.DontRequireReceiver);
		Singleton<Platform>.Instance.Log("JumpMove::OnEnter()");
	}

	public override void FixedUpdate(ASkater skater)
	{
		if (this.need_to_jump)
		{
			skater.Jump(this);
			this.need_to_jump = false;
		}
	}

	public override void Update(ASkater skater)
	{
		AnimationState state = skater.skaterModel.animation[this.FullName];
		// Once the clip has played through, control passes to the air state, whether or not the
		// skater has left the ground.
		if (state.normalizedTime >= 1.0f)
		{
			skater.Moves.ChangeTo("air");
		}
	}

	public override bool PermitsTransitionTo(ref ASkater skater, IMFSMState<ASkater> target)
	{
		// Blocks a second jump and acceleration until the jump has ended.
		if(target is AccelerationMove || target is JumpMove)
			return false;

		return true;
	}
}

/*
 * Holds the skater while airborne, then asks for "land" on the first physics step that finds it
 * grounded.
 */
using UnityEngine;

/// <summary>
/// Air move.
/// </summary>
[System.Serializable]
public class AirMove : AMove
{
	public override string StateID
	{
		get
		{
			return "air";
		}
	}

	public override void Enter(ASkater skater)
	{
		skater.skaterModel.animation.CrossFade(this.FullName);
	}

	public override void FixedUpdate(ASkater skater)
	{
		base.FixedUpdate(skater);

		if (skater.IsOnGround)
		{
			skater.Moves.ChangeTo("land");
		}
	}

	public override bool PermitsTransitionTo(ref ASkater skater, IMFSMState<ASkater> target)
	{
		// Only win, land, grind, crash and fall targets may end the air state.
		if(target is WinMove || target is LandMove || target is GrindMove || target is CrashMove || target is FallMove )
			return true;
			
		return false;
	}
}

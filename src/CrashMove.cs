/*
 * Handles a crash. Enter fades in the clip, stamps the time, sets force and plays a crash sound
 * chosen by the level. Each physics step zeroes x velocity. After crashTimeout seconds, Update
 * clears force and respawns the skater through its Player component.
 */
using UnityEngine;

/// <summary>
/// Crash Move.
/// </summary>
[System.Serializable]
public class CrashMove : AMove
{
	protected float lastCrashTime;
	public float crashTimeout = 2;
	public bool force = false;

	public override string StateID
	{
		get
		{
			return "crash";
		}
	}

	public override void Enter(ASkater skater)
	{
		skater.skaterModel.animation.CrossFade(this.FullName);
		this.lastCrashTime = Time.time;
		// While force is true, a switch to air is refused.
		this.force = true;
		Singleton<Platform>.Instance.Log(">> CrashMove::Enter()");
		if (LevelBehaviour.instance != null && LevelBehaviour.instance.city != Models.Level.eCity.BEACH) {
			MusicPlayerBehaviour.instance.fireAndForget (MusicPlayerBehaviour.eSFXId.BIKE_CRASH);
		} else {
			MusicPlayerBehaviour.instance.fireAndForget (MusicPlayerBehaviour.eSFXId.DOG_CRASH);
		}

	}

	public override void FixedUpdate(ASkater skater)
	{
		skater.Velocity = new Vector3(0, skater.Velocity.y, skater.Velocity.z);
	}

	public override void Update(ASkater skater)
	{
		// Example: entered at time 10 with crashTimeout 2, the respawn runs on frames after time
		// 12.
		if (Time.time - this.lastCrashTime > this.crashTimeout)
		{
			this.force = false;

			Player playerComponenet = skater.gameObject.GetComponent(typeof(Player)) as Player;

			if(playerComponenet != null){
				playerComponenet.Respawn();
			}
		}
	}

	public override bool PermitsTransitionTo(ref ASkater skater, IMFSMState<ASkater> target)
	{
		// Fall is always allowed; air is allowed only once force is cleared and the skater no
		// longer reports a crash.
		if(target is FallMove || ((!skater.IsCrashed && target is AirMove) && !this.force))
			return true;

		return false;
	}
}

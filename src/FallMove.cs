/*
 * Works like a crash without an animation. It inherits CrashMove's velocity clamp, timeout and
 * respawn, but Enter only stamps the time and plays the level's crash sound.
 */
using System;

/// <summary>
/// Fall Move.
/// Means same as CrashMove, but without an animation
/// </summary>
[Serializable]
public class FallMove : CrashMove
{
    public override string StateID
    {
        get
        {
            return "fall";
        }
    }

    public override void Enter(ASkater skater)
    {
        this.lastCrashTime = UnityEngine.Time.time;
        // Unlike CrashMove, force starts false here, so air is permitted as soon as the skater no
        // longer reports a crash.
        this.force = false;
		if (LevelBehaviour.instance != null && LevelBehaviour.instance.city != Models.Level.eCity.BEACH) {
			MusicPlayerBehaviour.instance.fireAndForget (MusicPlayerBehaviour.eSFXId.BIKE_CRASH);
		} else {
			MusicPlayerBehaviour.instance.fireAndForget (MusicPlayerBehaviour.eSFXId.DOG_CRASH);
		}
    }

    public override bool PermitsTransitionTo(ref ASkater skater, IMFSMState<ASkater> target)
    {
        if (!skater.IsCrashed && target is AirMove && !this.force)
            return true;

        return false;
    }
}

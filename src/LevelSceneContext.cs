/*
 * Snaps the follower camera onto its target when the level starts.
 */
using UnityEngine;
using Obdalio;
public class LevelSceneContext : Obdalio.Modules.Scene.Context
{
	public void Start()
    {
        FollowerCam.instance.SnapToTarget();
	}
}

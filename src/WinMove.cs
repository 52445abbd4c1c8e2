/*
 * Runs the win sequence. Enter detaches the follower camera, sets its scale to 2 and plays the
 * jingle. Update starts the win clip on landing, shows the result menu when the clip ends and
 * eases the camera in. Exit restores the target with scale 4.
 */
using System;
using UnityEngine;

/// <summary>
/// Win move.
/// </summary>
[System.Serializable]
public class WinMove : AMove
{
	private bool animationStarted;
	private bool done;
	private FollowerCam cam;
	private CamTarget camtarget;
	public float winDelay = 3;
	private Vector3 oldCamPos;

	public override string StateID
	{
		get
		{
			return "win";
		}
	}

	public override void Enter(ASkater skater)
	{
		done = false;
		this.animationStarted = false;

		cam = UnityEngine.Object.FindObjectOfType(typeof(FollowerCam)) as FollowerCam;
		camtarget = skater.GetComponent<CamTarget>();
		
		cam.target = null;
		cam.orthoDistanceScale = 2f;
		// Only the z of this saved position is used later, to keep the camera's depth.
		oldCamPos = cam.transform.position;
		MusicPlayerBehaviour.instance.fireAndForget(MusicPlayerBehaviour.eSFXId.WIN_JINGLE);
	}

	public override void Exit(ASkater skater)
	{
		cam.target = this.camtarget;
		cam.orthoDistanceScale = 4f;
	}
	
	public override void FixedUpdate(ASkater skater)
	{
		// Vertical velocity is kept so an airborne skater still falls, since the clip waits for
		// the ground.
		skater.Velocity = new Vector3(0, skater.Velocity.y, 0);
	}

	public override void Update(ASkater skater)
	{
		if (this.animationStarted == false && skater.IsOnGround)
		{
			this.animationStarted = true;
			skater.skaterModel.animation.CrossFade(this.FullName);
			skater.skaterModel.animation[this.FullName].wrapMode = WrapMode.ClampForever;
		}
		else if (skater.skaterModel.animation[this.FullName].normalizedTime >= 1.0f && !done)
		{
			LevelResultMenu menu = UnityEngine.Object.FindObjectOfType(typeof(LevelResultMenu)) as LevelResultMenu;
			if (menu != null)
			{
				menu.enabled = true;
				menu.Show();
				done = true;
			}
		}

		Vector3 pos = skater.skaterModel.transform.position + new Vector3(4, 0, this.oldCamPos.z);
		
		// The view eases toward the default distance divided by the scale, for example 10 / 2 = 5.
		cam.camera.orthographicSize = Mathf.SmoothStep(cam.camera.orthographicSize, this.camtarget.defaultDistance / cam.orthoDistanceScale, Time.deltaTime * Mathf.Pow(cam.stiffness, 2));
		cam.MoveToPosition(pos);
	}

	public override bool PermitsTransitionTo(ref ASkater skater, IMFSMState<ASkater> target)
	{
		// The state can be left only once the result menu has been shown.
		if (done) return true;
		return false;
	}
}

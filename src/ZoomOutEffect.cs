using UnityEngine;

/// <summary>
/// Sets the FollowerCam orthoDistanceScale to 1.4 for 3.5 seconds and saves the previous scale to
/// restore on finish or sleep. The countdown and the saved scale are static, so refreshing extends
/// the single shared countdown.
/// </summary>
public class ZoomOutEffect : AItemEffect {

	private GameObject main_camera;
	private static float time;
    private static float EFFECT_TIME = 3.5f;
    private static float oldDistanceScale = 2.8f;
	
	public override void OnStart() 
	{
		this.main_camera = GameObject.Find ("Main Camera");
		if (this.main_camera != null) 
		{
			FollowerCam cam = this.main_camera.GetComponent<FollowerCam>();
			oldDistanceScale = cam.orthoDistanceScale;
			cam.orthoDistanceScale = 1.4f;
		}
		time = EFFECT_TIME;
	}
	
	public override void OnFinished() 
	{
		time = 0;
		// main_camera is set only in OnStart, so a copy that was refreshed instead of started
		// restores nothing here.
		if (main_camera != null) 
		{
			FollowerCam cam = this.main_camera.GetComponent<FollowerCam>();
			cam.orthoDistanceScale = oldDistanceScale;
		}
		base.OnFinished ();
	}
	
	public override void Sleep()
	{
		time = 0;
		if (main_camera != null) 
		{
			FollowerCam cam = this.main_camera.GetComponent<FollowerCam>();
			cam.orthoDistanceScale = oldDistanceScale;
		}
		base.Sleep();
	}
	
	public override void Update() 
	{
		time -= Time.deltaTime;
        base.Update();
	}

	protected override bool IsFinished() 
	{
		return time <= 0;
	}

    public override void OnRefreshEffect()
    {
        time += EFFECT_TIME;
    }
}

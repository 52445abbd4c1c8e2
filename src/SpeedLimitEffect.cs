using UnityEngine;

/// <summary>
/// Raises the skater's maxSpeed to 16 for five seconds, then sets it back to 8. The countdown is
/// static and shared by all instances, so refreshing adds five more seconds to the same timer.
/// </summary>
public class SpeedLimitEffect : AItemEffect {

	private RigidSkater skater;
	private static float time;
    private static float EFFECT_TIME = 5.0f;
	
	public override void OnStart() 
	{
		skater = RigidSkater.instance;
		time = EFFECT_TIME;
		skater.maxSpeed = 16.0f;
	}
	
	public override void OnFinished() 
	{
		if (skater == null)
		{
			// The skater is looked up again when OnStart never ran on this instance, as with a
			// copy that was refreshed instead of started.
			skater = UnityHelpers.FindObjectOfType<RigidSkater>();
		}
		if (skater != null) 
		{
            skater.maxSpeed = 8.0f;
		}
		time = 0.0f;
		base.OnFinished ();
	}
	
	public override void Sleep()
	{
		if (skater == null)
		{
			skater = UnityHelpers.FindObjectOfType<RigidSkater>();
		}
		if (skater != null) 
		{
            skater.maxSpeed = 8.0f;
		}
		time = 0.0f;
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

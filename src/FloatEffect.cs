/*
 * Makes the skater hover for 2.5 seconds: control is taken away on start and given back on finish,
 * while FixedUpdate steers the body's height each physics step.
 */
using UnityEngine;

public class FloatEffect : AItemEffect
{
    public float wobbleSpeedMultiplier = 7;
    public float wobbleVerticalRange = 2;
    public float height = 4;

    private static float time;
    static float EFFECT_TIME = 2.5f;

    RigidSkater skater = null;
    Vector3 lastHit = Vector3.zero;

    public override void OnStart()
    {
        skater = RigidSkater.instance;
        skater.controllable = false;
        time = EFFECT_TIME;
    }

    public override void OnFinished()
    {
        time = 0f;
        if(skater != null)
            skater.controllable = true;

        base.OnFinished();
    }

    public override void Sleep()
    {
        time = 0f;
        base.Sleep();
    }

    public override void Update()
    {
        time -= Time.deltaTime;

        base.Update();
    }

    public void FixedUpdate()
    {
        if (skater == null)
            return;

        // Adds 0.025 to forward speed every step and zeroes vertical and depth velocity, so
        // gravity can't pull the body down.
        skater.Velocity = new Vector3(skater.Velocity.x + 0.025f, 0, 0);

        RaycastHit hit = new RaycastHit();
        Physics.Raycast(skater.transform.position, Vector3.down, out hit);
        
        // A missed raycast leaves a zero point, so the last ground hit is kept.
        if(!UnityHelpers.IsZero(hit.point))
            lastHit = hit.point;
        
		
        // With the defaults the goal sits 2 to 6 units above the ground (4 ± 2) and swings about
        // once a second.
        float wobble = wobbleVerticalRange * Mathf.Sin(Time.fixedTime * wobbleSpeedMultiplier);
        Vector3 newPos = new Vector3(skater.transform.position.x, lastHit.y + height + wobble, skater.transform.position.z);
        newPos = Vector3.Lerp(skater.transform.position, newPos, Time.fixedDeltaTime); // slower to higher h
        skater.transform.position = newPos;
    }

    protected override bool IsFinished()
    {
        return time <= 0f;
    }

    public override void OnRefreshEffect()
    {
        time += EFFECT_TIME;
    }
}

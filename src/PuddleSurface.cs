/*
 * Surface that multiplies a skater's velocity by speedMod on every physics step the skater stays
 * inside, where 0.95 slows it down.
 */
using UnityEngine;

public class PuddleSurface : SurfaceTrigger 
{
    public float speedMod = 0.95f;
    
    public override void OnSkaterStay(ASkater skater)
    {
        skater.Velocity *= speedMod;
    }
}

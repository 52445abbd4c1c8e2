/*
 * Surface that multiplies a skater's velocity by speedMod on every physics step the skater stays
 * inside, where 1.03 speeds it up.
 */
using UnityEngine;

public class OilSurface : SurfaceTrigger 
{
    public float speedMod = 1.03f;
    
    public override void OnSkaterStay(ASkater skater)
    {
        skater.Velocity *= speedMod;
    }
}

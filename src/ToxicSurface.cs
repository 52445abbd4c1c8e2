/*
 * On entry, makes the skater uncontrollable and restores control after PARALYZE_TIME seconds (2 by
 * default) through a coroutine on this surface.
 */
using UnityEngine;

public class ToxicSurface : SurfaceTrigger 
{
    public static float PARALYZE_TIME = 2.0f;
    
    public override void OnSkaterEnter(ASkater skater)
    {
        skater.controllable = false;
        StartCoroutine(this.StopParalyze(skater));
    }

    System.Collections.IEnumerator StopParalyze(ASkater skater)
    {
        yield return new WaitForSeconds(PARALYZE_TIME);
        skater.controllable = true;
    }
}

/*
 * Adds five seconds of the chosen weather through the scene's WeatherEffectInstancer, extending a
 * running effect or starting one; does nothing without an instancer.
 */
using UnityEngine;

public class AmbientEffect : AItemEffect

{
	static float EFFECT_TIME = 5f;

	public WeatherEffectInstancer.WeatherEffects effect = WeatherEffectInstancer.WeatherEffects.WFX_NONE;
	WeatherEffectInstancer weather = null;

	public override void OnStart () 
	{
		weather = UnityHelpers.FindObjectOfType<WeatherEffectInstancer>();
		if (weather != null)
		{
			weather.AppendEffect(effect, true, EFFECT_TIME, false);
		}
	}
}

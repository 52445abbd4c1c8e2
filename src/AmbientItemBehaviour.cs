/*
 * Weather pickup: its collect message names rain or snow, and its effect is an AmbientEffect on
 * the parent carrying the same weather.
 */
using UnityEngine;

public class AmbientItemBehaviour : ItemBehaviour
{
	public WeatherEffectInstancer.WeatherEffects effect = WeatherEffectInstancer.WeatherEffects.WFX_NONE;

    public override string CollectMessage()
    {
		switch(effect)
		{
			case WeatherEffectInstancer.WeatherEffects.WFX_RAIN:
				return "Es regnet!";
			case WeatherEffectInstancer.WeatherEffects.WFX_SNOW:
				return "Es schneit!";
		}

		// WFX_NONE and any other value give no message.
		return string.Empty;
    }

	public override AItemEffect StartItemEffect(GameObject parent)
	{
		AmbientEffect obj = parent.AddComponent<AmbientEffect>();
		obj.effect = effect;

		return obj;
	}
}

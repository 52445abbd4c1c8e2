/*
 * Spawns rain or snow overlay prefabs as children of its object and manages them: StartEffect
 * creates one, AppendEffect extends a still-emitting child of the same kind or creates one, and
 * StopAllEffects destroys every child effect. Each child's WeatherEffectObject counts its own
 * lifetime down.
 */
using UnityEngine;

public class WeatherEffectInstancer : MonoBehaviour
{
	public enum WeatherEffects
	{
		WFX_RAIN = 0,
		WFX_SNOW = 1,
		WFX_NONE,
	};

	public WeatherEffects test_effect = WeatherEffects.WFX_NONE;

	// Use this for initialization
	void Start ()
	{
		// A test effect chosen in the inspector runs endlessly from the start.
		if (test_effect != WeatherEffects.WFX_NONE)
			StartEffect(test_effect, 0.0f, true);
	}
	
	// Update is called once per frame
	void Update ()
	{

	}

	public WeatherEffects GetActiveEffect()
	{
		return WeatherEffects.WFX_NONE;
	}

	public void StartEffect(WeatherEffects newEffect, float lifeTime, bool endless)
	{
		// The global switch blocks every new effect, including appends that would create one.
		if (Singleton<GlobalSettings>.Instance.disable_weather_effects)
			return;

		GameObject effectObject = null;

		switch (newEffect)
		{
			case WeatherEffects.WFX_RAIN:
				effectObject = Instantiate(Resources.Load("Prefabs/Overlays/RainEffectPrefab")) as GameObject;
			break;
			case WeatherEffects.WFX_SNOW:
				effectObject = Instantiate(Resources.Load("Prefabs/Overlays/SnowEffectPrefab")) as GameObject;
			break;
		}

		if (effectObject != null)
		{
			WeatherEffectObject obj = effectObject.GetComponent<WeatherEffectObject>();
			if (obj != null)
			{
				obj.LifeTime = lifeTime;
				obj.endlessEffect = endless;
			}

			// Parenting here is what lets AppendEffect and StopAllEffects find the effect again.
			effectObject.gameObject.layer = LayerMask.NameToLayer("Overlays");
			effectObject.transform.parent = this.gameObject.transform;
		}
	}

	public void AppendEffect(WeatherEffects effect, bool createNewIfNotFound, float lifeTime, bool endless)
	{
		WeatherEffectObject[] effects = GetComponentsInChildren<WeatherEffectObject>();
		if (effects == null || effects.Length <= 0)
		{
			if (createNewIfNotFound)
				StartEffect(effect, lifeTime, endless);
		}
		else
		{
			bool newStarted = false;

			foreach (WeatherEffectObject ef in effects)
			{
				// effectId comes from the prefab, since StartEffect never sets it; only the first
				// emitting match is extended, so rain with 2 s left plus 5 becomes 7 s.
				if (ef.effectId == effect)
				{
					if (ef.IsEmitting())
					{
						newStarted = true;
						ef.LifeTime += lifeTime;
						break;
					}
				}
			}

			if (!newStarted && createNewIfNotFound)
			{
				StartEffect(effect, lifeTime, endless);
			}
		}
	}

	public void StopAllEffects()
	{
		WeatherEffectObject[] effects = GetComponentsInChildren<WeatherEffectObject>();
		if (effects != null)
		{
			foreach (WeatherEffectObject ef in effects)
			{
				Destroy(ef.gameObject);
			}
		}
	}
}

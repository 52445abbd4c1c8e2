/*
 * Counts a weather overlay's lifetime down each frame unless it is endless, then stops its
 * ParticleEmitter from emitting; the object itself stays.
 */
using UnityEngine;

public class WeatherEffectObject : MonoBehaviour
{
	public bool endlessEffect;
	public float LifeTime = 1.0f;
	public WeatherEffectInstancer.WeatherEffects effectId = WeatherEffectInstancer.WeatherEffects.WFX_NONE;

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (endlessEffect)
			return;

		LifeTime -= Time.deltaTime;
		if (LifeTime <= 0.0f)
		{
			ParticleEmitter emitter = gameObject.GetComponent<ParticleEmitter>();
			emitter.emit = false;
		}
	}

	public bool IsEmitting()
	{
		ParticleEmitter emitter = gameObject.GetComponent<ParticleEmitter>();
		// Without an emitter the effect counts as not emitting, so AppendEffect won't extend it.
		if (emitter)
			return emitter.emit;

		return false;
	}
}

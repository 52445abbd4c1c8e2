/*
 * Plays the skater's sound effects: looping roll and grind sounds whose volume follows the
 * animation, and one-shot clips on move changes. Start adds three AudioSources and subscribes to
 * the skater's state machine. OnStateChange then fires one-shots, at most one burst per 0.1
 * seconds. Update sets the loops' volume from the heaviest rolling or grind animation weight, and
 * their pitch from speed. When skater sound is disabled in the global settings, Start and Update
 * both return early, so no sources are created.
 */
using UnityEngine;
using System;

public class SkaterSoundBehaviour : MonoBehaviour
{
    private GameObject skaterModel;
    private ASkater a_skater;

    public AudioClip grind_in_clip;
    public AudioClip grind_jump_clip;

    public AudioClip roll_audio_clip;
    public AudioClip grind_audio_clip;

    private AudioSource audio;

    private AudioSource roll_audio_source;
    private AudioSource grind_audio_source;

    private float last_sound_fired;

    /// <summary>
    /// The null checks matter because Start may have returned early without creating these sources.
    /// </summary>
    void OnDisable()
    {
        if (roll_audio_source)
            roll_audio_source.Stop();

        if (grind_audio_source)
            grind_audio_source.Stop();
    }
    
    void OnEnable()
    {
        if (roll_audio_source)
            roll_audio_source.Play();

        if (grind_audio_source)
            grind_audio_source.Play();
    }


	void Start()
    {
        if (Singleton<GlobalSettings>.Instance.disable_skater_sound)
            return;

		a_skater = GetComponent<ASkater>();
		skaterModel = a_skater.skaterModel;
        GetComponent<ASkater>().Moves.StateChange += new EventHandler(OnStateChange);

        // This unlooped source plays all the one-shot clips, so they don't interrupt the two
        // looping sounds.
        audio = gameObject.AddComponent<AudioSource>();
        roll_audio_source = gameObject.AddComponent<AudioSource>();
        roll_audio_source.clip = roll_audio_clip;
        roll_audio_source.loop = true;
        roll_audio_source.Play();
        grind_audio_source = gameObject.AddComponent<AudioSource>();
        grind_audio_source.clip = grind_audio_clip;
        grind_audio_source.loop = true;
        grind_audio_source.Play();

	}

    void OnStateChange(object sender, EventArgs e)
    {
        // Don't play two sounds within 0.1 seconds
        if (last_sound_fired < 0.1f)
            return;
        last_sound_fired = 0;


        AMove state = (e as FSMStateChangeEventArgs<IFSMState<ASkater>>).next as AMove;

        // Entering a grind plays grind_in_clip, and the move's own clip below can play on top of
        // it.
        if (state is GrindMove)
        {
            audio.PlayOneShot(grind_in_clip, Singleton<GlobalSettings>.Instance.sfx_volume);
        }

        if (state.audioClip != null && !state.loop_audio)
        {
            // A jump made while the grind loop is louder than the roll loop counts as a jump out
            // of a grind and plays grind_jump_clip instead.
            if (state is JumpMove &&
                grind_audio_source.volume > roll_audio_source.volume)
            {
                audio.PlayOneShot(grind_jump_clip, Singleton<GlobalSettings>.Instance.sfx_volume);
            }
            else
            {
                audio.PlayOneShot(state.audioClip, Singleton<GlobalSettings>.Instance.sfx_volume);
            }
        }

    }
	
	void Update()
    {
        if (Singleton<GlobalSettings>.Instance.disable_skater_sound)
            return;

        last_sound_fired += Time.deltaTime;
        float grindWeight = 0f;
        float rollWeight = 0f;
        // Each loop takes the largest weight among animations whose names contain its tag, so
        // blending between them fades one loop into the other.
        foreach (AnimationState state in skaterModel.animation)
        {
            if (state.name.Contains("grind."))
            {
                grindWeight = Mathf.Max(grindWeight, state.weight);
            }
            if (state.name.Contains("rolling."))
            {
                rollWeight = Mathf.Max(rollWeight, state.weight);
            }
        }

        roll_audio_source.volume = rollWeight * Singleton<GlobalSettings>.Instance.sfx_volume;
        // Pitch rises linearly with speed: at rest it is 0.5, at maxSpeed 1.0, and it is capped at
        // 2.0, which is reached at three times maxSpeed.
        roll_audio_source.pitch = Mathf.Clamp(0.5f * a_skater.Speed / a_skater.maxSpeed + 0.5f, 0.5f, 2f);
        grind_audio_source.volume = grindWeight * Singleton<GlobalSettings>.Instance.sfx_volume;
        grind_audio_source.pitch = Mathf.Clamp(0.5f * a_skater.Speed / a_skater.maxSpeed + 0.5f,0.5f, 2f);
    }
}

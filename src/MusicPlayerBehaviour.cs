/*
 * Plays background music and one-shot sound effects from a single object kept across scene loads.
 * Update sets the music volume from the settings and starts the JukeBox coroutine, which plays the
 * track at CurrentSong and fades out when CurrentSong selects a different clip. Sound effects are
 * looked up by id in an inspector-filled list and played through the blueprint object's audio
 * source. The static instance getter finds the player in the scene or builds it from a prefab.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MusicPlayerBehaviour : MonoBehaviour {
	
	[System.Serializable]
	public class SoundEffect
	{
		public eSFXId id;
		public AudioClip clip;
		public float volume;
	}
	
#region Public Members
	//don't change the enum values any you will fuck up the sequel
	public enum eSFXId {
				/// <summary>
				/// Members take implicit values in order from 0, and Unity stores serialized enum
				/// fields as numbers, so inserting or reordering members remaps saved sound_effects
				/// ids.
				/// </summary>
				INVALID,
				
		// general
				BUTTON_CLICK,
				
		//items
				ITEM_GENERIC,
				ITEM_SCORE_BONUS,
				ITEM_SCORE_MULTIPLIER,
				ITEM_SPRING,
				ITEM_BOOST,
				ITEM_TELEPORT,
				ITEM_SPAWN_POINT,
				
				
		//score
				SCORE_BONUS,
		
		//skater
				BIKE_CRASH,
				DOG_CRASH,
				
		//misc
				WIN_JINGLE,
	}
	
	public AudioClip[] tracks ;
	public List< SoundEffect > sound_effects = new List<SoundEffect>();
	
	public GameObject AudioSourceBlueprint;
#endregion
	
#region Private Members
	private int current_song = 0;
	private bool coroutine_running = false;
	private bool fading = false;
#endregion
	
#region Static Members
	static MusicPlayerBehaviour self = null;
	
	public static bool _IsMusicPlaying() {
		return false;
	}
	
	public static bool IsMusicPlaying() {
		return MusicPlayerBehaviour._IsMusicPlaying();
	}
	
#endregion
	
	/// <summary>
	/// Awake this instance. for init happens in awake not ctor
	/// </summary>
	void Awake()
	{
		DontDestroyOnLoad(this.gameObject);
	}
	
	
	public int CurrentSong
	{
		get { return current_song; }
		set 
		{
			if(current_song != value)
			{
				current_song = value;
			}
		}
	}
	
	void StartSong()
	{
		if(tracks.Length > 0) {
			// The modulo keeps an out-of-range CurrentSong valid, here and in JukeBox.
			AudioClip audio_clip = tracks[current_song % tracks.Length];
			Platform.Instance.Log("Starting song '"+audio_clip.name+"' is ready:"+audio_clip.isReadyToPlay);
			
			audio.Stop();
			audio.clip = audio_clip;
			audio.Play();
			
			Platform.Instance.Log("Done starting song");
		}
	}
	
	IEnumerator JukeBox()
	{
		coroutine_running = true;
		while(audio.volume > 0.01f) 
		{
			yield return new WaitForSeconds(0.1f);
			StartSong();
			float t = 0;
			// Polls every half second until the clip's length has passed or CurrentSong selects a
			// different clip; when a track simply ends, the next pass restarts the same index.
			while(t < audio.clip.length && audio.clip == tracks[current_song % tracks.Length] ) {
				yield return new WaitForSeconds(0.5f);
				t += 0.5f;
			}
			
			if(audio.clip != tracks[current_song % tracks.Length])
			{
				Platform.Instance.Log(">> Music Fade Out!!!");
				fading = true;
				
				float duration = 0;
				while(duration < 2.0f)
				{
					Platform.Instance.Log(""+audio.volume +"|"+Time.deltaTime);
					
					// Lowers the volume by half per second of frame time, so a full volume of 1
					// reaches 0 in two seconds; the fading flag stops Update from overwriting it
					// meanwhile.
					audio.volume = Mathf.Clamp01 (audio.volume - Time.deltaTime/2.0f);
					yield return null;
					duration += Time.deltaTime;
				}
				audio.Stop();
				fading = false;
			}
		}
		
		// After a fade the volume is near 0, so the loop ends here; Update then restores the
		// volume and starts a new JukeBox for the new track.
		audio.Stop();
		
		coroutine_running = false;
	}
	
	// Update is called once per frame
	void Update () {
		if(!fading)
		{
			audio.volume = Singleton< GlobalSettings >.Instance.music_volume * (IsMusicPlaying()? 0.0f : 1.0f);
			
		}
		
		if(audio.volume > 0 && !coroutine_running && tracks.Length > 0)
			StartCoroutine(JukeBox());
	}
	
	
	public static MusicPlayerBehaviour instance {
		get {
			// three cases:
			//   we have already been supplied an instance from the editor
			if(self == null )
			{
				self = UnityHelpers.FindObjectOfType<MusicPlayerBehaviour>();
			
				//   we don't have an instance in the scene but come from the container scene
				if(self == null)
				{
					GameObject prefab = (GameObject)Object.Instantiate(Resources.Load("Prefabs/MusicPlayer", typeof(GameObject)));
					Shuffle_.Assert(prefab != null, "prefab for music player not found");
					
					self = prefab.GetComponentInChildren<MusicPlayerBehaviour>();
					Shuffle_.Assert(self != null, "Your MusicPlayer-Prefab does not have a MusicPlayerBehaviour attatched ;(");
				}
			}
			
			Shuffle_.Assert(self != null, "failed to lookup or create music player instance ;(");
			return self;
		}
	}
	
	public void fireAndForget( eSFXId id )
	{
		SoundEffect se = sound_effects.Find(x => x.id == id);
		Platform.Instance.Assert(se != null, "Soundeffect " + id + " not found.");
		Platform.Instance.Assert(se.volume > 0.0f, "Sound Effects Volume cannot be null.");
		
		AudioSourceBlueprint.audio.pitch = 1.0f;
		// The clip's own volume scales the setting, so for example 0.8 times 0.6666667 gives about
		// 0.53.
		AudioSourceBlueprint.audio.PlayOneShot( se.clip, se.volume * Singleton< GlobalSettings >.Instance.sfx_volume );
	}
	
	void OnApplicationPause ( bool pause )
	{
		AudioListener.pause = pause;
	}
}

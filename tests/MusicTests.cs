/*
 * Runs the game through Play's host commands and checks the music player's audio sources. It
 * checks which clip plays in each scene, how a song change fades the old clip out before the new
 * clip rises to full volume, and how effect one-shots are scaled by the effect volume setting.
 */
using UnityEngine;
using Xunit;

public class MusicTests
{
	static AudioSource Music() { return MusicPlayerBehaviour.instance.audio; }

	[Fact]
	public void Each_scene_and_city_has_its_song_a_change_fades_the_old_one_out_and_songs_past_the_last_wrap_around()
	{
		var play = new Play();
		play.Do("seconds 0.2");
		Assert.Equal("Title Theme", Music().clip.name);
		Assert.True(Music().isPlaying);
		Assert.Equal(GlobalSettings.Instance.music_volume, Music().volume, 3);
		play.Do("route /level/custom/custom/Skatepark", "seconds 0.7");
		Assert.Equal(1, MusicPlayerBehaviour.instance.CurrentSong);
		Assert.Equal("Title Theme", Music().clip.name);
		// 0.7 s after the route the old clip is still playing but already quieter, so the fade
		// comes before the switch.
		Assert.True(Music().volume < GlobalSettings.Instance.music_volume);
		play.Do("seconds 2.5");
		Assert.Equal("New York", Music().clip.name);
		play.Do("seconds 0.5");
		Assert.Equal(GlobalSettings.Instance.music_volume, Music().volume, 3);
		// Setting the index to one past the last track makes the title theme play again three
		// seconds later, so the index wraps to the start.
		MusicPlayerBehaviour.instance.CurrentSong = MusicPlayerBehaviour.instance.tracks.Length;
		play.Do("seconds 3");
		Assert.Equal("Title Theme", Music().clip.name);
		play.NoExceptions();
	}

	[Fact]
	public void Sound_effects_play_at_their_volume_times_the_effect_volume()
	{
		var play = new Play();
		GlobalSettings.Instance.sfx_volume = 0.25f;
		play.Do("click optionsButton");
		AudioSource effects = MusicPlayerBehaviour.instance.AudioSourceBlueprint.audio;
		Assert.Equal("sfx_button_click", effects.lastOneShot.name);
		// The click plays at exactly the 0.25 set above, so the click's own volume multiplies in
		// as 1.
		Assert.Equal(0.25f, effects.lastOneShotVolume);
		play.Do("route /level/custom/custom/Skatepark", "seconds 4.5", "contact Slice_01", "enter Spring");
		Assert.Equal("sfx_item_spring", effects.lastOneShot.name);
		play.Do("contact Crash");
		Assert.Equal("sfx_bike_crash", effects.lastOneShot.name);
	}
}

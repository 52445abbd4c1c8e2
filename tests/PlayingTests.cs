/*
 * Plays the Skatepark level through host commands that touch or leave slices, enter triggers, hold
 * inputs and pass time. After each step it checks the current move's state ID, the velocity, the
 * respawn position, the score, the HUD texts and the time scale.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayingTests
{
	/// <summary>Starts the level, lets the intro count down and puts the player on the ground.</summary>
	public static Play Level(string path = "custom/Skatepark")
	{
		var play = new Play();
		// The 4.5 s covers the 3.5 s until GO! and the further second before the skater becomes
		// controllable, as the intro test traces.
		play.Do("route /level/custom/" + path, "seconds 4.5", "contact Slice_01");
		return play;
	}

	static string Move { get { return (ASkater.instance.Moves.Current as AMove).StateID; } }

	[Fact]
	public void The_intro_counts_down_before_the_player_may_move()
	{
		var play = new Play();
		play.Do("route /level/custom/custom/Skatepark");
		Assert.Contains("Level startet in... 3", play.Drawn());
		Assert.False(ASkater.instance.controllable);
		play.Do("seconds 3.5");
		Assert.Contains("GO!", play.Drawn());
		play.Do("seconds 1");
		Assert.True(ASkater.instance.controllable);
		Assert.Contains("00:00", play.Drawn());
		play.NoExceptions();
	}

	[Fact]
	public void The_skater_lands_accelerates_jumps_and_lands_again()
	{
		var play = Level();
		Assert.Equal("land", Move);
		play.Do("hold Accelerate 1");
		Assert.Equal("acceleration", Move);
		// One second of acceleration brings the horizontal speed to about 8, checked to one
		// decimal.
		Assert.Equal(8, ASkater.instance.Velocity.x, 1);
		play.Do("press jumpButton", "frames 3");
		Assert.Equal("jump", Move);
		Assert.True(ASkater.instance.Velocity.y > 5);
		// After 1.1 s off the ground the jump becomes the air move; touching down gives land, and
		// another 1.1 s on the ground gives rolling.
		play.Do("uncontact Slice_01", "seconds 1.1");
		Assert.Equal("air", Move);
		play.Do("contact Slice_01");
		Assert.Equal("land", Move);
		play.Do("seconds 1.1");
		Assert.Equal("rolling", Move);
		play.NoExceptions();
	}

	[Fact]
	public void The_skater_grinds_a_rail_it_falls_onto()
	{
		var play = Level();
		play.Do("uncontact Slice_01", "enter Teleporter", "frames 10");
		Assert.Equal("grind", Move);
		play.Do("contact Rail");
		// ReallyGrinding follows contact with the rail while the move is grind; losing contact
		// clears it and the move falls back to air.
		Assert.True(RigidSkater.instance.ReallyGrinding);
		play.Do("uncontact Rail");
		Assert.False(RigidSkater.instance.ReallyGrinding);
		Assert.Equal("air", Move);
	}

	[Fact]
	public void A_crash_or_a_fall_respawns_at_the_last_checkpoint_with_its_score()
	{
		var play = Level();
		play.Do("enter ExtraPoints", "enter Checkpoint");
		Assert.Equal(46, Player.instance.lastRespawnPoint.x);
		play.Do("hold Accelerate 1", "press jumpButton", "uncontact Slice_01", "seconds 1", "contact Slice_01", "frames 30");
		// 110 is the 100 held when the checkpoint was entered plus the 10 that the jump scored.
		Assert.Equal(110, ScoreCounter.instance.Score);
		play.Do("contact Crash");
		Assert.Equal("crash", Move);
		play.Do("seconds 2.1");
		Assert.Equal(new Vector2(46, 2), (Vector2)Player.instance.transform.position);
		// The respawn puts the skater at the checkpoint's x of 46 and restores the score from the
		// checkpoint, which drops the jump's 10.
		Assert.Equal(100, ScoreCounter.instance.Score);
		play.Do("enter Pit");
		Assert.Equal("fall", Move);
		play.Do("seconds 2.1");
		Assert.Equal(46, Player.instance.transform.position.x);
		Assert.Equal(4, Player.instance.respawn_counter);
		play.NoExceptions();
	}

	[Fact]
	public void Leaving_the_levels_span_respawns()
	{
		var play = Level();
		// Thirteen seconds of acceleration carry the skater past the level's span; the respawn
		// brings x back below 96 and leaves the counter at 3.
		play.Do("hold Accelerate 13");
		Assert.True(Player.instance.transform.position.x < 96);
		Assert.Equal(3, Player.instance.respawn_counter);
	}

	[Fact]
	public void The_hud_shows_time_score_and_letters_forming_a_word()
	{
		var play = Level();
		play.Do("seconds 2", "enter Letter_M", "enter Letter_E");
		Assert.Contains("ME", play.Drawn());
		Assert.Contains("00:02", play.Drawn());
		play.Do("enter Letter_O", "enter Letter_W", "frames 2");
		// The finished word is drawn with a trailing space and the score reads 2500; 3.1 s later
		// the word is gone from the HUD.
		Assert.Contains("MEOW ", play.Drawn());
		Assert.Contains("2500", play.Drawn());
		play.Do("seconds 3.1");
		Assert.DoesNotContain("MEOW ", play.Drawn());
	}

	[Fact]
	public void Pause_unpause_restart_and_back_through_the_dialog()
	{
		var play = Level();
		play.Do("seconds 2", "click gamePauseButton");
		Assert.Equal(0, Time.timeScale);
		// Drawn texts are filtered to buttons other than the accelerate and jump controls, so the
		// paused screen offers only the unpause button.
		Assert.Equal(new[] { "unpauseButton" }, play.Drawn().Where(t => t.EndsWith("Button") && !t.StartsWith("accelerate") && !t.StartsWith("jump")));
		play.Do("click unpauseButton");
		Assert.Equal(1, Time.timeScale);
		play.Do("click restartLevelButton");
		Assert.Equal(0, TimerBehaviour.instance.GetTime(), 1);
		play.Do("click backToMenuButton", "seconds 2");
		// The back-to-menu dialog stops time and takes control away; its back button restores
		// both, and its ok button loads the title.
		Assert.Equal(0, Time.timeScale);
		Assert.False(ASkater.instance.controllable);
		play.Do("click backButton");
		Assert.Equal(1, Time.timeScale);
		Assert.True(ASkater.instance.controllable);
		play.Do("click backToMenuButton", "seconds 2", "click okButton");
		Assert.Equal("Title", play.Scene);
		play.NoExceptions();
	}
}

/*
 * Plays story levels to the LevelEnd trigger and checks the result menu, the stored highscores and
 * where OK and restart lead. Broadway starts the first story level with the campaign progress set
 * to "0.0". The result texts are read from the drawn list by the label that comes just before
 * them. Restart reloads the game so the stored score, time and perfect flag can be checked.
 */
using System.Linq;
using Models;
using Obdalio;
using UnityEngine;
using Xunit;

public class LevelEndTests
{
	/// <summary>
	/// Sets the campaign progress, opens the first level of chapter 0 through the "/level/story"
	/// route, waits 4.5 seconds and touches Slice_01 so play is under way.
	/// </summary>
	static Play Broadway()
	{
		var play = new Play();
		PlayerPrefs.SetString("_campaign_levelprogress", "0.0");
		App.Instance.Menu.Execute("/level/story", Chapter.Load(0).levels[0]);
		play.Do("frames 3", "seconds 4.5", "contact Slice_01");
		return play;
	}

	[Fact]
	public void The_result_menu_counts_time_bonus_combo_and_perfect_bonus_and_keeps_a_new_highscore()
	{
		var play = Broadway();
		play.Do("seconds 3", "enter LevelEnd", "seconds 3.5");
		Assert.Equal("win", (ASkater.instance.Moves.Current as AMove).StateID);
		Assert.Contains("Level accomplished!!", play.Drawn());
		// The seconds are read from the text that follows "Time", skipping its first three
		// characters.
		int seconds = int.Parse(play.Drawn().SkipWhile(t => t != "Time").Skip(1).First().Substring(3));
		Assert.InRange(seconds, 3, 4);
		play.Do("seconds 20");
		// The time bonus is (50 - seconds) × 1000, and 5000 more is added on top. For example, 3
		// seconds give 47000 + 5000 = 52000.
		int total = (50 - seconds) * 1000 + 5000;
		Assert.Equal(new[] { "Points", total.ToString(), "New highscore!" }, play.Drawn().SkipWhile(t => t != "Points").Take(3));
		Assert.Equal(new[] { "Time bonus", ((50 - seconds) * 1000).ToString() }, play.Drawn().SkipWhile(t => t != "Time bonus").Take(2));
		Assert.Contains("Perfect!", play.Drawn());
		Assert.Contains("okButton", play.Drawn());

		play.Restart();
		Assert.Equal(total, GlobalSettings.Instance.highscore.GetScore("story/NEW_YORK/broadway"));
		Assert.Equal(seconds, GlobalSettings.Instance.highscore.GetTime("story/NEW_YORK/broadway"));
		Assert.True(GlobalSettings.Instance.highscore.IsPerfect("story/NEW_YORK/broadway"));
	}

	[Fact]
	public void Respawns_cost_the_perfect_bonus_and_a_lower_score_is_no_highscore()
	{
		var play = Broadway();
		// A stored score of 60000 is higher than the run can reach, so no new highscore is shown.
		GlobalSettings.Instance.highscore.SetScore("story/NEW_YORK/broadway", 60000);
		// A respawn during the run costs the perfect bonus.
		Player.instance.Respawn();
		play.Do("seconds 10", "enter LevelEnd", "seconds 25");
		Assert.DoesNotContain("Perfect!", play.Drawn());
		Assert.DoesNotContain("New highscore!", play.Drawn());
		Assert.Equal(new[] { "Highscore", "60000" }, play.Drawn().SkipWhile(t => t != "Highscore").Take(2));
	}

	[Fact]
	public void A_board_found_on_the_way_is_shown_as_new_on_the_result()
	{
		var play = PlayingTests.Level();
		play.Do("enter Skateboard", "enter LevelEnd", "seconds 25");
		Assert.Contains("New board!", play.Drawn());
		Assert.True(GlobalSettings.Instance.IsBoardUnlocked(1));
		// Replaying after the board is unlocked shows no new board.
		play.Do("click restartButton", "exit LevelEnd", "enter LevelEnd", "seconds 25");
		Assert.Contains("okButton", play.Drawn());
		Assert.DoesNotContain("New board!", play.Drawn());
	}

	[Fact]
	public void Ok_leads_on_to_the_next_level_and_restart_plays_the_level_again()
	{
		var play = Broadway();
		play.Do("enter LevelEnd", "seconds 25", "click restartButton");
		Assert.Equal("story/NEW_YORK/broadway", LevelBehaviour.instance.level_name);
		Assert.True(ASkater.instance.controllable);
		Assert.Equal(0, TimerBehaviour.instance.GetTime(), 0);
		play.Do("exit LevelEnd", "enter LevelEnd", "seconds 25", "click okButton", "frames 3");
		Assert.Equal("story/NEW_YORK/central_park", LevelBehaviour.instance.level_name);
		// OK moves the campaign progress from "0.0" to "0.1" and loads central_park.
		Assert.Equal("0.1", GlobalSettings.Instance.campaign_levelprogress);
		play.NoExceptions();
	}
}

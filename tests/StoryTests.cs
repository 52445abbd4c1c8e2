/*
 * Sets the campaign progress string in PlayerPrefs and restarts the game so the string is read. It
 * checks which city and level buttons can be clicked, what the /story/completed route does to the
 * progress, and when postcards and the outro appear.
 */
using System.Linq;
using Models;
using Obdalio;
using UnityEngine;
using Xunit;

public class StoryTests
{
	/// <summary>
	/// True only for a text drawn as a Button, so a level drawn as plain text counts as closed.
	/// </summary>
	static bool Open(string button) { return GUI.drawn.Any(d => d.text == button && d.kind == "Button"); }

	[Fact]
	public void The_first_play_sets_the_progress_and_shows_the_first_postcard()
	{
		var play = new Play();
		play.Do("click continueButton");
		Assert.Equal("Story", play.Scene);
		// The first continue sets the progress to "0.0", major 0 and minor 0, the same form the
		// level number getters read.
		Assert.Equal("0.0", PlayerPrefs.GetString("_campaign_levelprogress"));
		Assert.Contains("Greetings from New York", play.Drawn());
		play.Do("clickworld 0 0");
		Assert.DoesNotContain("Greetings from New York", play.Drawn());
		Assert.True(Open("buttonUSA"));
		Assert.False(Open("buttonUK"));
		play.NoExceptions();
	}

	static Play WithProgress(string progress, bool editor = false)
	{
		var play = new Play();
		// The value is written after the first start, so the game is started again on the same
		// data before continuing, and only then is it read.
		PlayerPrefs.SetString("_campaign_levelprogress", progress);
		Game(play, editor);
		play.Do("click continueButton");
		return play;
	}

	static void Game(Play play, bool editor) { Host.Game.Start(play.data, RuntimePlatform.LinuxPlayer, editor); }

	[Fact]
	public void Cities_and_levels_open_by_progress()
	{
		// "2.1" opens the first three cities and the second level in France, but not Russia or
		// survival.
		var play = WithProgress("2.1");
		Assert.True(Open("buttonUSA") && Open("buttonUK") && Open("buttonFrance") && Open("buttonFranceLarge"));
		Assert.False(Open("buttonRussia") || Open("buttonSurvival"));
		play.Do("click buttonFrance");
		Assert.True(Open("Montmartre") && Open("Louvre"));
		play.Do("click backButton 2", "click buttonUSA");
		Assert.True(Open("Broadway") && Open("Central Park"));

		play = WithProgress("2.0");
		play.Do("click buttonFrance");
		Assert.True(Open("Montmartre"));
		Assert.False(Open("Louvre"));
		// At "2.0" the second level is drawn only as plain text, not as a button.
		Assert.Contains("Louvre", play.Drawn());

		// When started as the editor, even "0.0" opens Russia and survival.
		play = WithProgress("0.0", editor: true);
		Assert.True(Open("buttonRussia") && Open("buttonSurvival"));
		play.Do("click buttonSurvival");
		Assert.True(Open("Boardwalk") && Open("Lighthouse"));
	}

	[Fact]
	public void The_level_list_shows_best_score_and_time_also_after_a_start_with_no_chapter()
	{
		var play = WithProgress("0.0");
		GlobalSettings.Instance.highscore.SetScore("story/NEW_YORK/broadway", 4321);
		GlobalSettings.Instance.highscore.SetTime("story/NEW_YORK/broadway", 75);
		LevelSelection selection = Object.FindObjectOfType(typeof(LevelSelection)) as LevelSelection;
		// The selection is switched on before any chapter is chosen, and it must get through two
		// frames without an exception.
		selection.enabled = true;
		play.Do("frames 2");
		play.NoExceptions();
		selection.enabled = false;
		play.Do("click buttonUSA");
		// 75 s shows as 01:15; the level with no record shows 00:00 and 0.
		Assert.Equal(new[] { "Broadway", "01:15", "4321", "Central Park", "00:00", "0" }, play.Drawn().SkipWhile(t => t != "Broadway").Take(6));
	}

	/// <summary>
	/// Loads the chapter with the major number and returns its level at the minor index.
	/// </summary>
	static Chapter.Level Level(int major, int minor) { return Chapter.Load(major).levels[minor]; }

	[Fact]
	public void Completing_a_level_moves_the_progress_on_and_plays_the_next_one()
	{
		var play = WithProgress("0.0");
		// Completing level 0.0 at "0.0" moves the progress to "0.1" and loads the next level
		// within three frames; completing it again leaves "0.1".
		App.Instance.Menu.Execute("/story/completed", Level(0, 0));
		play.Do("frames 3");
		Assert.Equal("0.1", GlobalSettings.Instance.campaign_levelprogress);
		Assert.Equal("Level", play.Scene);
		Assert.Equal("story/NEW_YORK/central_park", LevelBehaviour.instance.level_name);

		App.Instance.Menu.Execute("/story/completed", Level(0, 0));
		play.Do("frames 3");
		Assert.Equal("0.1", GlobalSettings.Instance.campaign_levelprogress);
	}

	[Fact]
	public void A_chapters_last_level_opens_the_next_city_with_its_postcard_and_the_last_chapter_leads_to_the_outro()
	{
		var play = WithProgress("0.1");
		App.Instance.Menu.Execute("/level/story", Level(0, 1));
		play.Do("frames 3");
		// Completing the last level of chapter 0 moves to "1.0", shows the next postcard and opens
		// its city button.
		App.Instance.Menu.Execute("/story/completed", Level(0, 1));
		play.Do("frames 3");
		Assert.Equal("1.0", GlobalSettings.Instance.campaign_levelprogress);
		Assert.Contains("Greetings from London", play.Drawn());
		Assert.True(Open("buttonUK"));

		// A repeat of the same completion leaves "1.0".
		App.Instance.Menu.Execute("/story/completed", Level(0, 1));
		Assert.Equal("1.0", GlobalSettings.Instance.campaign_levelprogress);

		play = WithProgress("4.1");
		// At "4.1", completing level 4.1 loads the outro and leaves the progress as it was.
		App.Instance.Menu.Execute("/story/completed", Level(4, 1));
		play.Do("frames 3");
		Assert.Equal("Outro", play.Scene);
		Assert.Equal("4.1", GlobalSettings.Instance.campaign_levelprogress);
		play.NoExceptions();
	}
}

/*
 * Routes to the survival, garage, outro and splash scenes and follows each through timed host
 * steps. It checks the drawn texts, which scene loads next and, in the garage, which board is
 * still chosen after a restart.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SceneTests
{
	[Fact]
	public void Survival_starts_on_the_snippets_scores_counts_down_thirty_seconds_and_ends()
	{
		var play = new Play();
		play.Do("route /level/survival");
		Assert.True(LevelBehaviour.instance.IsInSurvivalMode());
		Assert.Equal("__survival_level__", LevelBehaviour.instance.level_name);
		play.Do("seconds 4.5");
		// Once the intro is over, the level holds 4 slices, each a SnippetBehaviour, under a
		// backward timer that shows 00:29.
		Assert.Equal(4, LevelBehaviour.instance.slices.Count);
		Assert.All(LevelBehaviour.instance.slices, s => Assert.IsType<SnippetBehaviour>(s));
		Assert.True(TimerBehaviour.instance.IsBackwards());
		Assert.Contains("00:29", play.Drawn());
		Assert.DoesNotContain("restartLevelButton", play.Drawn());
		Assert.InRange(Player.instance.transform.position.y, -0.5f, 3);
		play.Do("contact Snippet", "hold Accelerate 1", "press jumpButton", "uncontact Snippet", "seconds 1", "contact Snippet", "frames 30");
		Assert.Equal(10, ScoreCounter.instance.Score);
		play.Do("seconds 23.4");
		// Near the end of the countdown a "3s left" notice is shown; five seconds later the end
		// screen lists the highscore 10000, and ok leads to the Story scene.
		Assert.Contains("3s left", play.Drawn());
		play.Do("seconds 5");
		Assert.Contains("learn to play!!!", play.Drawn());
		Assert.Equal(new[] { "Highscore", "10000" }, play.Drawn().SkipWhile(t => t != "Highscore").Take(2));
		play.Do("click okButton");
		Assert.Equal("Story", play.Scene);
	}

	[Fact]
	public void The_survival_scores_list_the_table_and_play_starts_survival()
	{
		var play = new Play();
		play.Do("click continueButton");
		(Object.FindObjectOfType(typeof(SurvivalScores)) as SurvivalScores).enabled = true;
		// The scores component is enabled by hand above, and these two frames let it draw its
		// rows.
		play.Do("frames 2");
		// Each row is drawn as name, rank and score, so six texts cover the first two rows.
		Assert.Equal(new[] { "Emily", "1", "10000", "Miles", "2", "8000" }, play.Drawn().SkipWhile(t => t != "Emily").Take(6));
		play.Do("click playButton");
		Assert.True(LevelBehaviour.instance.IsInSurvivalMode());
	}

	[Fact]
	public void The_garage_carousel_moves_locked_boards_cannot_be_taken_and_ok_keeps_the_board()
	{
		var play = new Play();
		GlobalSettings.Instance.UnlockBoard(2);
		play.Do("route /garage");
		BoardSelectorBehaviour boards = Object.FindObjectOfType(typeof(BoardSelectorBehaviour)) as BoardSelectorBehaviour;
		Transform carousel = boards.transform;
		// The carousel's second child is locked: its second material uses the alpha blended
		// particle shader with the BoardLocked texture, while the third child, unlocked above, has
		// no texture there.
		Assert.Equal(Shader.Find("Particles/Alpha Blended").name, carousel.GetChild(1).Find("Board").renderer.materials[1].shader.name);
		Assert.Equal("BoardLocked", carousel.GetChild(1).Find("Board").renderer.materials[1].mainTexture.name);
		Assert.Null(carousel.GetChild(2).Find("Board").renderer.materials[1].mainTexture);
		// A swipe of -60 makes board 1 active, and the carousel then slides left over the next
		// half second.
		play.Do("swipe -60");
		Assert.Equal(1, boards.ConvertActiveIndexToBoard());
		float start = carousel.localPosition.x;
		play.Do("seconds 0.5");
		Assert.True(carousel.localPosition.x < start);
		play.Do("seconds 0.7");
		Assert.Contains("okButton", play.Drawn());
		// On the locked board the "okButton" text is drawn, but not as a Button.
		Assert.DoesNotContain(GUI.drawn, d => d.text == "okButton" && d.kind == "Button");
		// A second swipe reaches board 2, which is unlocked, and ok returns to the title; after
		// the restart board 2 is still chosen, so the choice was stored.
		play.Do("swipe -60", "seconds 1.2", "click okButton");
		Assert.Equal("Title", play.Scene);
		play.Restart();
		Assert.Equal(2, GlobalSettings.Instance.board);
		play.NoExceptions();
	}

	[Fact]
	public void Outro_and_splash_lead_to_the_title_and_the_credits_scroll()
	{
		var play = new Play();
		play.Do("route /outro");
		Assert.Equal("Outro", play.Scene);
		play.Do("click continueButton");
		Assert.Equal("Title", play.Scene);
		play.Do("route /splash");
		Assert.Equal("Splash", play.Scene);
		Assert.True(GameObject.Find("Splash").animation.IsPlaying("Intro"));
		// The splash is still up after 0.8 s and has given way to the title 0.5 s later.
		play.Do("seconds 0.8");
		Assert.Equal("Splash", play.Scene);
		play.Do("seconds 0.5");
		Assert.Equal("Title", play.Scene);

		play.Do("click creditsButton");
		float first = GUI.drawn.First(d => d.text == "Producer").rect.y;
		play.Do("seconds 2");
		// The credits move up 90 units in two seconds, checked to whole units.
		Assert.Equal(first - 90, GUI.drawn.First(d => d.text == "Producer").rect.y, 0);
		play.NoExceptions();
	}
}

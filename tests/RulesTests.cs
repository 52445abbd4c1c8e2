/*
 * Calls GlobalSettings, Highscore, ScoreCounter, TimerBehaviour, SkaterFSM and LevelBehaviour
 * directly inside a running game and checks their numeric rules. Play.Restart starts the game
 * again on the same data folder, which shows which values are stored and read back.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class RulesTests
{
	[Fact]
	public void Level_numbers_come_from_the_first_major_minor_pair_of_an_id()
	{
		var play = new Play();
		GlobalSettings settings = GlobalSettings.Instance;
		// An id gives the two numbers of its first pair, whether they are joined by "_" or by ".":
		// "levels/3_12.xml" gives 3 and 12, and "2.1" gives 2 and 1.
		Assert.Equal(3, settings.GetMajorLevelNumber("levels/3_12.xml"));
		Assert.Equal(12, settings.GetMinorLevelNumber("levels/3_12.xml"));
		Assert.Equal(2, settings.GetMajorLevelNumber("2.1"));
		Assert.Equal(1, settings.GetMinorLevelNumber("2.1"));
		// An id with no number gives 0, and "broadway" also logs a warning about an unknown level
		// id.
		Assert.Equal(0, settings.GetMajorLevelNumber(""));
		Assert.Equal(0, settings.GetMinorLevelNumber("broadway"));
		Assert.Contains("Warning: Unknown level id broadway", play.log);
	}

	[Fact]
	public void Boards_are_bits_of_one_number_with_the_first_always_open_and_others_refused()
	{
		var play = new Play();
		GlobalSettings settings = GlobalSettings.Instance;
		Assert.True(settings.IsBoardUnlocked(0));
		// Board 13 starts locked and 14 lies outside the range. UnlockBoard(14),
		// IsBoardUnlocked(14) and IsBoardUnlocked(-1) each log an index error, which makes the
		// count of 3.
		Assert.False(settings.IsBoardUnlocked(13));
		settings.UnlockBoard(13);
		settings.UnlockBoard(14);
		Assert.False(settings.IsBoardUnlocked(14));
		Assert.False(settings.IsBoardUnlocked(-1));
		Assert.Equal(3, play.log.Count(l => l.StartsWith("Error: index ")));
		// Board 0 and board 13 are open out of 14 boards, which gives 2/14.
		Assert.Equal(2 / 14f, settings.percentBoardsCaptured());
		// Board 13 is still open after the restart, so unlocking is stored; ResetBoards then
		// leaves only board 0 open, 1/14.
		play.Restart();
		Assert.True(GlobalSettings.Instance.IsBoardUnlocked(13));
		GlobalSettings.Instance.ResetBoards();
		Assert.Equal(1 / 14f, GlobalSettings.Instance.percentBoardsCaptured());
	}

	[Fact]
	public void A_highscore_keeps_the_best_score_and_the_best_time_that_is_not_zero()
	{
		var play = new Play();
		Highscore scores = GlobalSettings.Instance.highscore;
		// SetTime ignores 0 and keeps the lower of 40 and 55, while SetScore keeps the higher of
		// 300 and 200.
		scores.SetTime("a", 0);
		scores.SetTime("a", 40);
		scores.SetTime("a", 55);
		scores.SetScore("a", 300);
		scores.SetScore("a", 200);
		scores.SetScore("b", 50);
		scores.SetPerfect("b");
		GlobalSettings.Instance.SaveScore();
		// The values are read after a restart, so SaveScore has to write them first.
		play.Restart();
		scores = GlobalSettings.Instance.highscore;
		Assert.Equal(40, scores.GetTime("a"));
		Assert.Equal(300, scores.GetScore("a"));
		// TotalScore adds each level's best score, 300 for "a" plus 50 for "b", making 350; a
		// level with no entry reads as 0.
		Assert.Equal(350, scores.TotalScore());
		Assert.True(scores.IsPerfect("b"));
		Assert.False(scores.IsPerfect("a"));
		Assert.Equal(0, scores.GetScore("c"));
	}

	[Fact]
	public void Score_multiplies_and_stops_at_its_cap_and_the_multiplier_never_falls_below_one()
	{
		var play = PlayingTests.Level();
		ScoreCounter score = ScoreCounter.instance;
		// With the multiplier at 2, 150 doubles to 300, which also becomes the highest combo.
		score.IncreaseMultiplier();
		score.AddScoreAndMultiply(150);
		Assert.Equal(300, score.Score);
		Assert.Equal(300, score.HighestCombo);
		// AddScore adds 100 without any multiplier and leaves the highest combo at 300.
		score.AddScore(100);
		Assert.Equal(400, score.Score);
		Assert.Equal(300, score.HighestCombo);
		score.DecreaseMultiplier();
		score.DecreaseMultiplier();
		// Two decreases from 2 stop at 1.
		Assert.Equal(1, score.Multiplier);
		// 400 plus MAX_SCORE is held at MAX_SCORE.
		score.AddScore(ScoreCounter.MAX_SCORE);
		Assert.Equal(ScoreCounter.MAX_SCORE, score.Score);
	}

	[Fact]
	public void The_timer_counts_up_or_down_a_bonus_takes_time_off_and_it_never_goes_below_zero()
	{
		var play = PlayingTests.Level();
		TimerBehaviour timer = TimerBehaviour.instance;
		timer.Reset();
		play.Do("seconds 1.5");
		Assert.Equal(1.5f, timer.GetTime(), 1);
		// Taking 5 s off the 1.5 s elapsed stops at 0.
		timer.ReduceTime(5);
		Assert.Equal(0, timer.GetTime());
		// 65 s counting down reads as 1 minute and 5 seconds, and one second later as 64.
		timer.SetBackwards(65);
		Assert.Equal(1, timer.GetMinutes());
		Assert.Equal(5, timer.GetSeconds());
		play.Do("seconds 1");
		Assert.Equal(64, timer.GetTime(), 1);
		// While counting down, a reduction of 2 adds time instead, from 64 to 66.
		timer.ReduceTime(2);
		Assert.Equal(66, timer.GetTime(), 1);
		// Once stopped, the timer stays at 66 through a further second and hasn't expired.
		timer.StopTimer();
		play.Do("seconds 1");
		Assert.Equal(66, timer.GetTime(), 1);
		Assert.False(timer.Expired());
	}

	static string Move { get { return (ASkater.instance.Moves.Current as AMove).StateID; } }

	[Fact]
	public void The_skater_moves_allow_and_refuse_transitions()
	{
		var play = PlayingTests.Level();
		SkaterFSM moves = ASkater.instance.Moves;
		play.Do("seconds 1.1");
		Assert.Equal("rolling", Move);
		// Jump is accepted from rolling; after the acceleration request and a second jump request
		// the move is jump.
		moves.ChangeTo("jump");
		Assert.Equal("jump", Move);
		moves.ChangeTo("acceleration");
		moves.ChangeTo("jump");
		Assert.Equal("jump", Move);
		// From air, both rolling and idle are refused.
		moves.ChangeTo("air");
		moves.ChangeTo("rolling");
		moves.ChangeTo("idle");
		Assert.Equal("air", Move);
		// Grind refuses acceleration, and an idle request during grind turns into a crash with
		// force set.
		moves.ChangeTo("grind");
		Assert.Equal("grind", Move);
		moves.ChangeTo("acceleration");
		Assert.Equal("grind", Move);
		moves.ChangeTo("idle");
		Assert.Equal("crash", Move);
		Assert.True((moves.Current as CrashMove).force);
		// Crash refuses air but accepts fall, and fall refuses win.
		moves.ChangeTo("air");
		Assert.Equal("crash", Move);
		moves.ChangeTo("fall");
		Assert.Equal("fall", Move);
		moves.ChangeTo("win");
		Assert.Equal("fall", Move);
	}

	[Fact]
	public void A_move_is_picked_among_those_of_the_skaters_level_or_the_first_when_all_are_below()
	{
		var play = PlayingTests.Level();
		SkaterFSM moves = ASkater.instance.Moves;
		var picked = new HashSet<AMove>();
		// Sixty picks at the starting level give at least two different jump moves; at level 2
		// every pick is the first entry of jumpMoves' list.
		for (int i = 0; i < 60; i++) picked.Add(moves.PickState("jump"));
		Assert.True(picked.Count > 1);
		ASkater.instance.level = 2;
		picked.Clear();
		for (int i = 0; i < 60; i++) picked.Add(moves.PickState("jump"));
		Assert.Equal(new AMove[] { moves.jumpMoves.list[0] }, picked);
		// An ID with no moves gives null and logs a warning.
		Assert.Null(moves.PickState("nothing"));
		Assert.Contains("Warning: No states available that have the ID: nothing", play.log);
	}

	[Fact]
	public void Inserting_or_removing_a_slice_moves_what_lies_beyond_it_and_removes_what_lies_on_it()
	{
		var play = PlayingTests.Level();
		LevelBehaviour level = LevelBehaviour.instance;
		GameObject tree = level.decorations[0].gameObject;
		ItemBehaviour rain = Play.Find("AmbientRain").GetComponent<ItemBehaviour>();
		ItemBehaviour snow = Play.Find("AmbientSnow").GetComponent<ItemBehaviour>();
		ItemBehaviour boost = Play.Find("Boost").GetComponent<ItemBehaviour>();
		int count = level.items.Count;
		// Inserting after slices[1] makes 25 slices and shifts what lies beyond it: the tree to x
		// 3, rain to 6, snow to 14 and boost to 18.
		level.InsertSliceAfter(level.slices[1], level.findSlices()[1]);
		Assert.Equal(25, level.slices.Count);
		Assert.Equal(new Vector3(3, 0, 0.5f), tree.transform.position);
		Assert.Equal(new Vector2(6, 1), (Vector2)rain.transform.position);
		Assert.Equal(new Vector2(14, 2), (Vector2)snow.transform.position);
		Assert.Equal(new Vector2(18, 2), (Vector2)boost.transform.position);

		// Removing slices[3] takes away the snow lying on it and pulls the boost back from 18 to
		// 14. The frame lets the removal finish before the items are counted.
		level.RemoveSlice(level.slices[3]);
		play.Do("frames 1");
		Assert.Equal(24, level.slices.Count);
		Assert.Equal(count - 1, level.items.Count);
		// This holds only if the snow's component converts to false, as a destroyed
		// UnityEngine.Object does.
		Assert.False(snow);
		Assert.Equal(new Vector2(14, 2), (Vector2)boost.transform.position);
		Assert.Equal(new Vector2(18, 2), (Vector2)Play.Find("BulletTime").transform.position);
	}

	[Fact]
	public void Removing_either_half_of_a_teleporter_pair_removes_both()
	{
		var play = PlayingTests.Level();
		LevelBehaviour level = LevelBehaviour.instance;
		int count = level.items.Count;
		ItemBehaviour target = Play.Find("TeleporterTarget").GetComponent<ItemBehaviour>();
		// RemoveItem returns the item found at the position. Taking the target also takes its
		// teleporter, so the count drops by 2, and a position with no item returns null.
		Assert.Same(target, level.RemoveItem(target.transform.position));
		play.Do("frames 1");
		Assert.Equal(count - 2, level.items.Count);
		Assert.Null(Play.Find("Teleporter"));
		Assert.Null(level.RemoveItem(new Vector3(500, 500, 0)));
	}
}

/*
 * Starts the game as Android, as iPhone and as a plain player, and checks which menu buttons each
 * hides. It also checks how Escape steps back from menus, quits at the title and asks before
 * leaving a level, and that LogUtil writes its files only when the game is started as the editor.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class PlatformTests
{
	[Fact]
	public void On_Android_the_back_key_quits_the_title_leaves_menus_and_asks_in_a_level_and_store_buttons_hide()
	{
		var play = new Play(RuntimePlatform.Android);
		Assert.DoesNotContain("exitButton", play.Drawn());
		Assert.DoesNotContain("levelEditorButton", play.Drawn());
		play.Do("click optionsButton", "seconds 2");
		Assert.DoesNotContain("leaderboardsButton", play.Drawn());
		// Escape in the options menu goes back to the main menu without any request; only a second
		// Escape, at the title, adds "Quit".
		play.Do("key Escape");
		Assert.Contains("continueButton", play.Drawn());
		Assert.Empty(Application.requests);
		play.Do("key Escape");
		Assert.Equal(new[] { "Quit" }, Application.requests);

		play.Do("route /level/custom/custom/Skatepark", "seconds 4.5", "key Escape", "seconds 2");
		Assert.Contains("Leave the level?", play.Drawn());
		play.NoExceptions();
	}

	[Fact]
	public void On_the_iPhone_Game_Center_is_unavailable_so_its_buttons_hide_and_the_exit_button_too()
	{
		var play = new Play(RuntimePlatform.IPhonePlayer);
		Assert.DoesNotContain("exitButton", play.Drawn());
		play.Do("click optionsButton", "seconds 2");
		Assert.DoesNotContain("leaderboardsButton", play.Drawn());
		Assert.DoesNotContain("achievementsButton", play.Drawn());
		play.Do("route /level/custom/custom/Skatepark", "seconds 4.5", "contact Slice_01", "enter LevelEnd", "seconds 25");
		Assert.Contains("okButton", play.Drawn());
		play.NoExceptions();
	}

	[Fact]
	public void LogUtil_writes_its_logs_outside_release_builds_only()
	{
		var play = new Play();
		LogUtil.Add("moves", "jump");
		LogUtil.Write(true);
		// The default Play is not started as the editor, so Write(true) leaves no file in the data
		// folder.
		Assert.False(File.Exists(Path.Combine(play.data, "moves.log.txt")));
		play = new Play(editor: true);
		LogUtil.Add("moves", "jump");
		LogUtil.Add("moves", "");
		LogUtil.Write("moves", true);
		LogUtil.Write("moves", true);
		string[] lines = File.ReadAllLines(Path.Combine(play.data, "moves.log.txt"));
		// After two writes the file holds one line: the empty entry adds nothing, the second Write
		// repeats nothing, and the line starts with Time.time and a colon.
		Assert.Equal(Time.time + ": jump", Assert.Single(lines));
	}
}

/*
 * Clicks through the title screen's menus and checks the drawn texts and the platform requests,
 * such as a quit or an opened link, that the clicks produce. The volume test also checks which
 * settings a restart keeps.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class TitleTests
{
	[Fact]
	public void Each_title_menu_opens_and_its_back_button_returns_to_the_main_menu()
	{
		var play = new Play();
		play.Do("click levelEditorButton");
		Assert.Equal(new[] { "newLevelButton", "loadLevelButton", "playLevelButton", "backButton" }, play.Drawn().Take(4));
		play.Do("click backButton");
		Assert.Contains("continueButton", play.Drawn());
		play.Do("click optionsButton");
		// The options texts appear only after a delay; they are present after 1.5 s.
		Assert.DoesNotContain("Sound", play.Drawn());
		play.Do("seconds 1.5");
		Assert.Contains("Sound", play.Drawn());
		play.Do("click okButton");
		Assert.Contains("continueButton", play.Drawn());
		play.Do("click creditsButton");
		Assert.Contains("Lukas Brenner", play.Drawn());
		play.Do("key Escape");
		Assert.Contains("continueButton", play.Drawn());
		Assert.DoesNotContain("Lukas Brenner", play.Drawn());
		play.Do("click exitButton");
		Assert.Equal(new[] { "Quit" }, Application.requests);
		play.NoExceptions();
	}

	[Fact]
	public void Help_is_offered_in_German_only_and_its_links_open()
	{
		var play = new Play();
		// With the default English language no help button is drawn; only German offers it.
		Assert.DoesNotContain("helpButton", play.Drawn());
		play = new Play(language: SystemLanguage.German);
		play.Do("click helpButton", "click SoundtrackButton");
		Assert.Single(Application.requests, r => r.StartsWith("OpenURL http://clk.tradedoubler.com/"));
		play.Do("click Continue");
		Assert.Contains("continueButton", play.Drawn());
	}

	[Fact]
	public void The_volume_bars_change_and_keep_the_volumes_and_both_at_zero_turn_sound_off()
	{
		var play = new Play();
		play.Do("click optionsButton", "seconds 2", "click moreButton", "click lessButton 2");
		// The bars show 72% and 62%, and after the restart the stored volumes read about 0.7167
		// and 0.6167.
		Assert.Equal(new[] { "72%", "62%" }, play.Drawn().Where(t => t.EndsWith("%")));
		play.Restart();
		Assert.Equal(0.7166667f, GlobalSettings.Instance.sfx_volume, 4);
		Assert.Equal(0.6166667f, GlobalSettings.Instance.music_volume, 4);
		play.Do("click optionsButton", "seconds 2");
		// Fifteen rounds of lowering both bars bring both to zero, which turns all sound off;
		// raising one bar turns sound back on.
		for (int i = 0; i < 15; i++) play.Do("click lessButton", "click lessButton 2");
		Assert.True(GlobalSettings.Instance.disable_all_sound);
		play.Do("click moreButton 2");
		Assert.False(GlobalSettings.Instance.disable_all_sound);
	}
}

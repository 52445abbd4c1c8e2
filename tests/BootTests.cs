/*
 * Boots the game with German as the system language, then checks that the title scene opens, the
 * menu has seven controllers, German is the chosen language and the continue button is drawn.
 */
using Obdalio;
using UnityEngine;
using Xunit;

public class BootTests
{
	[Fact]
	public void Boot_sets_up_the_app_the_language_and_the_routes_and_opens_the_title()
	{
		var play = new Play(language: SystemLanguage.German);
		Assert.Equal("Title", play.Scene);
		Assert.Equal(7, App.Instance.Menu.Controllers.Count);
		Assert.Equal(SystemLanguage.German, Singleton<I18n>.Instance.language);
		Assert.Contains("continueButton", play.Drawn());
		play.NoExceptions();
	}
}

/*
 * Checks how the game picks and applies its language. A supported system language is used, and an
 * unsupported one falls back to English. A missing key is shown in stars and logged as an error,
 * and AView.StringModification passes plain texts through or maps German text back to its English
 * key. In editor mode the language buttons switch languages, and untranslated texts are written to
 * untranslated_strings.xml in the data folder.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class LanguageTests
{
	[Fact]
	public void The_system_language_is_used_where_supported_and_English_elsewhere()
	{
		var play = new Play(language: SystemLanguage.German);
		play.Do("click levelEditorButton", "click newLevelButton", "type ", "click okButton");
		Assert.Contains("Gib deinem Level einen Namen!", play.Drawn());
		// Afrikaans has no translation, so the language becomes English.
		play = new Play(language: SystemLanguage.Afrikaans);
		Assert.Equal(SystemLanguage.English, I18n.Instance.language);
		play.Do("click levelEditorButton", "click newLevelButton", "type ", "click okButton");
		Assert.Contains("Enter a name for your level!", play.Drawn());
	}

	[Fact]
	public void A_missing_key_shows_starred_and_is_logged_and_plain_texts_pass_unchanged()
	{
		var play = new Play();
		// The missing key comes back in stars and is logged as an error, and nothing is written to
		// the untranslated file outside editor mode.
		Assert.Equal("***no such key***", "no such key".Localize());
		Assert.Contains("Error: Failed to lookup i18n key 'no such key'!", play.log);
		Assert.Equal("continueButton", Obdalio.AView.StringModification("continueButton"));
		Assert.Equal("Checkpoint", Obdalio.AView.StringModification("Sicherungspunkt"));
		Assert.False(File.Exists(Path.Combine(play.data, "untranslated_strings.xml")));
	}

	[Fact]
	public void In_editor_mode_the_debug_buttons_switch_the_language_and_untranslated_texts_are_written_down()
	{
		// Editor mode shows the "fr" and "de" buttons used below.
		var play = new Play(editor: true);
		play.Do("click fr", "click levelEditorButton", "click newLevelButton", "type ", "click okButton");
		Assert.Equal(SystemLanguage.French, I18n.Instance.language);
		Assert.Contains("Donne un nom à ton niveau !", play.Drawn());
		play.Do("click de", "click okButton");
		Assert.Contains("Gib deinem Level einen Namen!", play.Drawn());
		string written = File.ReadAllText(Path.Combine(play.data, "untranslated_strings.xml"));
		Assert.Contains("<string>newLevelButton</string>", written);
	}
}

/*
 * Loads translated strings for one language at a time from "i18n/<language>" into a key-to-text
 * map and serves lookups from it, including through the Localize string extension. Setting the
 * language property falls back to the default language when the requested one is not in the
 * supported list built by the constructor. In non-release builds with write_gui_strings on, each
 * key looked up without a translation is recorded once and the whole set is re-saved.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;

public class I18nConfig
{
	public SystemLanguage DefaultLanguage = SystemLanguage.English;
	[XmlArrayItem("Language")]
	public List< SystemLanguage > SupportedLanguages = new List<SystemLanguage>();
	
	public I18nConfig()
	{
	}
}

public class I18nEntry {
	[XmlAttribute] public string key;
	[XmlAttribute] public string value;

	public I18nEntry() {
		key = "k";
		value = "v";
	}
	
	public I18nEntry(string key, string value)
	{
		this.key = key;
		this.value = value;
	}
}

public class I18n: Singleton< I18n > {
	/// <summary>
	/// PS3 acts as an unset marker; the getter asserts that it was replaced before use.
	/// </summary>
	private static RuntimePlatform platform_hack_mac_ = RuntimePlatform.PS3; // magic value
	public static RuntimePlatform platform_hack_mac {
		 get {
			Shuffle_.Assert( platform_hack_mac_ != RuntimePlatform.PS3, "you have to set the platform prior to calling I18n.Instance.");
			return platform_hack_mac_;
		}
		set { platform_hack_mac_ = value; }
	}

	private SystemLanguage language_;
	private Dictionary< string, string > m_texts = new Dictionary< string, string >();
	
	// ideally this would be one per language to factor out translations but this is only a development tool
	private HashSet<string> untranslated_strings = new HashSet<string>();
	
	private I18nConfig config = new I18nConfig();
	
	public I18n()
	{
		config.DefaultLanguage = SystemLanguage.English;
		
		config.SupportedLanguages.Add(SystemLanguage.German);
		config.SupportedLanguages.Add(SystemLanguage.English);
		config.SupportedLanguages.Add(SystemLanguage.French);
		config.SupportedLanguages.Add(SystemLanguage.Italian);
		config.SupportedLanguages.Add(SystemLanguage.Spanish);
	}
	
	public bool HasTranslation( string i18n_key )
	{
		if (i18n_key == null) {
			return false;
		}
		
		// The ContainsKey and Contains checks let each missing key trigger only one save.
		if(i18n_key != null &&
		   Singleton<GlobalSettings>.Instance.is_release_build == false &&
		   Singleton<GlobalSettings>.Instance.write_gui_strings &&
		   m_texts.ContainsKey(i18n_key) == false &&
		   untranslated_strings.Contains(i18n_key) == false
		   )
		{
			untranslated_strings.Add(i18n_key);
			Serializer.SaveXml<HashSet<string>>( untranslated_strings, "untranslated_strings" );
		}
		
		return m_texts.ContainsKey( i18n_key );
	}
	
	public string GetText( string i18n_key )
	{
		if( ! HasTranslation( i18n_key ) )
		{
			Platform.Instance.LogError("Failed to lookup i18n key '" + i18n_key + "'!" );
			
			// A missing key comes back wrapped in asterisks, so "Play" shows as "***Play***".
			return "***" + i18n_key + "***";
		}
		else
		{
			return m_texts[ i18n_key ];
		}
	}
	
	public bool IsLanguageSupported( SystemLanguage language )
	{
		return config.SupportedLanguages.Contains( language );
	}
	
	public SystemLanguage GetDefaultLanguage()
	{
		return config.DefaultLanguage;
	}
	
	// Get or set the language
	public SystemLanguage language
	{
		get
		{
			return language_;
		}
		
		set
		{
			Platform.Instance.Log("I18n: attempting to set language to: " + value);
			
			// Setting the current language again does no reload.
			if(value == language_ && IsLanguageSupported(value)) 
			{
				return;
			}
			
			if(!IsLanguageSupported(value)) 
			{
				// Goes through this setter again with the default; English is in the supported
				// list, so the second pass loads it.
				language = GetDefaultLanguage();
				return;
			}
			
			Shuffle_.Assert( IsLanguageSupported( value ), "language must be supported" );
			// Texts load before language_ is assigned, so if loading throws, the previous language
			// value remains.
			LoadTexts( value.ToString() );
			
			language_ = value;
			Platform.Instance.Log("End of I18n.language set");
		}
	}
	
	public void LoadTexts( string language )
	{
		// Load a new dictionary
		Platform.Instance.Log("I18n: setting language to " + language);
		
		string language_xml = "i18n/" + language;
		
		// Cleared first, so a failed load leaves no texts and every lookup falls back to the
		// asterisk form.
		m_texts.Clear();
		
		List<I18nEntry> entries = Serializer.LoadXml< List<I18nEntry> >( language_xml );
		Platform.Instance.Log("List<I18nEntry> entries = Serializer.LoadXml< List<I18nEntry> >( language_xml );");
		
		foreach( I18nEntry entry in entries )
		{
			// Add throws on a duplicate key within one language file.
			m_texts.Add( entry.key, entry.value );
		}
		
		Platform.Instance.Log("End of LoadTexts");
	}

}

public static class Localize_
{
	public static string Localize( this string str ) { return Singleton< I18n >.Instance.GetText( str ); }
}

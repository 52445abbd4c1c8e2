/*
 * Holds the game's settings and progress as one shared instance, reading each persisted value from
 * PlayerPrefs in field initializers when the instance is built. Scalar setters write back to
 * PlayerPrefs only when the new value differs from the stored one. High scores load lazily from
 * serialized prefs on first access. Board unlocks live in one integer bitmask, and level numbers
 * are parsed out of level ids with regular expressions.
 */
using UnityEngine;
using System.Xml.Serialization;
using System;
using System.Text.RegularExpressions;


public class GlobalSettings : Singleton< GlobalSettings >
{
	public bool write_gui_strings = true;
	public bool do_not_spawn_scores = true;
	public bool disable_weather_effects = true;
	public bool diasble_teleport_fx = true;
	public bool disable_skater_sound = true;
	
	/// <summary>
	/// Static, so it is shared without an instance; while it stays false, is_release_build reports
	/// true.
	/// </summary>
	public static bool application_is_editor = false;
	public bool spawn_item_destoy = false;
	public bool simulate_iphone_resolution = false;
	public bool disable_all_sound = false;
	
	public System.Random random = new System.Random();
	
	public bool is_release_build {
		get {
			return !GlobalSettings.application_is_editor;
		}
	}
	
	public bool enable_unlock_all_cheat {
		get {
			return Application.isEditor;
		}
	}
	
	public bool disable_level_editor {
		get {
			return !Application.isEditor &&
				(Application.platform == RuntimePlatform.IPhonePlayer
				 || Application.platform == RuntimePlatform.Android);
		}
	}

	/// <summary>
	/// Each initializer reads PlayerPrefs once at construction; the second argument is the value
	/// used when the key has never been saved.
	/// </summary>
	private float _game_speed = PlayerPrefs.GetFloat("game_speed", 1.0f);
	public float game_speed {
		get {
			return _game_speed;
		}
		set {
			if(value != _game_speed) {
				_game_speed = value;
				PlayerPrefs.SetFloat("game_speed", _game_speed);
			}
		}
	}
	
	private float _sfx_volume = PlayerPrefs.GetFloat("sfx_volume", 0.6666667f);
	public float sfx_volume {
		get {
			return _sfx_volume;
		}
		set {
			if(value != _sfx_volume) {
				_sfx_volume = value;
				PlayerPrefs.SetFloat("sfx_volume", _sfx_volume);
			}
		}
	}
	
	private float _music_volume = PlayerPrefs.GetFloat("music_volume", 0.6666667f);
	public float music_volume {
		get {
			return _music_volume;
		}
		set {
			if(value != _music_volume) {
				_music_volume = value;
				PlayerPrefs.SetFloat("music_volume", _music_volume);
			}
		}
	}

	private Highscore _highscore;
	public Highscore highscore {
		get {
			if(_highscore == null)
			{
				// A null load result is replaced with an empty Highscore, so this getter never
				// returns null.
				_highscore = Serializer.LoadPref<Highscore>("scores");
				if(_highscore == null)
				{
					_highscore = new Highscore();
				}
			}
			return _highscore;
		}
	}

	private SurvivalHighscore survival_highscore_;
	public SurvivalHighscore survival_highscore {
		get {
			if(survival_highscore_ == null)
			{
				survival_highscore_ = Serializer.LoadPref<SurvivalHighscore>("survival_highscore");
				if(survival_highscore_ == null)
				{
					survival_highscore_ = new SurvivalHighscore();
				}
				// Runs once per load or creation, on first access only; an instance passed to the
				// setter is saved as is without this call.
				survival_highscore_.InitHighScore();
			}
			return survival_highscore_;
		}
		set {
			survival_highscore_ = value;
			Serializer.SavePref<SurvivalHighscore>("survival_highscore", survival_highscore_);
		}
	}
	
	public void SaveScore() {
		_highscore.Print();
		Serializer.SavePref<Highscore>("scores", _highscore);
	}
	
	public bool IsBoardUnlocked(int index)
	{
		if(index < 14 && index >= 0)
		{
			// Bit n of the mask marks board n; for example a mask of 5 (binary 101) means boards 0
			// and 2 are unlocked.
			return (_boardsUnlocked & (1 << index)) != 0;
		} else
		{
			Platform.Instance.LogError("index " + index + " out of range!");
			return false;
		}
	}

	public void ResetBoards() {
		
		//clear everything but the default
		_boardsUnlocked = 1;		
		// A mask of 1 leaves only board 0, the same default used when the key is missing.
		PlayerPrefs.SetInt("_boardsUnlocked", _boardsUnlocked);
	}	
	
	public float percentBoardsCaptured() {
		float total = 0;
		float unlocked = 0;
		
		for( int i = 0; i < 14; i++)
		{
			total++;
			
			if(IsBoardUnlocked(i))
			{
				unlocked++;
			}
		}
		
		// total always ends up at 14, so one unlocked board gives 1/14, about 0.071.
		return unlocked / total;
	}
	
	public void UnlockBoard(int index)
	{
		if(index < 14 && index >= 0)
		{
			_boardsUnlocked |= 1 << index;
			PlayerPrefs.SetInt("_boardsUnlocked", _boardsUnlocked);
		} else
		{
			Platform.Instance.LogError("index " + index + " out of range!");
		}
	}
	private int _boardsUnlocked = PlayerPrefs.GetInt("_boardsUnlocked", 1);

	private int _board = PlayerPrefs.GetInt("_board", 0);
	public int board {
		get {
			return _board;
		}
		set {
			if(value != _board) {
				PlayerPrefs.SetInt("_board", _board = value);
			}
		}
	}

	private string _campaign_levelprogress =
		PlayerPrefs.GetString("_campaign_levelprogress", string.Empty);
	public string campaign_levelprogress {
		get {
			return _campaign_levelprogress;
		}
		set {
			if(value != _campaign_levelprogress) {
				PlayerPrefs.SetString("_campaign_levelprogress", _campaign_levelprogress = value);
			}
		}
	}
	
	
	private bool ExtractLevelNumbers(ref string _fullLevelName){
		// Takes the first number pair joined by a dot, underscore or hyphen; for "city/3_12_x" the
		// id becomes "3_12".
		Match levelNumbers = Regex.Match(_fullLevelName, @"\d+[._-]\d+");
		if( levelNumbers.Success ) {
			_fullLevelName = levelNumbers.Value;
			return true;	
		}	
		return false;
	}
	
	public int GetMajorLevelNumber(string _levelId){
		// On failure the ref argument is left unchanged, so the warning logs the full original id
		// and 0 is returned.
		bool extracted = ExtractLevelNumbers (ref _levelId);
		if (extracted) {
			Match number = Regex.Match(_levelId, @"\d+");
			return Convert.ToInt32(number.Value);
		}
		Platform.Instance.LogWarning("Unknown level id "+_levelId);
		return 0;
	}
	
	public int GetMinorLevelNumber(string _levelId){
		bool extracted = ExtractLevelNumbers (ref _levelId);
		if (extracted) {
			// Matches the last run of digits, the one with no digit after it, so "3_12" gives 12
			// where the major lookup gives 3.
			Match number = Regex.Match(_levelId, @"\d+(?!.*\d+)");
			return Convert.ToInt32(number.Value);
		}
		Platform.Instance.LogWarning("Unknown level id "+_levelId);
		return 0;
	}
	
	public void ResetGlobalSettings(){
		campaign_levelprogress = String.Empty;
		board = 0;
		ResetBoards();
		// The fresh table is not saved here; stored scores are overwritten only when SaveScore
		// runs. Volumes reset to 0.5 rather than the first-run default of 0.6666667.
		_highscore = new Highscore();
		music_volume = 0.5f;
		sfx_volume = 0.5f;
		game_speed = 1f;
	}
}

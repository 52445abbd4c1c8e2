/*
 * Options screen with sound and music volume bars, Game Center leaderboards and achievements on
 * iPhone, and an OK button back to the main menu. OnShow starts the menu transparent and has
 * iTween fade it in after one second, feeding alpha values to OnTweenUpdate. OnHide fades it out
 * at once. Volume changes are written to GlobalSettings, and sound is switched off entirely when
 * both volumes are zero.
 */
using System;
using UnityEngine;
using System.Collections;
using Obdalio;
using Obdalio.GUI;

[ExecuteInEditMode]
public class TitleMenuOptions : AExclusiveMenuPresenter {
	[Serializable]
	public class MenuContainer : Container {
		public Label soundLabel;
		public OptionLevelBar soundLevelBar;
		
		public Label musicLabel;
		public OptionLevelBar musicLevelBar;
		
		public Button leaderboardsButton;
		public Box	leaderboardsIcon;
		
		public Button achievementsButton;
		public Box 	achievementsIcon;
		
		public Button okButton;
		public Box okIcon;
	}
	public MenuContainer menu;
	
	AExclusiveMenuPresenter mainMenu;
	
	public void Start () {
		mainMenu = (AExclusiveMenuPresenter) FindObjectOfType (typeof (TitleMenuMain));
	}
	
	/// <summary>
	/// Called by name from iTween with the interpolated value. Only alpha changes.
	/// </summary>
	public void OnTweenUpdate (float v) {
		menu.color.a = v;
	}
	
	public override void OnShow ()
	{
		base.OnShow ();
		
		// Starts at alpha 0 so the menu stays invisible during the one-second delay before the
		// fade-in.
		menu.color = new Color (1, 1, 1, 0);
		iTween.ValueTo (gameObject, new Hashtable () {
			{"delay", 1f},
			{"from", 0f},
			{"to", 1f},
			{"onupdate", "OnTweenUpdate"}
		});
		
		// Game Center buttons show on iPhone only if the service is available, and are always
		// hidden elsewhere.
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			menu.leaderboardsButton.Hidden = 				   
				menu.leaderboardsIcon.Hidden = 
				menu.achievementsIcon.Hidden =
				menu.achievementsButton.Hidden = !GameCenterBinding.isGameCenterAvailable ();
		} else {
			menu.leaderboardsButton.Hidden = 				   
				menu.leaderboardsIcon.Hidden = 
				menu.achievementsIcon.Hidden =
				menu.achievementsButton.Hidden = true;
		}
	}
		
	public override void OnHide ()
	{
		base.OnHide ();
		
		// No delay here, so fading out begins right away, from 1 to 0.
		iTween.ValueTo (gameObject, new Hashtable () {
			{"from", 1f},
			{"to", 0f},
			{"onupdate", "OnTweenUpdate"}
		});
	}
	
	protected override void Init () {
		base.Init ();
		
		menu.okButton.Up += (sender, args) => mainMenu.Show ();
		
		// Each bar starts at the stored volume. Every change writes the new value back and then
		// re-evaluates the all-sound flag.
		menu.soundLevelBar.level.Progress = Singleton<GlobalSettings>.Instance.sfx_volume;
		menu.soundLevelBar.Change += (sender, args) =>	{
			Singleton<GlobalSettings>.Instance.sfx_volume = menu.soundLevelBar.level.Progress;
			checkVolume ();
		};
		
		menu.musicLevelBar.level.Progress = Singleton<GlobalSettings>.Instance.music_volume;
		menu.musicLevelBar.Change += (sender, args) =>	{
			Singleton<GlobalSettings>.Instance.music_volume = menu.musicLevelBar.level.Progress;
			checkVolume ();
		};
		
		// The handlers are attached only on iPhone, the one platform where OnShow can leave these
		// buttons visible.
		if	(Application.platform == RuntimePlatform.IPhonePlayer) {
			menu.leaderboardsButton.Up += (sender, args) => GameCenterBinding.showLeaderboardWithTimeScope (GameCenterLeaderboardTimeScope.AllTime);	
			menu.achievementsButton.Up += (sender, args) => GameCenterBinding.showAchievements ();
		}
	}
	
	void Update () {
		if (Application.platform == RuntimePlatform.Android &&
			Input.GetKeyDown (KeyCode.Escape)) {
			mainMenu.Show ();
		}
	}
	
	/// <summary>
	/// Only both bars at exactly zero disable all sound. Any other combination enables it again,
	/// e.g. music raised to 0.1 with sound at 0 turns sound back on.
	/// </summary>
	void checkVolume () {
		if (menu.musicLevelBar.level.Progress == 0 &&
			menu.soundLevelBar.level.Progress == 0) {
			Singleton<GlobalSettings>.Instance.disable_all_sound = true;
		} else {
			Singleton<Platform>.Instance.Log ("enable sound");
			Singleton<GlobalSettings>.Instance.disable_all_sound = false;
		}
	}
}

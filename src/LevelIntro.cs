using UnityEngine;
using System;
using Models;
using Obdalio;
using Obdalio.GUI;

/// <summary>
/// Level intro.
/// 
/// The level intro view is only shown when a level is beginning. Contains
/// the level name and a countdown.
/// </summary>
[ExecuteInEditMode]
public class LevelIntro : AExclusiveMenuPresenter {
	[Serializable]
	public class LevelIntroContainer : Container {
		public Label LevelName, LevelNumber, CountDown;
	}
	
	public LevelIntroContainer levelIntro;
	
	private AExclusiveMenuPresenter mainMenu;
	private LevelBehaviour level;
	
	/// <summary>
	/// Starts at 4 seconds: about three counted seconds, then one second of "GO!".
	/// </summary>
	private float timer = 4.0f;		// countdown timer
	
	public void Start() {
		
	}
	
	protected override void Init() {
		base.Init();
		
		levelIntro.Init();
		level = LevelBehaviour.instance;
		
		Chapter.Level meta = level.level_meta_data;
		
		if(meta != null) {
			levelIntro.LevelName.Text = meta.name;
			// minor is zero-based, so minor 0 is shown as "Level 1".
			levelIntro.LevelNumber.Text = "Level " + (meta.minor + 1);
		} else {
			levelIntro.LevelName.Text = "User Level";
			levelIntro.LevelNumber.Text = level.level_name;
		}
		
		// Checked after the meta branch so that survival mode always overrides both the name and
		// the number.
		if(level.IsInSurvivalMode()) {
			levelIntro.LevelName.Text = "Survival";
			levelIntro.LevelNumber.Text = string.Empty;
		}
		
		// disable player input until countdown is over
		if(Player.instance) {
			Player.instance.DisableInput();
		}
	}
	
	private void Update() {
		timer -= Time.deltaTime;
		
		if(timer <= 0) {
			// hide LevelIntro
			enabled = false;
			
			// enable player input
			Player.instance.EnableInput();
			
			// reset and enable TimerBehaviour if campaign
			if(level.IsInSurvivalMode()) {
				// Survival runs a 30 second backwards timer; this branch assumes
				// TimerBehaviour.instance exists, unlike the campaign branch.
				TimerBehaviour.instance.SetBackwards(30);
			} else if(TimerBehaviour.instance != null) {
				TimerBehaviour.instance.Reset();
			}
			
			NotifyUserBehaviour.Notify(levelIntro.LevelNumber.Text);
			NotifyUserBehaviour.Notify2(Localize_.Localize(levelIntro.LevelName.Text));
			
		} else if(timer <= 1.0f) {
			levelIntro.CountDown.Text = "GO!";
			
		} else {
			// Whole seconds remaining, truncated, so with 3.5 left the text ends in 3; below 1
			// second "GO!" shows instead.
			levelIntro.CountDown.Text = "Level startet in... " + (int)timer;
		}
	}
}

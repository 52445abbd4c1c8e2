/*
 * Runs the in-level heads-up display. Each frame, Update copies the timer and score singletons
 * into labels and fades the collected-letters label. When those letters spell a key of a static
 * word table, it awards that key's points. Init wires the pause, unpause, restart and back-to-menu
 * buttons: pause stores Time.timeScale and sets it to zero, and unpause restores it. Letters
 * arrive through OnLetterCollected, which resets a three-second timer that Update counts down
 * before clearing the text.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Obdalio.GUI;
using Models;


[ExecuteInEditMode]
public class IngameHUD : AExclusiveMenuPresenter
{
	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so it refers to the HUD only while one exists.
	/// </summary>
	public static IngameHUD instance = null;
	
	#region serialized members

	[System.Serializable]
	public class MenuContainer : Container
	{
		public Box ingameHUDBG;
		public Label HUDScore;
		public Label HUDTime;
		public Label HUDBonus;
		public Label HUDLetters;
	}

	public MenuContainer menu;
	
	[System.Serializable]
	public class LevelRestartGroup : Container
	{
		public Button gamePauseButton;
		public Button restartLevelButton;
		public Button backToMenuButton;
		public Button unpauseButton;
	}

	public LevelRestartGroup levelRestartGroup;
	
	#endregion

	#region internal members
	
	const float LETTER_DURATION = 3.0f;

	TimerBehaviour timer;
	ScoreCounter score;
	/// <summary>
	/// Zero means not paused; pausing stores the previous time scale here, and unpausing treats any
	/// nonzero value as the scale to restore.
	/// </summary>
	float game_speed_before_pause;

	#endregion

	/// <summary>
	/// Static, so it is filled once, on the first Update that finds it empty, and shared by every
	/// HUD; keys are lowercase because Update lowercases the label before lookup.
	/// </summary>
	private static Dictionary<string, int> word_list = new Dictionary<string, int>();
	private float letter_timer = 0.0f;
	
	#region impl AExclusiveMenuPresenter

	public override void Awake()
	{
		base.Awake();
		instance = this;
	}
	
	public override void OnDestroy()
	{
		base.OnDestroy();
		instance = null;
	}
	
	#endregion
	
	#region impl IMenuPresenter

	protected override void Init()
	{
		// Pausing zeroes Time.timeScale, makes the unpause button enabled and opaque, hides the
		// other three buttons and removes skater control.
		levelRestartGroup.gamePauseButton.Up  += (sender, args) => {
			if(game_speed_before_pause == 0f)
			{
				levelRestartGroup.unpauseButton.disabled = false;
				levelRestartGroup.unpauseButton.color = new Color(1,1,1,1);
				game_speed_before_pause = Time.timeScale;
				Time.timeScale = 0.0f;
				
				levelRestartGroup.gamePauseButton.Hidden = 
				levelRestartGroup.backToMenuButton.Hidden = 
				levelRestartGroup.restartLevelButton.Hidden = true;
				
				ASkater.instance.controllable = false;
			}
		};
		
		// Resets the marker to zero so a later pause can store the scale again; restart stays
		// hidden in survival mode.
		levelRestartGroup.unpauseButton.Up += (sender, args) => {
			if(game_speed_before_pause != 0f)
			{
				Time.timeScale = game_speed_before_pause;
				game_speed_before_pause = 0f;
				
				levelRestartGroup.unpauseButton.disabled = true;
				levelRestartGroup.unpauseButton.color = new Color(0,0,0,0);
				 
				levelRestartGroup.gamePauseButton.Hidden = 
				levelRestartGroup.backToMenuButton.Hidden = false;
				
				levelRestartGroup.restartLevelButton.Hidden = LevelBehaviour.instance.IsInSurvivalMode();
				
				ASkater.instance.controllable = true;
			}
		};
		
		// Input is disabled right after the dialog opens; cancel re-enables it, and confirm
		// navigates to the root menu.
		levelRestartGroup.backToMenuButton.Up  += (sender, args) => {
			Dialog.Show(
				Localize_.Localize("exit_level_message"),
				() => {
					Obdalio.App.Instance.Menu.Execute("/");
				},
				() => {
					Player.instance.EnableInput();	
				});
			Player.instance.DisableInput();
		};
		
		levelRestartGroup.restartLevelButton.Up  += (sender, args) => {
			Player.instance.Restart(); // better use that as to hide the dialog
		};

		if(LevelBehaviour.instance.level_name == "__survival_level__") {
			levelRestartGroup.restartLevelButton.Hidden = true;
		}
		
		// The unpause button starts disabled and fully transparent; only the pause handler makes
		// it usable.
		levelRestartGroup.unpauseButton.disabled = true;
		levelRestartGroup.unpauseButton.color = new Color(0,0,0,0);
		
		menu.HUDLetters.dimension.x = 1000.0f;
		
		base.Init();
		Visible = true;
	}
	
	#endregion

	public void Start()
	{
		timer = TimerBehaviour.instance;
		score = ScoreCounter.instance;
		
	}

	private void init_word_list() {
		word_list["emily"] = 3500;
		word_list["getlost"] = 10000;
		word_list["brainiac"] = 7500;
		word_list["fright"] = 5000;
		word_list["zonster"] = 10000;
		
		word_list["sabbath"] = 10000;
		word_list["neechee"] = 10000;
		word_list["mystery"] = 10000;
		word_list["miles"] = 10000;
		word_list["blackout"] = 5000;
		
		word_list["meow"] = 2500;
		word_list["alone"] = 5000;
		word_list["bored"] = 7500;
		word_list["beyourself"] = 10000;
		word_list["troublemaker"] = 7500;
		
		word_list["black"] = 5000;
		word_list["catpeople"] = 5000;
		word_list["breakhearts"] = 10000;
		word_list["nightmare"] = 5000;
		word_list["strange"] = 7500;
		
		word_list["strangerous"] = 3000;
		word_list["badkittenclub"] = 15000;
		word_list["emilyrocks"] = 9000;
		word_list["inventor"] = 5000;
		word_list["scientist"] = 5000;
		
		word_list["skater"] = 5000;
		word_list["dreamer"] = 5000;
		word_list["artist"] = 5000;
		word_list["rocker"] = 5000;
		word_list["individualist"] = 5000;
		
		word_list["oldschool"] = 5000;
		word_list["newschool"] = 5000;
		word_list["alternative"] = 5000;
		word_list["unique"] = 5000;
		word_list["freedom"] = 5000;
		
		word_list["bertram"] = 15003;
		word_list["kessler"] = 34567;
		word_list["lindner"] = 34567;
		word_list["gerold"] = 15003;
		word_list["wirth"] = 34567;
		word_list["ansgar"] = 13131;
		word_list["tamm"] = 32145;
		word_list["reuter"] = 23231;
		word_list["konrad"] = 15001;
		word_list["falk"] = 34567;
		word_list["lothar"] = 15004;
		word_list["brandt"] = 34567;
		word_list["engel"] = 34567;
		word_list["ruben"] = 15005;
		word_list["krause"] = 34567;
		word_list["helga"] = 15006;
		word_list["dorn"] = 34567;
		word_list["edgar"] = 15000;
		word_list["pohl"] = 34567;
		word_list["anselm"] = 15000;
		word_list["seidel"] = 34567;
		
	}

	/// <summary>
	/// Has no yield, so calling it shows the notification at once and returns null instead of
	/// producing a coroutine.
	/// </summary>
	IEnumerator BragAboutTheFoundWord(string word, int points) {
		NotifyUserBehaviour.Notify2(word + "\n" +points);
		return null;
	}

	public void Update()
	{
		// On Android the Escape key opens the same exit dialog as the back-to-menu button.
		if(Application.platform == RuntimePlatform.Android) 
		{
			if (Input.GetKeyDown(KeyCode.Escape)) 
			{
				Dialog.Show(
					Localize_.Localize("exit_level_message"),
					() => {
						Obdalio.App.Instance.Menu.Execute("/");
					},
					() => {
						Player.instance.EnableInput();	
					});
				Player.instance.DisableInput();
			}
		}
		
		// Width follows the screen aspect relative to 4:3: on 16:9, 1.778/1.333 gives 1.333, plus
		// 0.01 makes 1.343; at 4:3 it is 1.01, matching the vertical scale.
		levelRestartGroup.unpauseButton.scale.x = (float)Screen.width/(float)Screen.height / (4.0f/3.0f) + 0.01f;
		levelRestartGroup.unpauseButton.scale.y = 1.01f;


		if(word_list.Count == 0)
			init_word_list();
		
		if (timer != null)
		{
			string time = string.Format("{0:00}:{1:00}", timer.GetMinutes(), timer.GetSeconds());
			menu.HUDTime.Text = time;
		}
		
		if (score != null)
			menu.HUDScore.Text = score.Score.ToString();


		// Grey and alpha fall linearly with the time left: 1.5 s of 3 gives 0.5, and Max holds it
		// at 0 once the timer is negative.
		var percent = Mathf.Max(0, letter_timer / LETTER_DURATION);
		menu.HUDLetters.color = new Color(percent, percent, percent, percent);
		letter_timer -= Time.deltaTime;
		// After awarding the points, a space is appended so the key stops matching on later
		// frames; OnLetterCollected strips that space before adding the next letter.
		if(word_list.ContainsKey(menu.HUDLetters.Text.ToLower())) 
		{
			Player.instance.SpawnSimpleScoreCounter(word_list[menu.HUDLetters.Text.ToLower()]);


			BragAboutTheFoundWord(menu.HUDLetters.Text, word_list[menu.HUDLetters.Text.ToLower()]);
			menu.HUDLetters.Text += " "; // block it temp
		}
		// Because letter_timer starts at 0, the label is cleared on the first frame and stays
		// empty until a letter resets the timer.
		if(letter_timer < 0.0f)
			menu.HUDLetters.Text = string.Empty;
	}

	/// <summary>
	/// Removing the blocking space means letters after a match extend the matched word; the fade
	/// then restarts at full time.
	/// </summary>
	public void OnLetterCollected(string letter) {
		if(menu.HUDLetters.Text.Contains(" ")) 
		{
			menu.HUDLetters.Text = menu.HUDLetters.Text.Replace(" ", string.Empty);
		}
		menu.HUDLetters.Text += letter;
		letter_timer = LETTER_DURATION;
		NotifyUserBehaviour.Notify2(menu.HUDLetters.Text);
	}
	
}

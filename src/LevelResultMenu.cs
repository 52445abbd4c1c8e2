/*
 * Runs the end-of-level results screen. OnShow starts DialogMain, which reveals a time bonus, then
 * the level score, then a no-death bonus. IncreaseScoreCounter counts each of these into
 * total_score. The sequence then shows an unlocked-board tag, checks total_score against the
 * stored high score and saves it, and on iPhone reports achievements and leaderboard scores. The
 * OK button stays hidden until the sequence ends. The Game Center button starts local-player
 * authentication, and its two callbacks either post the score or bring the OK button back.
 */
using UnityEngine;
using System.Collections;
using Obdalio.GUI;
using Models;
using Obdalio.Modules.Menu;


[ExecuteInEditMode]
public class LevelResultMenu : AExclusiveMenuPresenter
{
	public static LevelResultMenu instance;
	
	#region serialized members

	/// <summary>
	/// Set by other code before showing; DialogMain reads it with SkinId to display the new-board
	/// tag, then clears it.
	/// </summary>
	public bool ShowBoardUnlocked {get; set;}
	public int SkinId {get; set;}

	[System.Serializable]
	public class ResultContainer : Container
	{
		public Box BG;
		public Box EmilyBG;
		public Label titleLabel;
		
		public Label pointHead;
		public Label pointLabel;
		public Label NewHighscoreLabel;	
		public Label comboHead;
		public Label comboLabel;
		public Label BonusHead;
		public Label BonusLabel;
		public Label HighScoreHead;
		public Label HighScoreLabel;
		public Label LevelTimeHead;
		public Label LevelTimeLabel;
		public Label PerfectLabel;
		public Box PerfectIcon;
		
		public Button okButton;
		public Button restartButton;
		public Button post_on_game_center;
	}
	
	[System.Serializable]
	public class NewBoardContainer : Container
	{
		public Box newBoardBG;
		public Label newBoard;
	}
	
	
	public ResultContainer menu;
	public NewBoardContainer newBoardContainer;
	#endregion
	
	#region internal members
	/// <summary>
	/// Whole number with no grouping, e.g. 12345.6 shows as 12346.
	/// </summary>
	static string COUNTER_FORMAT = "{0:0}";

	/// <summary>
	/// Sum of every amount counted during one DialogMain pass; reset to 0 at its start and then
	/// used for the high-score checks and the survival leaderboard.
	/// </summary>
	private int total_score;
	#endregion
	
	#region impl AExclusiveMenuPresenter
	public override void Awake()
	{
		LevelResultMenu.instance = this;
		base.Awake();
	}
	
	public override void OnDestroy()
	{
		base.OnDestroy();
		LevelResultMenu.instance = null;
	}
	#endregion
	
	#region impl IMenuPresenter

	protected override void Init()
	{
		base.Init();
		
		menu.okButton.Up  += (sender, args) => {
			OnOkButtonPressed();
		};
		
		menu.restartButton.Up  += (sender, args) => {
			OnRestartButtonPressed();
		};

		// Positions the Game Center button with y at 1 minus 1.25 times its height, e.g. height
		// 0.1 gives 0.875; it stays hidden until DialogMain decides.
		menu.post_on_game_center.dimension.x = 0.485f;	
		menu.post_on_game_center.dimension.y = 1.0f-1.25f*menu.post_on_game_center.dimension.height;
		menu.post_on_game_center.Hidden = true;
	}
	
	public override void OnShow ()
	{
		base.OnShow ();
		StartCoroutine(DialogMain());
	}


	/// <summary>
	/// Raises the label in steps of 100 from total_score, waiting 200/score_add seconds per step,
	/// so any amount of 100 or more takes about two seconds: 18000 gives 180 steps of about 0.011
	/// s. The sound fires each time the accumulated wait passes 0.1 s. Amounts below 100 skip the
	/// loop, so the division never sees zero, and the final lines add the exact amount including
	/// any remainder.
	/// </summary>
	IEnumerator IncreaseScoreCounter(int score_add)
	{
		float dt = 0;
		for(int i = 0; i < score_add/100; ++i) {
			menu.pointLabel.Text = string.Format(COUNTER_FORMAT, total_score + i*100);
			if(dt > 0.1f)
			{
				MusicPlayerBehaviour.instance.fireAndForget(MusicPlayerBehaviour.eSFXId.ITEM_SCORE_BONUS);
				dt = 0;
			}
			dt += 200.0f/score_add;
			yield return new WaitForSeconds(200.0f/score_add);
		}
		total_score += score_add;
		menu.pointLabel.Text = string.Format(COUNTER_FORMAT, total_score);
	}
		

	private IEnumerator DialogMain()
	{
		float delay = 1.0f;
		
		total_score = 0;
		Player player = Player.instance;
		LevelBehaviour level = LevelBehaviour.instance;
		ScoreCounter score = ScoreCounter.instance;
		TimerBehaviour timer = TimerBehaviour.instance;
		// OK, restart and the perfect markers stay hidden until their step of the sequence.
		menu.okButton.Hidden = 
			menu.PerfectIcon.Hidden = 
			menu.PerfectLabel.Hidden = 
			menu.restartButton.Hidden = true;
		
		menu.LevelTimeLabel.Hidden = 
		menu.LevelTimeHead.Hidden = level.level_name == "__survival_level__";
			
		menu.pointLabel.Text = menu.comboLabel.Text = string.Format(COUNTER_FORMAT, 0);
		
		int old_high_score = Singleton<GlobalSettings>.Instance
			.highscore.GetScore(level.level_name);

			
		if(level.level_name == "__survival_level__")
		{
			old_high_score = Singleton<GlobalSettings>.Instance
				.survival_highscore.higestScore;
			
			menu.titleLabel.Text = "learn to play!!!";
		}
		else
		{
			menu.titleLabel.Text = @"Level accomplished!!";
		}
		menu.HighScoreLabel.Text = string.Format(COUNTER_FORMAT, old_high_score);
				
		//█████████████████████████████████
		// time
		float level_time = (int)Mathf.Round(Mathf.Clamp(timer.GetTime(), 0, 1000000.0f));
		// The time is clamped to 0..1000000 and rounded to whole seconds before formatting.
		menu.LevelTimeLabel.Text = Shuffle_.FormatAsTime(level_time);
		
		//█████████████████████████████████
		// tags
		SetNewHighscoreVisible(false);
		SetNewBoardTagVisible(false);
		
		//█████████████████████████████████
		// time bonus
		
		int bonus_seconds = (int)Mathf.Round(Mathf.Clamp(50.0f-level_time, 0, Mathf.Infinity));
		// Each second under 50 is worth 1000 points: a 32 s run gives 18 s and 18000 points, and
		// 50 s or more gives 0. The label steps through subtraction, product and result a second
		// apart before counting.
		if(level.level_name != "__survival_level__")
		{
			menu.BonusHead.Hidden =
			menu.BonusLabel.Hidden = false;
			menu.BonusLabel.Text = string.Format("50s-{0}s={1}s", (int)Mathf.Round(level_time), bonus_seconds);
			yield return new WaitForSeconds(delay);
			menu.BonusLabel.Text = string.Format("{0}x1000={1}", bonus_seconds, bonus_seconds*1000);
			yield return new WaitForSeconds(delay);
			menu.BonusLabel.Text = string.Format("{0}", bonus_seconds*1000);
			yield return new WaitForSeconds(delay);
			yield return StartCoroutine(IncreaseScoreCounter(bonus_seconds*1000));
		}
		else
		{
			menu.BonusHead.Hidden =
			menu.BonusLabel.Hidden = true;
		}

		//█████████████████████████████████
		// combo
		menu.comboLabel.Text = string.Format(COUNTER_FORMAT, score.HighestCombo);
		yield return new WaitForSeconds(delay);
		// The in-level score is added on top of the time bonus already counted.
		yield return StartCoroutine(IncreaseScoreCounter(score.Score));



		//█████████████████████████████████
		// bonus for not dying :)
		if(player.respawn_counter <= 2)
		{
			// Two or fewer respawns counts as perfect: 5000 more points, the level marked perfect
			// and saved, and on iPhone achievement progress as a percentage when the level has
			// metadata.
			menu.PerfectIcon.Hidden =
			menu.PerfectLabel.Hidden = false;
			yield return new WaitForSeconds(delay);
			yield return StartCoroutine(IncreaseScoreCounter(5000));
			
			Singleton<GlobalSettings>.Instance.highscore.SetPerfect(level.level_name);
			Singleton<GlobalSettings>.Instance.SaveScore();
			
			
			if(Application.platform == RuntimePlatform.IPhonePlayer && level.level_meta_data != null)
			{
				float percentComplete =  Singleton<GlobalSettings>.Instance.highscore.PercentPerfect(level);
				GameCenterHelper.Instance.on_achievement_earned("perfect_level", percentComplete*100.0f);
			}
		}
		if(ShowBoardUnlocked)
		{
			// One-based skin number padded to two digits, e.g. SkinId 4 gives Board05.
			string style = string.Format("Board{0:00}", SkinId+1);
			Singleton<Platform>.Instance.Log("style = " + style);
			newBoardContainer.newBoardBG.style = style;
			newBoardContainer.newBoardBG.reload_styles();
			SetNewBoardTagVisible(true);
			ShowBoardUnlocked = false;
			float percentComplete = Singleton<GlobalSettings>.Instance.percentBoardsCaptured();
			if(Application.platform == RuntimePlatform.IPhonePlayer)
			{
				
				GameCenterHelper.Instance.on_achievement_earned("all_boards", percentComplete*100.0f);
			}
			
			yield return new WaitForSeconds(delay);
		}
		
		//█████████████████████████████████
		// high score
		
		bool new_high_score = false;
		
		if(level.level_name == "__survival_level__")
		{
			if(Application.platform == RuntimePlatform.IPhonePlayer)
			{
				// The checks are independent, so 20000 or more reports both the 20k and 10k
				// achievements.
				if(total_score >= 20000) {
					GameCenterHelper.Instance.on_achievement_earned("survival_20k", 100);
				} if(total_score >= 10000) {
					GameCenterHelper.Instance.on_achievement_earned("survival_10k", 100);
				}
			}
			
			// check survival high score..
			if(total_score > Singleton<GlobalSettings>.Instance.survival_highscore.lowestScore)
			{
				// Survival counts as a new high score when it beats the lowest stored survival
				// score; the label shows the total, but nothing is stored here.
				new_high_score = true;
				// update highscore
				SetNewHighscoreVisible(true);
				menu.HighScoreLabel.Text = string.Format(COUNTER_FORMAT, total_score);
				
				yield return new WaitForSeconds(delay);
			}
		}
		else if(total_score > old_high_score)
		{
			new_high_score = true;
			SetNewHighscoreVisible(true);
			UpdateHighScore(total_score, level_time);
			menu.HighScoreLabel.Text = string.Format(COUNTER_FORMAT, total_score);
			yield return new WaitForSeconds(delay);
		}
		

		
		
		//█████████████████████████████████
		// final tick
		
		if(level.level_name != "__survival_level__")
		{
			menu.restartButton.Hidden = false;
		}
		
		// only for iphone is the game center button visible
		if(Application.platform == RuntimePlatform.Android) 
		{
			menu.post_on_game_center.Hidden = true;
		}
		else 
		{
			// Visible only where Game Center exists and the player is not signed in; signed-in
			// players with a new high score are posted automatically just below.
			menu.post_on_game_center.Hidden = !GameCenterBinding.isGameCenterAvailable() || GameCenterBinding.isPlayerAuthenticated();
		}
		 
		if(Application.platform == RuntimePlatform.IPhonePlayer && GameCenterBinding.isGameCenterAvailable() && GameCenterBinding.isPlayerAuthenticated() && new_high_score)
			post_on_game_center(level);
		
		// Set, not added, so a menu shown again keeps one handler.
		menu.post_on_game_center.Up = (object sender, System.EventArgs e) => {
			// the moment should be recorded when the button was pressed
			menu.okButton.Hidden = true;
			// Kept for on_game_center_logged_in, which runs later from the authentication event.
			wacky_level_instance = level;
			if(Application.platform == RuntimePlatform.IPhonePlayer)
			{
				// Each callback removes both handlers, so no subscription remains once
				// authentication ends.
				GameCenterManager.playerAuthenticated += on_game_center_logged_in;
				GameCenterManager.playerFailedToAuthenticate += on_game_center_login_failed;
				GameCenterBinding.authenticateLocalPlayer();				
			}
		};
		
		menu.okButton.Hidden = false;
		
	}
	
	private void on_game_center_login_failed(string error) 
	{
		GameCenterManager.playerAuthenticated -= on_game_center_logged_in;
		GameCenterManager.playerFailedToAuthenticate -= on_game_center_login_failed;
		// Restores the OK button hidden by the press; the Game Center button stays visible for
		// another try.
		menu.okButton.Hidden = false;
	}
	
	private void on_game_center_logged_in()
	{
		post_on_game_center(wacky_level_instance);
		GameCenterManager.playerAuthenticated -= on_game_center_logged_in;
		GameCenterManager.playerFailedToAuthenticate -= on_game_center_login_failed;
		menu.post_on_game_center.Hidden = true;
		menu.okButton.Hidden = false;
		wacky_level_instance = null;
	}
	
	
	private LevelBehaviour wacky_level_instance;

	private void post_on_game_center(LevelBehaviour level)
	{
		// Survival reports this run's total to the survival board; other levels report the saved
		// city score to a board chosen by city, and an unlisted city keeps the survival name.
		int score = total_score;
		string leaderboard = "survival";
		if(level.level_name != "__survival_level__")
		{
			score = Singleton<GlobalSettings>.Instance.highscore.ScoreForCity(level);
			switch(level.city)
			{
			case Level.eCity.NEW_YORK:
				leaderboard = "city";
			break;
			case Level.eCity.LONDON:
				leaderboard = "cave";
			break;
			case Level.eCity.PARIS:
				leaderboard = "forest";
			break;
			case Level.eCity.MOSCOW:
				leaderboard = "cliff";
			break;
			case Level.eCity.BEACH:
				leaderboard = "beach";
			break;
			}
		}
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			GameCenterBinding.reportScore(score, leaderboard);
		}
		
		// The confirmation box appears on every platform, while reportScore runs only on iPhone.
		iPhoneHelper.MessageBox(Localize_.Localize("Leaderboard"), 
			string.Format(Localize_.Localize("Your score of {0:n} points for the '{1}' leaderboard has been submited."), 
				score, Localize_.Localize(leaderboard)));
		
		// Also sends the saved total across all levels to the campaign leaderboard.
		score = Singleton<GlobalSettings>.Instance.highscore.TotalScore();
		leaderboard = "campaign";
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			GameCenterBinding.reportScore(score, leaderboard);
		}
	}


	

	void UpdateHighScore(int score, float seconds)
	{
		LevelBehaviour level = LevelBehaviour.instance;
		Singleton<GlobalSettings>.Instance.highscore.SetScore(level.level_name, score);
		Singleton<GlobalSettings>.Instance.highscore.SetTime(level.level_name, seconds);
		Singleton<GlobalSettings>.Instance.SaveScore();
	}

	
	/// <summary>
	/// The Editor scene restarts in place; survival or levels without metadata go to the story play
	/// route; others go to level-complete and restart if that route is not found.
	/// </summary>
	void OnOkButtonPressed()
	{
		Player player = Player.instance;
		if(player != null)
			player.EnableInput();
		this.Visible = false;
		
		if(Application.loadedLevelName == "Editor")
		{
			player.Restart();
		}
		else if(LevelBehaviour.instance.IsInSurvivalMode() || LevelBehaviour.instance.level_meta_data == null) 
		{
			Obdalio.App.Instance.Menu.Execute("/story/play");
		}
		else
		{
			ExecutionResult res = Obdalio.App.Instance.Menu.Execute("/level/complete");
			if((res & ExecutionResult.Found) == 0)
				player.Restart();
		}
	}
	
	void OnRestartButtonPressed()
	{
		Player player = Player.instance;
		this.Visible = false;
		player.Restart();
	}
	

	
	#endregion
	
	void Update()
	{
		// In the Editor scene this component switches itself off while the editor menu is enabled.
		if(Application.loadedLevelName == "Editor" && EditorMenu.instance != null && EditorMenu.instance.enabled)
			enabled = false;
	}
	
	//█████████████████████████████████
	//█████████████████████████████████
	// helper methods
	
	public  void SetNewBoardTagVisible(bool visible) {
		newBoardContainer.newBoard.Hidden =
		newBoardContainer.newBoardBG.Hidden = !visible;
	}
	public  void SetNewHighscoreVisible(bool visible) {
		menu.NewHighscoreLabel.Hidden = !visible;
	}
}

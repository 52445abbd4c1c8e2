/*
 * Drives the world-map menu: Awake wires each region button to open the level selection for its
 * major index and the back button to the root menu; OnShow reveals the regions up to campaign
 * progress and sets up the Facebook button; Update pulses the highlighted button and handles the
 * Android back key. Region buttons stay disabled and transparent until OnShow enables them.
 */
using System;
using UnityEngine;
using Obdalio;
using Obdalio.GUI;
using Obdalio.Util;

[ExecuteInEditMode]
public class WorldMap : AExclusiveMenuPresenter
{
	[Serializable]
	public class MenuContainer : Container
	{
		public Button backButton;
		
		public Obdalio.GUI.Label USA;
		public Obdalio.GUI.Label UK;
		public Obdalio.GUI.Label France;
		public Obdalio.GUI.Label Russia;
		public Obdalio.GUI.Label Survival;
		public Obdalio.GUI.Button    buttonUSA;
		public Obdalio.GUI.Button    buttonRussia;
		public Obdalio.GUI.Button    buttonUKLarge;
		public Obdalio.GUI.Button    buttonFranceLarge;
		public Obdalio.GUI.Button    buttonUK;
		public Obdalio.GUI.Button    buttonFrance;
		public Obdalio.GUI.Button    buttonSurvival;

		[Serializable]
		public class PinUSContainer : Container
		{
		}
		public PinUSContainer   PinUS;

		[Serializable]
		public class PinUKContainer : Container
		{
		}
		public PinUKContainer   PinUK;

		[Serializable]
		public class PinFRContainer : Container
		{
		}
		public PinFRContainer   PinFR;

		[Serializable]
		public class PinRUContainer : Container
		{
		}
		public PinRUContainer   PinRU;

		[Serializable]
		public class PinSurvivalContainer : Container
		{
		}
		public PinSurvivalContainer   PinSurvival;

		public Button facebook;
	}
	public MenuContainer menu;

	LevelSelection levelSelection; 
		
	/// <summary>
	/// The button Update pulses: the first one enabled while this is still null.
	/// </summary>
	Button activeButton;

    /// <summary>
    /// Shows and enables a button, or hides and disables it, through its alpha and disabled flag;
    /// an enabled button becomes activeButton when none is set yet.
    /// </summary>
    void EnableButton(ref Button button, bool flag)
    {
		if (flag)
		{
			button.color.a = 1f;
			button.disabled = false;

			if (activeButton == null) {
				activeButton = button;
			}
		}
		else
		{
			button.color.a = 0f;
			button.disabled = true;
		}
    }

	void InitButton(ref Button button, int major)
		{
			EnableButton(ref button, false);
			// The lambda captures major, so UK and UKLarge both open index 1, and France and
			// FranceLarge both open 2.
			button.Up += (object sender, System.EventArgs args) => {
				levelSelection.Show(major);
			};
		}

	/// <summary>
	/// Also resets Time.timeScale to 1, undoing values such as BulletTimeEffect's 0.5 or
	/// FastForwardEffect's 2, so the menu runs at normal speed.
	/// </summary>
	public override void Awake()
	{
		base.Awake();

		levelSelection = UnityHelpers.FindObjectOfType<LevelSelection>();
		
		InitButton(ref menu.buttonUSA, 0);
		InitButton(ref menu.buttonUK, 1);
		InitButton(ref menu.buttonUKLarge, 1);
		InitButton(ref menu.buttonFrance, 2);
		InitButton(ref menu.buttonFranceLarge, 2);
		InitButton(ref menu.buttonRussia, 3);
        InitButton(ref menu.buttonSurvival, 4);

		menu.backButton.Up += (object sender, System.EventArgs args) => {
			Obdalio.App.Instance.Menu.Execute("/");
		};

		// wichtig
		Time.timeScale = 1.0f;
	}

	public override void OnShow()
	{
		base.OnShow();

		// Progress maps to a region index clamped to 0..4, from USA to Survival; the unlock cheat
		// forces 4.
		int city = Singleton<GlobalSettings>.Instance.GetMajorLevelNumber(Singleton<GlobalSettings>.Instance.campaign_levelprogress);
		city = Mathf.Clamp(city, 0, 4);

		Singleton<Platform>.Instance.Log("==> city="+city);
		// Everything starts transparent so only the regions unlocked below become visible.
		menu.PinUS.color = menu.USA.color = new Color(0f, 0f, 0f, 0f);
		menu.PinUK.color = menu.UK.color = new Color(0f, 0f, 0f, 0f);
		menu.PinFR.color = menu.France.color = new Color(0f, 0f, 0f, 0f);
		menu.PinRU.color = menu.Russia.color = new Color(0f, 0f, 0f, 0f);
		menu.PinSurvival.color = menu.buttonSurvival.color = new Color(0f, 0f, 0f, 0f);

		if (Singleton<GlobalSettings>.Instance.enable_unlock_all_cheat)
			city = 4;

		// Each case falls through with goto to the lower ones, so city 2 enables France, UK and
		// USA while Russia and Survival stay hidden; starting at the highest case makes the
		// furthest region the first enabled, and so the pulsing one.
		switch (city)
		{
            case 4:
                EnableButton(ref menu.buttonSurvival, true);
				menu.buttonSurvival.color = menu.PinSurvival.color = new Color(1f, 1f, 1f, 1f);
 				menu.PinSurvival.disabled = false;
				goto case 3;
			case 3:
				EnableButton(ref menu.buttonRussia, true);
				menu.Russia.color = menu.PinRU.color = new Color(1f, 1f, 1f, 1f);
				menu.PinRU.disabled = false;
				goto case 2;
			case 2:
				EnableButton(ref menu.buttonFrance, true);
				EnableButton(ref menu.buttonFranceLarge, true);
				
				menu.France.color = menu.PinFR.color = new Color(1f, 1f, 1f, 1f);
				goto case 1;
			case 1:
				EnableButton(ref menu.buttonUK, true);
				EnableButton(ref menu.buttonUKLarge, true);
				menu.PinUK.disabled = false;
				
				menu.UK.color = menu.PinUK.color = new Color(1f, 1f, 1f, 1f);
				goto case 0;
			case 0:
				EnableButton(ref menu.buttonUSA, true);
				menu.USA.color = menu.PinUS.color = new Color(1f, 1f, 1f, 1f);
				break;
		}

		// Insets the button from the corner at (1, 1) by a quarter of its size: width 0.1 gives x
		// = 0.875, leaving 0.025 to that edge.
		menu.facebook.dimension.x	= 1.0f - 1.25f * menu.facebook.dimension.width;
		menu.facebook.dimension.y	= 1.0f - 1.25f * menu.facebook.dimension.height;
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			menu.facebook.Hidden	= false;
			// On iPhone a tap posts the total high score to a Facebook feed with localized texts
			// and grants the "facebooked" achievement.
			menu.facebook.Up += (sender, e) => 
			{
				int score		= Singleton<GlobalSettings>.Instance.highscore.TotalScore();
				// BEGIN FACEBOOK CODE
				//	see http://developers.facebook.com/docs/reference/dialogs/feed/ for parameter details
				CALLADEXFacebook.PublishFeed(
					Localize_.Localize("facebook_app_id"),		// app id
					Localize_.Localize("facebook_app_secret"),	// app secret
					Localize_.Localize("facebook_feed_name"),	// name
					Localize_.Localize("facebook_headline"),	// caption
					string.Format( Localize_.Localize("facebook_post"), score ),				// description
					Localize_.Localize("facebook_link"),		// web site
					Localize_.Localize("facebook_image_url"),	// image url
					Localize_.Localize("facebook_image_link")	// link
					);
				// END FACEBOOK CODE

				// BEGIN EARN ACHIEVEMENT	
				UnitySingleton<GameCenterHelper>.Instance.on_achievement_earned("facebooked", 100f);
				// END EARN ACHIEVEMENT
			};
		} else {
			menu.facebook.Hidden	= true;
		}
	}

	void Update()
	{
		if (activeButton != null)
		{
			// Alpha swings between 0.75 and 1 about one and a half times per second on unscaled
			// time, so timeScale doesn't affect it.
			float alpha = 0.75f + 0.125f * (Mathf.Sin(Time.realtimeSinceStartup * Mathf.PI * 3f) + 1f);

			// Blends the tint with white by alpha, so the active button pulses between near-white
			// and white.
			activeButton.color = Color.Lerp(0.003921569f * new Color(244, 159, 31, 255), Color.white, alpha);
		}

		// The Android back key returns to the root menu unless the level selection is open.
		if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape) && !levelSelection.enabled)
		{
			App.Instance.Menu.Execute("/");
		}
	}
}

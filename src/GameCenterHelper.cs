using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Game Center wrapper that reports achievement progress and shows the player a message box; it
/// only lives on iPhone players.
/// </summary>
public class GameCenterHelper: UnitySingleton< GameCenterHelper >
{
	private List<GameCenterAchievement> achievements = new List<GameCenterAchievement>();
	private List<GameCenterAchievementMetadata> achievementMetadata = new List<GameCenterAchievementMetadata>();
	
	public void initialize()
	{
		// Without Game Center no handlers are hooked up, so the achievement lists stay at their
		// start values.
		if( !GameCenterBinding.isGameCenterAvailable() )
			return;
		
		// listen for events
		GameCenterManager.achievementsLoaded += ( List<GameCenterAchievement> achievements ) => 
		{
			// The achievement list comes first and the metadata is requested from its handler, so
			// the metadata can only arrive after the achievements.
			this.achievements = achievements;
			GameCenterBinding.retrieveAchievementMetadata();
		};
		
		GameCenterManager.achievementMetadataLoaded += ( List<GameCenterAchievementMetadata> achievementMetadata ) =>
		{
			this.achievementMetadata = achievementMetadata;
		};
		
		GameCenterManager.playerAuthenticated += () =>
		{
			// Achievements load only after authentication, which then triggers the metadata load
			// through the handler above.
			GameCenterBinding.getAchievements();
		};
		
		// check to see if the device/OS supports Game Center
		if( GameCenterBinding.isGameCenterAvailable() )
		{
			// Game Center can be used so authenticate the user. You may want to alert the user if the isGameCenterAvailable call fails
			GameCenterBinding.authenticateLocalPlayer();
		}
		
	}
	
	
	/// <summary>
	/// percent is on a 0-100 scale; 100 counts as finished and shows the achievement description on
	/// its own.
	/// </summary>
	public void on_achievement_earned( string id, float percent )
	{
		if( !GameCenterBinding.isGameCenterAvailable() ) // recommended to ALWAYS call this
		{
			Platform.Instance.Log("game center not available");
			return;
		}
		
		if( !GameCenterBinding.isPlayerAuthenticated() ) // check that the player has authenticated to ensure you are safe to call anything
		{
			Platform.Instance.Log("Player not authenticated");
			return;
		}
		
		GameCenterAchievement achievement = achievements.Find(x => x.identifier == id);
		// achievementMetadata stays empty until its load event fires, so before that no entry is
		// found.
		GameCenterAchievementMetadata achievement_meta = achievementMetadata.Find(x => x.identifier == id);
		
		float prev_percent = 0.0f;
		
		// An unknown id keeps prev_percent at 0, so the report still goes out and only this
		// diagnostic dump is added.
		if(achievement == null || achievement_meta == null )
		{
			Platform.Instance.Log("achievement not found '"+id+"'");
			Platform.Instance.Log("achievement="+achievement);
			foreach( var a in achievements )
				Platform.Instance.Log(""+a.ToString());
			
			foreach( var a in achievementMetadata )
			{
				Platform.Instance.Log(""+a.ToString());
			}
			
			Platform.Instance.Log("achievement_meta="+achievement_meta);
		}
		else
		{
			prev_percent = achievement.percentComplete;
		}

		// Progress is never reported downward; the same value is still reported again.
		if(prev_percent > percent)
		{
			Platform.Instance.Log("pregress would decrease, bailing out.");
			return;
		}
		
		GameCenterBinding.reportAchievement( id, percent ); // must pass a value between 0-100 for the percent

		Platform.Instance.Log("showing message box ...");
		
		// Without metadata there is no description to show.
		if(achievement_meta == null)
			Platform.Instance.Log("no description for '"+id+"'");
		else if(percent == 100)
		{
			iPhoneHelper.MessageBox(
				"Achievements".Localize(),
				UnityHelpers.XmlUnescape(achievement_meta.description));
		}
		else
		{
			// The 0% format multiplies by 100, so percent is divided by 100 first; for example 40
			// becomes 0.4 and is shown as "40%".
			iPhoneHelper.MessageBox(
				"Achievements".Localize(),
				string.Format("The Achievement \"{0}\" is {1:0%} complete.",
					UnityHelpers.XmlUnescape(achievement_meta.description),
					percent / 100.0f));
		}
		
		// Reloads the list so that the next prev_percent check sees the value that was just
		// reported.
		GameCenterBinding.getAchievements();
	}
	
	void Awake()
	{
		// On any other platform the whole GameObject is destroyed, so no handlers are ever
		// registered there.
		if( Application.platform != RuntimePlatform.IPhonePlayer )
		{
			enabled = false;
			Platform.Instance.Log("Destroy "+this);
			UnityEngine.Object.Destroy(gameObject);
		}
	}
}

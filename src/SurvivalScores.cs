/*
 * Shows the survival highscore table as a grid of rows cloned from entryPrototype and filled from
 * GlobalSettings' survival highscore entries. The back button disables the component, and the play
 * button issues "/level/survival".
 */
using System;
using UnityEngine;
using Obdalio;
using Obdalio.GUI;

[ExecuteInEditMode]
public class SurvivalScores : APresenter {
	[Serializable]
	public class EntryPrototype : Container {
		public Label playerName, rank, score;
		
		public EntryPrototype () : base () {
		}
		
		/// <summary>
		/// Clone goes through here, so each new row gets clones of the prototype's three labels,
		/// assigned to its own fields.
		/// </summary>
		public EntryPrototype (EntryPrototype ep) : base (ep) {
			rank		= ep.rank.Clone ()	as Label;
			playerName	= ep.playerName.Clone ()as Label;
			score		= ep.score.Clone ()	as Label;
		}
		
		public override Obdalio.AView Clone ()
		{
			return new EntryPrototype (this);
		}
	}
	[Serializable]
	public class MenuContainer : Container {
		public Box BG;
		public Label title;
		public Grid highscore;
		
		public Button backButton;
		public Button playButton;
		
		public Button blocker;
	}
	
	[AView.Exclude]
	public EntryPrototype entryPrototype;
	public MenuContainer menu;
	
	public override void Awake ()
	{
		menu.highscore.Prototype = entryPrototype;
		
		menu.highscore.initElementAction = (int i, ref Element g) => {
			EntryPrototype prototype = (EntryPrototype) g;
			// Rows past the number of stored entries keep the prototype's text. Rank is 1-based,
			// so index 0 shows "1".
			if (i < Singleton<GlobalSettings>.Instance.survival_highscore.entries.Count) {
				prototype.rank.Text			= (i + 1).ToString ();
				prototype.playerName.Text	= Singleton<GlobalSettings>.Instance.survival_highscore.entries[i].playerName;
				prototype.score.Text		= Singleton<GlobalSettings>.Instance.survival_highscore.entries[i].score.ToString ();
			}
		};
		
		base.Awake ();
	}
	
	protected override void Init () {
		base.Init ();
			
		menu.backButton.Up += (a, b) => enabled = false;
		
		menu.playButton.Up += (sender, args) => App.Instance.Menu.Execute ("/level/survival");
	}
}

/*
 * Shows the levels of one chapter as a grid of entries, each with a title button and best time and
 * score labels. Show loads the chapter and rebuilds the grid. Awake installs a callback that fills
 * each cloned entry and wires its title to PickLevel. SetupLevelList first disables every entry,
 * then re-enables those up to the unlocked index taken from campaign progress.
 */
using UnityEngine;
using System;
using Models;
using Obdalio;
using Obdalio.GUI;

[ExecuteInEditMode]
public class LevelSelection : APresenter {
	[Serializable]
	public class MenuContainer : Container {
		public Box BG;
		public Grid levels;
		public Button backButton;
		public Button blocker;
	}
	
	[Serializable]
	public class EntryPrototype : Container {
		public Button title;
		public Label bestTime, bestScore;
		
		public EntryPrototype() : base() { }
		public EntryPrototype(EntryPrototype ep) : base(ep) {
			title = ep.title.Clone() as Button;
			bestTime = ep.bestTime.Clone() as Label;
			bestScore = ep.bestScore.Clone() as Label;
		} 
		
		public override AView Clone() {
			return new EntryPrototype(this);
		}
	}
	
	[AView.Exclude]
	public EntryPrototype entryPrototype;
	
	public MenuContainer menu;
	private Chapter currentChapter;
	
	private void PickLevel(Chapter.Level level) {
		UnityHelpers.updateStats(level.minor+": " + level.name + "(" + level.path + ")", "Picked Level");
		Obdalio.App.Instance.Menu.Execute("/level/story", level);
	}
	
	public override void Awake() {
		menu.levels.Prototype = entryPrototype;
		// Runs per grid element; the Up handler below captures this call's own i, so each title
		// picks its own level.
		menu.levels.initElementAction = delegate(int i, ref Element g) {
			Singleton<Platform>.Instance.Log(g.GetType().FullName);
      EntryPrototype e = (EntryPrototype)g;
      // Skips filling any element whose index has no matching level in the current chapter.
      if(currentChapter.levels.Count <= i) {
       Singleton<Platform>.Instance.Log("Cannot check index "+i+" "+g.GetType().FullName);
       return;
      }
			e.disabled = true;
			e.title.Text = currentChapter.levels[i].name;
			e.bestScore.Text = "" + Singleton<GlobalSettings>.Instance.highscore.GetScore(currentChapter.levels[i].path);
			e.bestTime.Text = ""+Shuffle_.FormatAsTime(Singleton<GlobalSettings>.Instance.highscore.GetTime(currentChapter.levels[i].path));
			e.bestScore.style = Singleton<GlobalSettings>.Instance.highscore.IsPerfect(currentChapter.levels[i].path)?"bestScorePerfect":"bestScore";
			e.bestScore.reload_styles();
			e.title.Up += (object sender, EventArgs args) => {
				PickLevel(currentChapter.levels[i]);
			};
		};
		
		base.Awake();
	}
	
	protected override void Init() {
		base.Init();
		
		// Back button, and on Android the Escape key, hide the menu by disabling the presenter.
		menu.backButton.Up += (object sender, EventArgs args) => {
			enabled = false;
		};
		
    SetupLevelList();
	}
	
	private void Update() {
		if(Application.platform == RuntimePlatform.Android && Input.GetKeyDown (KeyCode.Escape) && enabled) {
			this.enabled = false;
		}
	}
	
	/// <summary>
	/// Ignored while already shown; before initialization the list is built later by Init instead.
	/// </summary>
	public void Show(int major) {
		if(enabled) {
			return;
		}
		
		currentChapter = Chapter.Load(major);
		if(initialized) {
			SetupLevelList();
		}
		enabled = true;
	}
  
  private void SetupLevelList() {
    if(currentChapter != null) {
      // Rebuilds the grid with exactly one row per level of the chapter.
      menu.levels.elements.Clear();
      menu.levels.rows = currentChapter.levels.Count;
      menu.levels.Init();
    }
    
		// Starts from all-locked so only the loop below decides which entries are usable.
		for(int i = 0; i < menu.levels.elements.Count; ++i) {
			EntryPrototype e = menu.levels.elements[i] as EntryPrototype;
			e.title.disabled = true;
			e.bestTime.disabled = true;
			e.bestScore.disabled = true;
		}
    // Before Show has set a chapter there is nothing to unlock.
    if(currentChapter == null) {
      return;
    }
    
		int unlock_level = Singleton<GlobalSettings>.Instance.GetMinorLevelNumber(Singleton<GlobalSettings>.Instance.campaign_levelprogress);
		int chapter_nr = Singleton<GlobalSettings>.Instance.GetMajorLevelNumber(Singleton<GlobalSettings>.Instance.campaign_levelprogress);
    Singleton<Platform>.Instance.Log("Lvl id = "+chapter_nr+"||"+unlock_level);
    // Earlier chapters are fully unlocked; with progress in chapter 2, showing chapter 1 of five
    // levels unlocks indices 0 to 4.
    if(currentChapter.major < chapter_nr) {
      unlock_level = menu.levels.elements.Count-1;
    }
    if(Singleton<GlobalSettings>.Instance.enable_unlock_all_cheat) {
      unlock_level = menu.levels.elements.Count-1;
    }
    for(int i = 0; i <= unlock_level; ++i) {
      // Progress may point past this chapter's levels, so the loop stops at the last entry.
      if(i >= menu.levels.elements.Count) {
        Singleton<Platform>.Instance.LogError("lvl id out of range");
        break;
      }
			EntryPrototype e = menu.levels.elements[i] as EntryPrototype;
			e.title.disabled = false;
			e.bestTime.disabled = false;
			e.bestScore.disabled = false;
		}
  }
}

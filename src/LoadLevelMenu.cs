/*
 * Lists the levels returned by LevelBehaviour.GetAvailableLevels as a scrolling grid of buttons
 * cloned from a prototype. A click becomes a menu command that either plays the level or opens it
 * in the editor, depending on play_level_instead_of_load_level. Start finds the title level menu
 * for the back button and sets the grid prototype. Init wires the handlers and builds the grid,
 * and OnShow rebuilds it once initialized so the list is current.
 */
using System;
using UnityEngine;
using Obdalio;
using System.Collections.Generic;
using Obdalio.GUI;

[ExecuteInEditMode]
public class LoadLevelMenu : AExclusiveMenuPresenter {
	[Serializable]
	public class MenuContainer : ScrollContainer {
		public Box BG;
		public Grid levels;
	}

	
	public Box MenuBG;
	[AView.Exclude]
	public Button levelButtonPrototype;
	public MenuContainer menu;
	public Box OverlayEdge1;
	public Box OverlayEdge2;
	public Button backButton;

	AExclusiveMenuPresenter levelMenu;
	List<string> levels;
	
	/// <summary>
	/// The title level menu sets this just before showing this menu. PickLevel reads it to choose
	/// between the "/level/custom/" and "/editor/load/" commands.
	/// </summary>
	public bool play_level_instead_of_load_level = false;
	
	void PickLevel (string path) {
		if (play_level_instead_of_load_level) {
			App.Instance.Menu.Execute ("/level/custom/" + path);
		} else {
			App.Instance.Menu.Execute ("/editor/load/" + path);	
		}
	}
	
	public void Start () {
		levelMenu = (AExclusiveMenuPresenter) FindObjectOfType (typeof (TitleMenuLevel));
		menu.levels.Prototype = levelButtonPrototype;
	}
	
	protected override void Init () {
		base.Init ();
		
		backButton.Up += (sender, args) => levelMenu.Show ();
		
		menu.levels.initElementAction = delegate (int i, ref Element g) {
			Button b = g as Button;
			
			// If the grid asks for more elements than the level list holds, the extra element
			// keeps no text and no click handler.
			if (levels.Count <= i) {
				Platform.Instance.Log (String.Format ("Cannot check index {0} {1}", i, g.GetType ().FullName));
				return;
			}
			
			b.Text = levels[i];
			
			// The click reads the levels field when it happens, so it indexes whatever list the
			// latest ResetGrid stored.
			b.Up += (sender, args) => PickLevel(levels[i]);	
		};
		
		ResetGrid ();
	}
	
	void ResetGrid () {
		levels = LevelBehaviour.GetAvailableLevels ();
		
		menu.levels.elements.Clear ();		
		menu.levels.rows = levels.Count;
		
		// One prototype button height per row, e.g. 5 levels at height 0.1 give 0.5. The scroll
		// container's inner height is matched so the whole list can scroll.
		menu.levels.dimension.height = menu.levels.rows * levelButtonPrototype.dimension.height;
		menu.innerDimension.height = menu.levels.dimension.height;
		
		menu.levels.Init ();
	}
	
	public override void OnShow () {
        if (initialized)
		    ResetGrid ();
		
		base.OnShow ();
	}
}

/*
 * Hub of the level editor. It opens the new-level menu, opens LoadLevelMenu in edit or play mode,
 * or returns to the main menu. Start finds the sibling menus by type. Init wires the buttons and,
 * when no levels are available, disables the load and play buttons and draws them half
 * transparent.
 */
using UnityEngine;
using Obdalio;
using Obdalio.GUI;

[ExecuteInEditMode]
public class TitleMenuLevel : AExclusiveMenuPresenter {
	[System.Serializable]
	public class MenuContainer : Container {
		public Button newLevelButton;
		public Box	newLevelIcon;
		
		public Button loadLevelButton;
		public Box 	loadLevelIcon;
		
		public Button playLevelButton;
		public Box	playLevelIcon;
		
		public Button backButton;
		public Box backIcon;
	}
	public MenuContainer menu;

	AExclusiveMenuPresenter mainMenu;
	AExclusiveMenuPresenter newLevelMenu;
	LoadLevelMenu			loadLevelMenu;
	
	public void Start () {
		mainMenu = (AExclusiveMenuPresenter) 	FindObjectOfType (typeof (TitleMenuMain));
		newLevelMenu = (AExclusiveMenuPresenter) FindObjectOfType (typeof (NewLevelMenu));
		loadLevelMenu = (LoadLevelMenu) FindObjectOfType (typeof (LoadLevelMenu));
	}
	
	protected override void Init () {
		base.Init ();
		
		menu.newLevelButton.Up		+= (sender, args) => newLevelMenu.Show ();
		// The flag has to be set before Show, because LoadLevelMenu.PickLevel reads it when a
		// level is clicked.
		menu.loadLevelButton.Up		+= (sender, args) => { loadLevelMenu.play_level_instead_of_load_level = false; loadLevelMenu.Show (); };
		menu.playLevelButton.Up		+= (sender, args) => { loadLevelMenu.play_level_instead_of_load_level = true; loadLevelMenu.Show (); };
		
		menu.backButton.Up += (sender, args) => mainMenu.Show ();
		
		// The disabled style is the normal style, so the half-transparent color is what marks the
		// buttons as unavailable.
		menu.playLevelButton.disabledStyle = menu.playLevelButton.style;
		menu.loadLevelButton.disabledStyle = menu.loadLevelButton.style;
		
		// Availability is read when Init runs, e.g. with zero levels both buttons get alpha 0.5
		// and are disabled.
		menu.playLevelButton.color = menu.loadLevelButton.color = (LevelBehaviour.GetAvailableLevels ().Count == 0) ? new Color (1, 1, 1, 0.5f) : Color.white;
		menu.playLevelButton.disabled = menu.loadLevelButton.disabled = LevelBehaviour.GetAvailableLevels ().Count == 0;
	}
}

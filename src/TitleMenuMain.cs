/*
 * Main title menu that starts the story, opens the level editor menu or the options, or quits.
 * Start finds the sibling menus, plays the "In" animation with "Loop" queued after it, and hides
 * exit on Android and iPhone. It also lays out the continue button according to whether the level
 * editor is disabled. On Android the Escape key quits.
 */
using System;
using UnityEngine;
using Obdalio;
using Obdalio.GUI;

[ExecuteInEditMode]
public class TitleMenuMain : AExclusiveMenuPresenter {
	[Serializable]
	public class MenuContainer : Container {
		public Button continueButton;
		public Box	continueGameIcon;
		
		public Button levelEditorButton;
		public Box levelEditorIcon;
		
		public Button optionsButton;
		public Box optionsIcon;
		
		public Button exitButton;
		public Box exitIcon;
	}
	public MenuContainer menu;
	
	AExclusiveMenuPresenter levelMenu;
	AExclusiveMenuPresenter optionsMenu;
	
	public void Start () {
		levelMenu 		= (AExclusiveMenuPresenter) FindObjectOfType (typeof (TitleMenuLevel));
		optionsMenu		= (AExclusiveMenuPresenter) FindObjectOfType (typeof (TitleMenuOptions));
		
		connectedGO.animation.Play ("In");
		connectedGO.animation.CrossFadeQueued ("Loop");
		
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
			menu.exitButton.Hidden = menu.exitIcon.Hidden = true;
		}
		
		if (Singleton<GlobalSettings>.Instance.disable_level_editor) {
			menu.levelEditorButton.Hidden = true;
			menu.levelEditorIcon.Hidden = true;
			
			// With the editor hidden, continue and its icon take over the editor button's place.
			menu.continueButton.dimension = menu.levelEditorButton.dimension;
			menu.continueGameIcon.dimension = menu.levelEditorIcon.dimension;
		} else {
			menu.levelEditorButton.Hidden = false;
			menu.levelEditorIcon.Hidden = false;
			
			// diff is 0.105, so the continue button moves up from 0.535 to 0.43 and its icon from
			// 0.540 to 0.435.
			float diff = 0.535f-0.4300f;
			
			menu.continueButton.dimension 	= new Rect (0.400f, 0.535f-diff, 0.498f, 0.100f);
			menu.continueGameIcon.dimension = new Rect (0.4233333f, 0.540f-diff, 0.0625f, 0.08333334f);
		}
		
		// Time runs at normal speed whenever this menu starts.
		Time.timeScale = 1;
	}
	
	protected override void Init () {
		base.Init ();
		
		menu.continueButton.Up 		+= (sender, args) => App.Instance.Menu.Execute ("/story/play");
		menu.levelEditorButton.Up 	+= (sender, args) => levelMenu.Show();
		menu.optionsButton.Up		+= (sender, args) => optionsMenu.Show();
		
		menu.exitButton.Up 			+= (sender, args) => Application.Quit();
	}
	
	public override void OnGUI ()
	{
		base.OnGUI ();
	}
	
	void Update () {
		if (Application.platform == RuntimePlatform.Android &&
			Input.GetKeyDown (KeyCode.Escape)) {
			Platform.Instance.Log ("Quit");
			Application.Quit ();
		}
	}
}

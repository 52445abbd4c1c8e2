/*
 * Collects a name and a city for a new level and issues "/editor/new/<name>/<city>". On every
 * change the name is cut to 24 characters and passed through UnityHelpers.Cleaned. OK rejects an
 * empty name, or a name whose XML file already loads from the write path, and shows a localized
 * error that fades out in Update. Prev and Next cycle the city with wraparound.
 */
using System;
using UnityEngine;
using Obdalio;
using Obdalio.GUI;

[ExecuteInEditMode]
public class NewLevelMenu : AExclusiveMenuPresenter {
	[Serializable]
	public class MenuContainer : Container {
		public Label LevelNameLabel;
		public Label LevelBGLabel;
		public TextField NewLevelName;
		public Label ErrorLabel;
		
		public Label CityLabel;
		public Button PrevButton;
		public Button NextButton;
		
		public Button okButton;
		public Box okIcon;
		
		public Button backButton;
		public Box backIcon;
		
		public Label errorMessage;
	}
	public MenuContainer menu;
	
	Models.Level.eCity currentCity = Models.Level.eCity.NONE;
	
	AExclusiveMenuPresenter levelMenu;
	
	public void Start () {
		levelMenu = (AExclusiveMenuPresenter) FindObjectOfType (typeof (TitleMenuLevel));
	}

	/// <summary>
	/// Adding max keeps the sum non-negative before the modulo, e.g. with a COUNT of 6, value 0 and
	/// delta -1 give (0 - 1 + 6) % 6 = 5. Init calls this with 0 only to fill the label.
	/// </summary>
	void changeCity (int delta)	{
		int max = (int)Models.Level.eCity.COUNT;
		
		currentCity = (Models.Level.eCity) (((int) currentCity + delta + max) % max);
		menu.CityLabel.Text = currentCity.ToString ();
	}
	
	void Update () {
		// Alpha drops by one third per second, so a message posted at full opacity is gone after
		// about three seconds.
		menu.errorMessage.color = new Color (
				menu.errorMessage.color.r,
				menu.errorMessage.color.g,
		        menu.errorMessage.color.b,
		        Mathf.Clamp01(menu.errorMessage.color.a - Time.deltaTime/3));
    }
	
	void PostError (string message) {
		menu.errorMessage.Text = Localize_.Localize (message);
		menu.errorMessage.color = Color.white;
	}
	
	protected override void Init () {
		menu.NewLevelName.val = Localize_.Localize (menu.NewLevelName.val);
		
		base.Init ();
		
		changeCity (0);
		
		menu.PrevButton.Up += (sender, args) => changeCity (-1);
		menu.NextButton.Up += (sender, args) => changeCity (+1);
		
		// Starts invisible. PostError makes it opaque white.
		menu.errorMessage.color = new Color (0, 0, 0, 0);
		
		menu.okButton.Up += (sender, args) => {
			if (menu.NewLevelName.val == String.Empty) {
				PostError ("Enter a name for your level!");
				return;
			}
			
			// A non-null result means a level file with this name already exists.
			if (Platform.Instance.LoadTextFileFromWritePath ("xml/levels/" + menu.NewLevelName.val + ".xml", false) != null) {
				PostError ("Level already exists!");
				return;
			}		
			
			App.Instance.Menu.Execute ("/editor/new/" + menu.NewLevelName.val + "/" + currentCity.ToString ());
		};
		
		menu.backButton.Up += (sender, args) => levelMenu.Show ();
		
		menu.NewLevelName.Change += (sender, args) => {
			menu.NewLevelName.val = menu.NewLevelName.val.Substring (0, Mathf.Min (24, menu.NewLevelName.val.Length));
			menu.NewLevelName.val = UnityHelpers.Cleaned (menu.NewLevelName.val);	
		};
	}
}

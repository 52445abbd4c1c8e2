/*
 * Shows an end message with a continue button that issues the root menu command "/".
 */
using System;
using UnityEngine;
using Obdalio;
using Obdalio.GUI;

[ExecuteInEditMode]
public class OutroMenu : AExclusiveMenuPresenter {
	[Serializable]
	public class MenuContainer : Container {
		public Button continueButton;
		public Label message;
	}
	public MenuContainer menu;
	
	protected override void Init () {
		base.Init ();
		
		menu.continueButton.Up += (sender, args) => App.Instance.Menu.Execute ("/");
		
	}
}

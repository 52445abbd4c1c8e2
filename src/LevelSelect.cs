/*
 * Declares an exclusive menu presenter with a serializable container of two boxes; Init only runs
 * base initialization.
 */
using UnityEngine;
using System;
using Obdalio;
using Obdalio.GUI;

[ExecuteInEditMode]
public class LevelSelect : AExclusiveMenuPresenter {
	[Serializable]
	public class MenuContainer : Container {
		public Box LevelSelectBG;
		public Box LevelSelectEmily;
	}
	
	public MenuContainer menu;
	
	protected override void Init() {
		base.Init();
	}
}

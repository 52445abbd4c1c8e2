/*
 * Frame presenter that sets the app skin on Awake, finds the credits and help menus in Start, and
 * wires its two buttons to show them; at Init the help button is hidden unless the language is
 * German.
 */
using System;
using Obdalio;
using Obdalio.GUI;
using UnityEngine;

public class Border : APresenter
{
	public GUISkin skin;
	
	public Box border;
	
	public Button creditsButton;
	public Button helpButton;
	
	private AExclusiveMenuPresenter creditsMenu;
	private AExclusiveMenuPresenter helpMenu;
	
	public override void Awake()
	{
		App.Instance.skin = skin;
	}
	
	public void Start()
	{
		creditsMenu = (AExclusiveMenuPresenter)FindObjectOfType(typeof(CreditsMenu));
		helpMenu = (AExclusiveMenuPresenter)FindObjectOfType(typeof(HelpMenu));
	}

    protected override void Init()
    {
        base.Init();

        creditsButton.Up += delegate(object sender, EventArgs args) { creditsMenu.Show(); };
		helpButton.Up += delegate(object sender, EventArgs args) { helpMenu.Show(); };
		
		if(Singleton<I18n>.Instance.language != SystemLanguage.German)
		{
			helpButton.Hidden = true;
		}
    }
}

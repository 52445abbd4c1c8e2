/*
 * Fills a postcard with heading and body text keys and a background style chosen by city, and
 * hides itself when any mouse button is released. Init calls PreparePostcard. The method is
 * public, so a caller can change city and refresh the card.
 */
using System;
using UnityEngine;
using Obdalio;
using Obdalio.GUI;

[ExecuteInEditMode]
public class PostcardScreen : AExclusiveMenuPresenter {
	[Serializable]
	public class MenuContainer : Container {
		public Label heading;
		public Label body;
	}
	public MenuContainer screens;
	
	public Models.Level.eCity city = Models.Level.eCity.MOSCOW;
	protected override void Init () {
		base.Init ();
		
		PreparePostcard ();
	}
	
	public void PreparePostcard () {
		// Each listed city sets its own heading key, body key and style. Any other value logs a
		// warning and leaves the previous text and style unchanged.
		switch (city) {
		case Models.Level.eCity.PARIS: 
			screens.heading.Text 	= "postcard_heading_george";
			screens.body.Text		= "postcard_body_george";
			screens.style			= "postcardParis";
			break;
		case Models.Level.eCity.NEW_YORK:
			screens.heading.Text 	= "postcard_heading_julian";
			screens.body.Text		= "postcard_body_julian";
			screens.style			= "postcardNewYork";
			break;
		case Models.Level.eCity.MOSCOW:
			screens.heading.Text 	= "postcard_heading_anne";
			screens.body.Text		= "postcard_body_anne";
			screens.style			= "postcardMoscow";
			break;
		case Models.Level.eCity.LONDON:
			screens.heading.Text 	= "postcard_heading_dick";
			screens.body.Text		= "postcard_body_dick";
			screens.style			= "postcardLondon";
			break;
		case Models.Level.eCity.BEACH:
			screens.heading.Text 	= "postcard_heading_timmy";
			screens.body.Text		= "postcard_body_timmy";
			screens.style			= "postcardBeach";
			break;
		default:
			Platform.Instance.LogWarning ("Unknown city type! city=" + city.ToString ());
			break;
		}
	}
	
	public override void OnGUI ()
	{
		base.OnGUI ();
		
		// Draws in front of GUI with depth above -100.
		GUI.depth = -100;
		
		// Releasing the left, right or middle mouse button dismisses the postcard by disabling the
		// component.
		if (Input.GetMouseButtonUp (0) ||
			Input.GetMouseButtonUp (1)	||
			Input.GetMouseButtonUp (2)) {
			enabled = false;
		}
	}
}

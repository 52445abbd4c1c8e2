/*
 * Draws a full-screen loading backdrop, a localized "Loading ..." label and a spinning throbber
 * while the AsyncOperation in asop runs, then disables itself once it is done. Awake leaves the
 * component disabled, so a caller has to set asop and enable it.
 */
using System;
using UnityEngine;
using Obdalio;

[ExecuteInEditMode]
public class LoadingScreen : UnitySingleton<LoadingScreen> {
	
	GUIStyle bg_style;
	GUIStyle heading_style;
	GUIStyle throbber;
	
	float angle=0;
	
	public AsyncOperation asop;
	
	public override void Awake ()
	{
		base.Awake ();
		
		enabled = false;
		
		bg_style		= Obdalio.GUI.Element.SetupStyle ("LevelIntroBG");
		heading_style	= Obdalio.GUI.Element.SetupStyle ("LevelIntroLabel");
		throbber		= Obdalio.GUI.Element.SetupStyle ("throbber");
	}
		
	void OnGUI () {
		if (asop == null)
			return;
		
		GUI.skin 	= App.Instance.skin;
		// A negative depth puts this GUI in front of GUI drawn at higher depth values.
		GUI.depth	= -2000;		
		
		GUI.Box (new Rect (0, 0, Screen.width, Screen.height), String.Empty, bg_style);
		GUI.Label (new Rect (Screen.width*.725f - 200, Screen.height*.88f-24, 400, 28), Localize_.Localize ("Loading ..."), heading_style);
		
		// Rotates the following GUI drawing around the throbber's centre. Update advances angle by
		// 90 degrees per second.
		GUIUtility.RotateAroundPivot (angle, new Vector2 (Screen.width * .9f, Screen.height*.75f+32));
		
		GUI.Box (new Rect (Screen.width * .9f - 32, Screen.height*.75f, 64, 64), String.Empty, throbber);
		
		if (asop.isDone)
			enabled = false;
	}
	
	void Update () {
		angle += Time.deltaTime * 90;
	}
}

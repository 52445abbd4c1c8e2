/*
 * Level control made of two buttons and a progress bar: releasing less or more moves the bar's
 * Progress down or up by buttonStepSize, which is 0.05 by default.
 */
using System;

using Obdalio;
using Obdalio.GUI;
using Obdalio.Util;

using UnityEngine;

[System.Serializable]
public class OptionLevelBar : Container
{
	public Button lessButton;
	public Button moreButton;
	
	public ProgressBar level;
	
	public float buttonStepSize = 0.05f;
	
	public override void Init ()
	{
		base.Init ();
		
		lessButton.Up += delegate(object sender, EventArgs args)
		{
			level.Progress -= buttonStepSize;
		};
		
		moreButton.Up += delegate(object sender, EventArgs args)
		{
			level.Progress += buttonStepSize;
		};
	}
}

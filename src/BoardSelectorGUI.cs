/*
 * Turns horizontal touch drags into board selector steps. Deltas accumulate until their size
 * reaches touchDeltaTreshold, then one step is taken against the drag's direction and the sum
 * resets.
 */
using UnityEngine;
using Obdalio;
using Obdalio.GUI;
using System;


public class BoardSelectorGUI :  APresenter
{
	private BoardSelectorBehaviour bsb;
	public Selectors selectors;

	[Serializable]
	public class Selectors : Container
	{
	}

	int lastDelta = 0;
    public int touchDeltaTreshold = 50;

	public void handleTouch(object sender, EventArgs args)
	{
		if(bsb == null)
			bsb = transform.GetComponent<BoardSelectorBehaviour>();
		var touch = ((TouchManager.TouchEventArgs)args).touch;
		lastDelta += (int)touch.deltaPosition.x;
        
		var deltaabs = Mathf.Abs(lastDelta);
		if (deltaabs >= touchDeltaTreshold)
		{
			// Example: deltas of -30 and -25 sum to -55, so this calls MoveBy(1).
			bsb.MoveBy(-lastDelta / deltaabs);
			lastDelta = 0;
		}
	}

	public void Start()
	{
		TouchManager.Instance.TouchInProgress += handleTouch;
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		TouchManager.Instance.TouchInProgress-=handleTouch;
	}

}

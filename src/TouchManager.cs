using System;
using UnityEngine;

/// <summary>
/// Raises TouchInProgress for each touch that moves in a frame.
/// </summary>
public class TouchManager : UnitySingleton<TouchManager>
{
	public class TouchEventArgs : EventArgs
	{
		public Touch touch;

		public TouchEventArgs(Touch touch)
		{
			this.touch = touch;
		}
	}

	public event EventHandler TouchInProgress;

	void Update()
	{
		foreach (Touch t in Input.touches)
		{
			if (t.phase == TouchPhase.Moved && TouchInProgress != null)
				TouchInProgress(this, new TouchEventArgs(t));
		}
	}
}

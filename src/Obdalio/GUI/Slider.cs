/*
 * Draws a horizontal or vertical Unity slider for val between min and max, and raises the change
 * listeners only when the drawn value differs from val.
 */
using UnityEngine;
using Obdalio.GUI;
using Obdalio.Util;

namespace Obdalio.GUI
{
	[System.Serializable]
	public class Slider : Element
	{
		public enum Direction { HORIZONTAL, VERTICAL };
		
		public Direction direction;
	
		public float min;
		public float val = 50.0f;
		public float max = 100.0f;
		
		public string style = "slider";
		public string thumbstyle = "sliderthumb";
		
		public string disabledStylePrefix = string.Empty;
		
		public Slider()
		{
			
		}
		
		public Slider(Slider e) : base(e)
		{
			direction = e.direction;
			min = e.min;
			val = e.val;
			max = e.max;
			style = e.style;
			thumbstyle = e.thumbstyle;
			disabledStylePrefix = e.disabledStylePrefix;
		}

		public override void OnDraw ()
		{
			float nv;
			switch(direction)
			{
				case Direction.VERTICAL:
					// The vertical slider takes its top value first, so max sits at the top. Style
					// names are built from prefix, direction and style: an enabled horizontal
					// slider uses horizontalslider and horizontalsliderthumb, while a disabled one
					// with prefix dis uses dishorizontalslider.
					nv = UnityEngine.GUI.VerticalSlider(ScreenUtil.Transform(ref dimension),
										   val, max, min,
										   (GUIStyle)((!disabled ? string.Empty : disabledStylePrefix) + "vertical" + style),
							 			   (GUIStyle)((!disabled ? string.Empty : disabledStylePrefix) + "vertical" + thumbstyle));
					break;
					
				case Direction.HORIZONTAL:
				default:
					nv = UnityEngine.GUI.HorizontalSlider(ScreenUtil.Transform(ref dimension),
											 val, min, max,
											 (GUIStyle)((!disabled ? string.Empty : disabledStylePrefix) + "horizontal" + style),
											 (GUIStyle)((!disabled ? string.Empty : disabledStylePrefix) + "horizontal" + thumbstyle));
					break;
			}
			
			// Exact comparison, so any thumb movement counts as a change.
			if(nv == val) return;
			else
			{
				val = nv;
				NotifyListeners();
			}
		}
		
		public override AView Clone()
		{
			return new Slider(this);
		}
	}
}

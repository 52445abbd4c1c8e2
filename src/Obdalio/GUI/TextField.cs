/*
 * Unity text field bound to val, with an optional length limit and a separate style when disabled;
 * edits raise the change listeners, and a typed newline raises Confirm instead.
 */
using UnityEngine;
using Obdalio.GUI;
using Obdalio.Util;

namespace Obdalio.GUI
{
	[System.Serializable]
	public class TextField : Element
	{
		public System.EventHandler Confirm;
		
		[AView.Modify]
		public string val;
	
		public int max;
		
		public string style = "textfield";
		
		public string disabledStyle = "box";
		
		private GUIStyle gui_style = new GUIStyle();
		private GUIStyle disabled_gui_style = new GUIStyle();
		
		public TextField()
		{
			
		}
		
		public TextField(TextField e) : base(e)
		{
			val = e.val;
			max = e.max;
			style = e.style;
			disabledStyle = e.disabledStyle;
		}
		
		public override void Init()
		{
			base.Init();
			
			// Styles are resolved here; before Init the fields hold blank styles.
			gui_style = TextField.SetupStyle(style);
			disabled_gui_style = TextField.SetupStyle(disabledStyle);
		}
		
		public override void OnDraw()
		{
			string nval;
			
			// A max of zero means no length limit.
			if(max == 0)
			{
				nval = UnityEngine.GUI.TextField(ScreenUtil.Transform(ref dimension),
									 val,
									 !disabled ? gui_style : disabled_gui_style);
			}
			else
			{
				nval = UnityEngine.GUI.TextField(ScreenUtil.Transform(ref dimension),
									 val, max,
									 !disabled ? gui_style : disabled_gui_style);
			}
			
			// In the pass where the newline is seen, only Confirm fires and nval is not copied
			// into val.
			if(Event.current.character == '\n')
			{
				NotifyListeners(ref Confirm);
			}
			else
			{
				if(nval == val) return;
				else
				{
					val = nval;
					NotifyListeners();
				}
			}
		}
		
		public override AView Clone()
		{
			return new TextField(this);
		}
	}
}

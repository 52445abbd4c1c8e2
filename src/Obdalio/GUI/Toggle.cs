/*
 * Checkbox element whose label passes through the optional AView.StringModification hook; it shows
 * the texture if one is set, otherwise the modified text, and notifies listeners when val flips.
 */
using UnityEngine;
using Obdalio.GUI;
using Obdalio.Util;

namespace Obdalio.GUI
{
	[System.Serializable]
	public class Toggle : Element
	{
		[SerializeField][AView.Modify]
		private string text;
		
		private string modText;
		
		public bool val;
		
		public string style = "toggle";
		
		public Toggle()
		{
			
		}

		public Toggle(Toggle e) : base(e)
		{
			// Goes through the Text setter so the modified display text is also built.
			Text = text = e.text;
			val = e.val;
			style = e.style;
		}
		
		public string Text
		{
			get
			{
				return text;
			}
			
			set
			{
				text = value;
				// modText is what gets drawn, so text must be set through this property for the
				// hook to apply.
				modText = AView.StringModification!=null?AView.StringModification(value):value;
			}
		}
		
		public override void Init()
		{
			base.Init();
			// Rebuilds modText from the serialized text, which is filled without the setter.
			Text = text;
		}
		
		public override void OnDraw()
		{
			bool nval;
		
			if(texture != null)
			{
				nval = UnityEngine.GUI.Toggle(ScreenUtil.Transform(ref dimension),
                          		  val, (Texture)texture, (GUIStyle)style);
			}
			else
			{
				nval = UnityEngine.GUI.Toggle(ScreenUtil.Transform(ref dimension),
                          		  val, modText, (GUIStyle)style);
			}
			
			if(nval == val) return;
			else
			{
				val = nval;
				NotifyListeners();
			}
		}
		
		public override AView Clone()
		{
			return new Toggle(this);
		}
	}
}

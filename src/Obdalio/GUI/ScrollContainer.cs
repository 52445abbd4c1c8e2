/*
 * Container that wraps its children in a Unity scroll view. PreDraw opens the view and PostDraw
 * closes it, so each PreDraw must be followed by its PostDraw. Sizes are in ratio units that
 * ScreenUtil turns into pixels. After each PreDraw, MaxScrollPosition holds how far the content
 * can scroll.
 */
using UnityEngine;
using Obdalio.GUI;
using Obdalio.Util;

namespace Obdalio.GUI
{
	[System.Serializable]
	public class ScrollContainer : Container
	{
		public string	horizontalScrollStyle;
		public string	verticalScrollStyle;
		public Vector2	scrollPosition;
		private Vector2 maxScrollPosition;
	
		public Rect innerDimension = new Rect(0, 0, 1, 1);
		private Rect scrollViewDimension = new Rect(0, 0, 1, 1);
		
		public ScrollContainer()
		{
			
		}
		
		public ScrollContainer(ScrollContainer c) : base(c)
		{
			innerDimension			= c.innerDimension;
			horizontalScrollStyle	= c.horizontalScrollStyle;
			verticalScrollStyle		= c.verticalScrollStyle;
			scrollPosition			= c.scrollPosition;
		}
		
		private void setMaxScrollPosition(Rect id, Rect od)
		{
			maxScrollPosition.x = id.width  - od.width;
			maxScrollPosition.y = id.height - od.height;
		}
		
		public Vector2 MaxScrollPosition
		{
			get
			{
				return maxScrollPosition;
			}
		}
		
		public override void PreDraw()
		{
			base.PreDraw();

			Rect innerDimT = ScreenUtil.Transform(ref innerDimension);
	
			// With both custom styles set, the content is narrowed by the fixedWidth of the skin's
			// custom style named like the vertical one; otherwise it is narrowed by the default
			// vertical scrollbar width plus one pixel.
			if(this.horizontalScrollStyle.Length > 0 && this.verticalScrollStyle.Length > 0)
			{
				foreach(GUIStyle style in UnityEngine.GUI.skin.customStyles)
				{
	
					if(style.name == this.verticalScrollStyle)
					{
						innerDimT.width -= style.fixedWidth;
					}

				}

				scrollPosition = UnityEngine.GUI.BeginScrollView(	ScreenUtil.Transform(ref scrollViewDimension),
				                                     	scrollPosition,
				                                     	innerDimT,
				                                     	(GUIStyle)horizontalScrollStyle,
				                                     	(GUIStyle)verticalScrollStyle);
			}
			else
			{
			
				innerDimT.width -= UnityEngine.GUI.skin.verticalScrollbar.fixedWidth + 1;
				scrollPosition = UnityEngine.GUI.BeginScrollView(ScreenUtil.Transform(ref scrollViewDimension), scrollPosition, innerDimT);
			}
	
 
            // Content size minus viewport size in pixels: content 1000 high in a view 400 high
            // gives 600; the value is negative when the content is smaller.
            setMaxScrollPosition(ScreenUtil.Transform(ref innerDimension),
								 ScreenUtil.Transform(ref scrollViewDimension));
		}
		
		public override void PostDraw()
		{
			UnityEngine.GUI.EndScrollView();
			
			base.PostDraw();
		}

		public override AView Clone()
		{
			return new ScrollContainer(this);
		}
	}
}

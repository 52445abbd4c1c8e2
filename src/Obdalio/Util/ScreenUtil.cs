/*
 * Converts layout in ratio units to screen pixels. Transform is the entry point: with useAsRatio
 * it scales by the screen size. Unless noStack is set, it first applies the ratio stack built by
 * PushRatio and PopRatio, which must be called in pairs. Width is derived from height and
 * force_aspect_ratio, so layouts keep a fixed shape across screens.
 */
using UnityEngine;

using System.Collections.Generic;

namespace Obdalio.Util
{
	public class ScreenUtil
	{
		public enum Axis
		{
			x, y
		}
		
		[System.Flags]
		public enum TransformOptions
		{
			none			= 0,
			useAsRatio		= (1 << 0),
            noStack			= (1 << 1)
		}
		
		public static TransformOptions transformOptions = TransformOptions.useAsRatio;
		
		/// <summary>
		/// Size of the ratio space; the default 1 by 1 maps 1.0 to the full width or height.
		/// </summary>
		public static Rect ratioBase = new Rect(0, 0, 1, 1);
		
		public static Stack<Rect> ratioStack = new Stack<Rect>();
		public static Rect transformRatio = new Rect(0, 0, 1, 1);
		
		/// <summary>
		/// Set to zero to use the real screen width.
		/// </summary>
		public static float force_aspect_ratio = (1024.0f / 768.0f) * 1.0f;
		
		public static void PushRatio(ref Rect r)
		{
			ratioStack.Push(r);
         
			transformRatio = mulRatio(ref transformRatio, ref r);
		}
		
		public static void PopRatio()
		{
			// Popping an empty stack throws InvalidOperationException.
			Rect r = ratioStack.Pop();
         
			transformRatio = divRatio(ref transformRatio, ref r);
		}
		
		/// <summary>
		/// Uses only a's size: r's position and size are scaled by a's width and height, so a stack
		/// ratio (0,0,0.5,0.5) and a rect (0.2,0.2,0.4,0.4) give (0.1,0.1,0.2,0.2).
		/// </summary>
		private static Rect mulRatio(ref Rect a, ref Rect b)
		{
			return new Rect(b.x * a.width, b.y * a.height, a.width * b.width, a.height * b.height);
		}
		
		private static Rect divRatio(ref Rect a, ref Rect b)
		{
			return new Rect(b.x / a.width, b.y / a.height, a.width / b.width, a.height / b.height);
		}
		
		private static Vector2 mulRatio(ref Rect a, ref Vector2 b)
		{
			return new Vector2(b.x * a.width, b.y * a.height);
		}
		
		private static Vector2 divRatio(ref Rect a, ref Vector2 b)
		{
			return new Vector2(b.x / a.width, b.y / a.height);
		}
		
		public static Rect Transform(ref Rect rect)
		{
			if((transformOptions & TransformOptions.useAsRatio) != TransformOptions.none)
			{
				if ((transformOptions & TransformOptions.noStack) == TransformOptions.none
					&& ratioStack.Count > 0)
				{
					Rect r = mulRatio(ref transformRatio, ref rect);
					return ratioToPixel(ref r);
				}
				else
				{
					return ratioToPixel(ref rect);
				}
			}
			else
			{
				return rect;
			}
		}
		
		public static Vector2 Transform(ref Vector2 vec)
		{
			// As in the Rect overload, noStack only skips the stack.
			if((transformOptions & TransformOptions.useAsRatio) != TransformOptions.none)
			{
				if ((transformOptions & TransformOptions.noStack) == TransformOptions.none
					&& ratioStack.Count > 0)
				{
					Vector2 v = mulRatio(ref transformRatio, ref vec);
					return ratioToPixel(ref v);
				}
				else
				{
					return ratioToPixel(ref vec);
				}
			}
			else
			{
				return vec;
			}
		}
		
		private static int screen_width
		{
			get
			{
				if(force_aspect_ratio == 0.0f) return Screen.width;
				
				// A 600 pixel high screen gives 800, whatever the real width.
				return (int)(Screen.height * force_aspect_ratio);
			}
		}

		private static int screen_height
		{
			get
			{
				return Screen.height;
			}
		}
		
		public static Vector2 center
		{
			get
			{
				// Uses the real screen size, not the forced aspect width.
				return new Vector2(Screen.width * 0.5f, Screen.height * 0.5f);
			}
		}
 
		public static float ratioToPixel(Axis a, float ratio)
		{
			switch(a)
			{
				case Axis.x:
					return ratio * screen_width / ratioBase.width;
				
				case Axis.y:
					return ratio * screen_height / ratioBase.height;
			}
			
			// Only reached for an Axis value other than x and y.
			return 0.0f;
		}
 
		public static Rect ratioToPixel(float x, float y, float w, float h)
		{
			return new Rect(x * screen_width / ratioBase.width,
							y * screen_height / ratioBase.height,
							w * screen_width / ratioBase.width,
							h * screen_height / ratioBase.height);
		}
		
		public static Rect ratioToPixel(ref Rect r)
		{
			// With a 768 pixel high screen and a 1 by 1 ratioBase, (0.5,0.5,0.25,0.25) becomes
			// (512,384,256,192).
			return new Rect(r.x * screen_width / ratioBase.width,
							r.y * screen_height / ratioBase.height,
							r.width * screen_width / ratioBase.width,
							r.height * screen_height / ratioBase.height);
		}
 
		public static Vector2 ratioToPixel(ref Vector2 v)
		{
			return new Vector2(v.x * screen_width / ratioBase.width, v.y * screen_height / ratioBase.height);
		}
	}
	
}

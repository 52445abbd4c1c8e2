using System;
using UnityEngine;

namespace Obdalio
{
	/// <summary>
	/// Anything a presenter draws: its rect as a fraction of its container, color, style name and
	/// the Change event its listeners hear.
	/// </summary>
	[Serializable]
	public abstract class AView
	{
		/// <summary>
		/// Marks a field whose text is shown through StringModification.
		/// </summary>
		[AttributeUsage(AttributeTargets.Field)]
		public class ModifyAttribute : Attribute { }

		/// <summary>
		/// Marks a view field that the presenter neither initialises nor draws.
		/// </summary>
		[AttributeUsage(AttributeTargets.Field)]
		public class ExcludeAttribute : Attribute { }

		public delegate string StringModificationDelegate(string s);
		public delegate Font MapFontDelegate(Font f);

		public static StringModificationDelegate StringModification;
		public static MapFontDelegate MapFont;

		public Rect dimension = new Rect(0, 0, 1, 1);
		public Color color = Color.white;
		public string style = string.Empty;
		public bool disabled;
		public Texture texture;
		[SerializeField]
		private bool hidden;

		public EventHandler Change;

		private Color color_before;

		public AView()
		{
		}

		public AView(AView v)
		{
			dimension = v.dimension;
			color = v.color;
			style = v.style;
			disabled = v.disabled;
			texture = v.texture;
			hidden = v.hidden;
		}

		public bool Hidden
		{
			get { return hidden; }
			set { hidden = value; }
		}

		public static string Modified(string s)
		{
			return StringModification != null ? StringModification(s) : s;
		}

		public void NotifyListeners()
		{
			NotifyListeners(ref Change);
		}

		public void NotifyListeners(ref EventHandler handler)
		{
			if (handler != null)
				handler(this, EventArgs.Empty);
		}

		public virtual void Init()
		{
		}

		public abstract AView Clone();

		public virtual void PreDraw()
		{
			color_before = UnityEngine.GUI.color;
			UnityEngine.GUI.color = new Color(color_before.r * color.r, color_before.g * color.g, color_before.b * color.b, color_before.a * color.a);
		}

		public virtual void OnDraw()
		{
		}

		public virtual void PostDraw()
		{
			UnityEngine.GUI.color = color_before;
		}

		public void Draw()
		{
			if (hidden)
				return;
			PreDraw();
			OnDraw();
			PostDraw();
		}
	}
}

using System;
using UnityEngine;
using Obdalio.Util;

namespace Obdalio.GUI
{
	/// <summary>
	/// A view drawn with a style of the skin, looked up by its style name.
	/// </summary>
	[Serializable]
	public class Element : AView
	{
		public Vector2 scale = new Vector2(1, 1);

		protected GUIStyle gui_style = new GUIStyle();

		public Element()
		{
		}

		public Element(Element e) : base(e)
		{
			scale = e.scale;
		}

		/// <summary>
		/// A copy of the skin's style of that name, or a plain new style where the skin has none.
		/// </summary>
		public static GUIStyle SetupStyle(string name)
		{
			GUISkin skin = App.Instance.skin != null ? App.Instance.skin : UnityEngine.GUI.skin;
			GUIStyle found = skin != null ? skin.FindStyle(name) : null;
			GUIStyle result = found != null ? new GUIStyle(found) : new GUIStyle { name = name };
			if (result.font != null && MapFont != null)
				result.font = MapFont(result.font);
			return result;
		}

		public override void Init()
		{
			base.Init();
			reload_styles();
		}

		/// <summary>
		/// Looks the style up again, after its name changed.
		/// </summary>
		public void reload_styles()
		{
			gui_style = SetupStyle(style);
		}

		/// <summary>
		/// The rect on the screen, with the element's scale applied to its size.
		/// </summary>
		protected Rect ScreenRect()
		{
			Rect r = ScreenUtil.Transform(ref dimension);
			return new Rect(r.x, r.y, r.width * scale.x, r.height * scale.y);
		}

		public override AView Clone()
		{
			return new Element(this);
		}
	}

	[Serializable]
	public class Label : Element
	{
		[SerializeField][AView.Modify]
		private string text = string.Empty;

		/// <summary>
		/// The text as shown, through StringModification.
		/// </summary>
		protected string modText;

		public Label()
		{
		}

		public Label(Label e) : base(e)
		{
			Text = e.text;
		}

		public string Text
		{
			get { return text; }
			set
			{
				text = value;
				modText = Modified(value);
			}
		}

		public override void Init()
		{
			base.Init();
			Text = text;
		}

		public override void OnDraw()
		{
			if (texture != null)
				UnityEngine.GUI.Label(ScreenRect(), texture, gui_style);
			else
				UnityEngine.GUI.Label(ScreenRect(), modText, gui_style);
		}

		public override AView Clone()
		{
			return new Label(this);
		}
	}

	[Serializable]
	public class Box : Element
	{
		public Box()
		{
		}

		public Box(Box e) : base(e)
		{
		}

		public override void OnDraw()
		{
			if (texture != null)
				UnityEngine.GUI.Box(ScreenRect(), texture, gui_style);
			else
				UnityEngine.GUI.Box(ScreenRect(), string.Empty, gui_style);
		}

		public override AView Clone()
		{
			return new Box(this);
		}
	}

	/// <summary>
	/// A press raises Down, a release Up, each also Change; Active is true while it is held. A
	/// disabled button draws in its disabled style and raises nothing.
	/// </summary>
	[Serializable]
	public class Button : Label
	{
		public string disabledStyle = string.Empty;

		public EventHandler Up;
		public EventHandler Down;

		private bool active;

		private GUIStyle disabled_gui_style = new GUIStyle();

		public Button()
		{
		}

		public Button(Button e) : base(e)
		{
			disabledStyle = e.disabledStyle;
		}

		public bool Active
		{
			get { return active; }
		}

		public override void Init()
		{
			base.Init();
			disabled_gui_style = SetupStyle(disabledStyle);
		}

		public override void OnDraw()
		{
			if (disabled)
			{
				active = false;
				if (texture != null)
					UnityEngine.GUI.Box(ScreenRect(), texture, disabled_gui_style);
				else
					UnityEngine.GUI.Box(ScreenRect(), modText, disabled_gui_style);
				return;
			}

			bool held = texture != null
				? UnityEngine.GUI.RepeatButton(ScreenRect(), texture, gui_style)
				: UnityEngine.GUI.RepeatButton(ScreenRect(), modText, gui_style);

			if (held && !active)
			{
				active = true;
				NotifyListeners(ref Down);
				NotifyListeners();
			}
			else if (!held && active)
			{
				active = false;
				NotifyListeners(ref Up);
				NotifyListeners();
			}
		}

		public override AView Clone()
		{
			return new Button(this);
		}
	}

	/// <summary>
	/// Progress kept within 0 and 1; a change raises Change.
	/// </summary>
	[Serializable]
	public class ProgressBar : Element
	{
		[SerializeField]
		private float progress;

		public ProgressBar()
		{
		}

		public ProgressBar(ProgressBar e) : base(e)
		{
			progress = e.progress;
		}

		public float Progress
		{
			get { return progress; }
			set
			{
				float p = Mathf.Clamp01(value);
				if (p == progress)
					return;
				progress = p;
				NotifyListeners();
			}
		}

		public override void OnDraw()
		{
			Rect r = ScreenRect();
			UnityEngine.GUI.Box(r, Mathf.RoundToInt(progress * 100) + "%", gui_style);
		}

		public override AView Clone()
		{
			return new ProgressBar(this);
		}
	}
}

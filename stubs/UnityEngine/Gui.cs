// Stand-in for the engine (UnityEngine): immediate-mode GUI. Nothing is drawn: every label, box and
// control is recorded with its text and screen rect, and controls answer the host's mouse and typing.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	[Serializable]
	public class GUIStyleState
	{
		public Texture2D background;
	}

	[Serializable]
	public class GUIStyle
	{
		public string name = string.Empty;
		public GUIStyleState normal = new GUIStyleState();
		public Font font;
		public int fontSize;
		public float fixedWidth, fixedHeight;

		public GUIStyle() { }
		public GUIStyle(GUIStyle other)
		{
			name = other.name; normal = other.normal; font = other.font; fontSize = other.fontSize; fixedWidth = other.fixedWidth;
			fixedHeight = other.fixedHeight;
		}

		/// <summary>About the size of the text at an average glyph size.</summary>
		public Vector2 CalcSize(GUIContent content)
		{
			float size = fontSize > 0 ? fontSize : 16;
			return new Vector2((content.text ?? string.Empty).Length * size * 0.6f, size * 1.25f);
		}

		public static implicit operator GUIStyle(string name)
		{
			GUIStyle s = GUI.skin == null ? null : GUI.skin.FindStyle(name);
			return s ?? new GUIStyle { name = name };
		}

		public static GUIStyle none { get { return new GUIStyle(); } }
	}

	public class GUIContent
	{
		public string text = string.Empty;
		public Texture image;
		public GUIContent() { }
		public GUIContent(string text) { this.text = text; }
		public GUIContent(Texture image) { this.image = image; }
	}

	public class GUISkin : Object
	{
		public Font font;
		public GUIStyle box = "box", label = "label", button = "button", textField = "textfield", toggle = "toggle",
			horizontalSlider = "horizontalslider", horizontalSliderThumb = "horizontalsliderthumb",
			verticalSlider = "verticalslider", verticalSliderThumb = "verticalsliderthumb",
			horizontalScrollbar = "horizontalscrollbar", verticalScrollbar = "verticalscrollbar";
		public GUIStyle[] customStyles = new GUIStyle[0];

		public GUIStyle FindStyle(string name)
		{
			foreach (GUIStyle s in new[] { box, label, button, textField, toggle, horizontalSlider, horizontalSliderThumb,
				verticalSlider, verticalSliderThumb, horizontalScrollbar, verticalScrollbar }.Concat(customStyles))
				if (s != null && string.Equals(s.name, name, StringComparison.OrdinalIgnoreCase)) return s;
			return null;
		}
	}

	public class Event
	{
		public char character;
		public Vector2 mousePosition { get { return new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y); } }
		public static Event current = new Event();
	}

	public static class GUIUtility
	{
		public static void RotateAroundPivot(float angle, Vector2 pivot) { }
	}

	public static class GUI
	{
		/// <summary>Stand-in only: one thing drawn, with its rect on the screen.</summary>
		public class Drawn
		{
			public string kind, text;
			public Rect rect;
			public int index;
			internal bool Same(Drawn d) { return d.kind == kind && d.text == text && d.rect.Equals(rect) && d.index == index; }
			public override string ToString() { return "[" + kind + "] " + text; }
		}

		static List<Drawn> frame = new List<Drawn>();
		static readonly Stack<Vector2> offsets = new Stack<Vector2>();
		static Vector2 offset;
		/// <summary>Stand-in only: what the last whole frame drew, in order.</summary>
		public static List<Drawn> drawn = new List<Drawn>();
		/// <summary>Stand-in only: text the host typed; the next text field drawn takes it.</summary>
		public static string typed;
		/// <summary>Stand-in only: the control the host clicks; while set, no other control takes the mouse.</summary>
		public static Drawn target;

		public static GUISkin skin;
		public static Color color = Color.white, backgroundColor = Color.white;
		public static int depth;

		internal static void Reset() { target = null; frame = new List<Drawn>(); drawn = new List<Drawn>(); offsets.Clear(); offset = Vector2.zero; typed = null; skin = null; }
		internal static void BeginFrame() { frame = new List<Drawn>(); offsets.Clear(); offset = Vector2.zero; color = Color.white; depth = 0; }
		internal static void EndFrame() { drawn = frame; }

		static Rect Place(Rect r) { return new Rect(r.x + offset.x, r.y + offset.y, r.width, r.height); }
		static Drawn Record(string kind, Rect r, string text)
		{
			Drawn d = new Drawn { kind = kind, text = text ?? string.Empty, rect = Place(r) };
			d.index = frame.Count(x => x.kind == d.kind && x.text == d.text && x.rect.Equals(d.rect));
			if (color.a > 0) frame.Add(d);
			return d;
		}
		static bool Over(Drawn d)
		{
			return color.a > 0 && d.rect.Contains(Event.current.mousePosition) && (target == null || target.Same(d));
		}

		public static void Label(Rect r, string text) { Record("Label", r, text); }
		public static void Label(Rect r, string text, GUIStyle style) { Record("Label", r, text); }
		public static void Label(Rect r, Texture image, GUIStyle style) { Record("Label", r, image == null ? string.Empty : image.name); }
		public static void Label(Rect r, GUIContent content, GUIStyle style) { Record("Label", r, content.text); }
		public static void Box(Rect r, string text) { Record("Box", r, text); }
		public static void Box(Rect r, string text, GUIStyle style) { Record("Box", r, text); }
		public static void Box(Rect r, Texture image, GUIStyle style) { Record("Box", r, image == null ? string.Empty : image.name); }
		public static void Box(Rect r, GUIContent content, GUIStyle style) { Record("Box", r, content.text); }

		/// <summary>True in the frame the mouse button is released over it.</summary>
		public static bool Button(Rect r, string text) { return Button(r, text, GUIStyle.none); }
		public static bool Button(Rect r, string text, GUIStyle style) { return Over(Record("Button", r, text)) && Input.GetMouseButtonUp(0); }
		public static bool Button(Rect r, Texture image, GUIStyle style) { return Button(r, image == null ? string.Empty : image.name, style); }
		public static bool Button(Rect r, GUIContent content, GUIStyle style) { return Button(r, content.text, style); }

		/// <summary>True while the mouse button is held over it.</summary>
		public static bool RepeatButton(Rect r, string text, GUIStyle style) { return Over(Record("Button", r, text)) && Input.GetMouseButton(0); }
		public static bool RepeatButton(Rect r, Texture image, GUIStyle style) { return RepeatButton(r, image == null ? string.Empty : image.name, style); }
		public static bool RepeatButton(Rect r, GUIContent content, GUIStyle style) { return RepeatButton(r, content.text, style); }

		public static bool Toggle(Rect r, bool value, string text, GUIStyle style)
		{
			return Over(Record("Toggle", r, text + (value ? " [x]" : " [ ]"))) && Input.GetMouseButtonUp(0) ? !value : value;
		}
		public static bool Toggle(Rect r, bool value, Texture image, GUIStyle style) { return Toggle(r, value, image == null ? string.Empty : image.name, style); }

		public static string TextField(Rect r, string text, GUIStyle style) { return TextField(r, text, 0, style); }
		public static string TextField(Rect r, string text, int max, GUIStyle style)
		{
			if (typed != null) { text = typed; typed = null; }
			if (max > 0 && text != null && text.Length > max) text = text.Substring(0, max);
			Record("TextField", r, text);
			return text;
		}

		public static float HorizontalSlider(Rect r, float value, float left, float right, GUIStyle slider, GUIStyle thumb) { Record("Slider", r, value.ToString("0.##")); return value; }
		public static float VerticalSlider(Rect r, float value, float top, float bottom, GUIStyle slider, GUIStyle thumb) { Record("Slider", r, value.ToString("0.##")); return value; }

		public static void BeginGroup(Rect r) { BeginGroup(r, GUIStyle.none); }
		public static void BeginGroup(Rect r, GUIStyle style) { offsets.Push(offset); offset = new Vector2(offset.x + r.x, offset.y + r.y); }
		public static void EndGroup() { offset = offsets.Pop(); }

		public static Vector2 BeginScrollView(Rect position, Vector2 scroll, Rect view) { return BeginScrollView(position, scroll, view, false, false); }
		public static Vector2 BeginScrollView(Rect position, Vector2 scroll, Rect view, bool h, bool v) { return BeginScrollView(position, scroll, view, GUIStyle.none, GUIStyle.none); }
		public static Vector2 BeginScrollView(Rect position, Vector2 scroll, Rect view, GUIStyle h, GUIStyle v)
		{
			offsets.Push(offset);
			offset = new Vector2(offset.x + position.x - scroll.x, offset.y + position.y - scroll.y);
			return scroll;
		}
		public static void EndScrollView() { offset = offsets.Pop(); }
	}
}

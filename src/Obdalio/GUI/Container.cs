using System;
using System.Collections.Generic;
using UnityEngine;
using Obdalio.Util;

namespace Obdalio.GUI
{
	/// <summary>
	/// A group whose children are its view fields, drawn inside its rect: their rects are fractions
	/// of it. A child's Change is relayed with the child as sender.
	/// </summary>
	[Serializable]
	public class Container : Element
	{
		private List<AView> children = new List<AView>();

		public Container()
		{
		}

		public Container(Container c) : base(c)
		{
		}

		protected virtual IEnumerable<AView> Children
		{
			get { return APresenter.ViewFields(this); }
		}

		/// <summary>
		/// The children are taken once Init runs; a grid runs it again after its rows change.
		/// </summary>
		public override void Init()
		{
			base.Init();
			children = new List<AView>(Children);
			foreach (AView child in children)
			{
				child.Init();
				child.Change += Relay;
			}
		}

		private void Relay(object sender, EventArgs args)
		{
			if (Change != null)
				Change(sender, args);
		}

		public override void PreDraw()
		{
			base.PreDraw();
			// The group offsets the children by this rect's place; the pushed ratio scales their
			// rects by its size.
			UnityEngine.GUI.BeginGroup(ScreenUtil.Transform(ref dimension));
			ScreenUtil.PushRatio(ref dimension);
		}

		public override void OnDraw()
		{
			foreach (AView child in children)
				child.Draw();
		}

		public override void PostDraw()
		{
			ScreenUtil.PopRatio();
			UnityEngine.GUI.EndGroup();
			base.PostDraw();
		}

		public override AView Clone()
		{
			return new Container(this);
		}
	}

	/// <summary>
	/// A container of rows clones of its prototype, one row each, handed to initElementAction
	/// before they are initialised.
	/// </summary>
	[Serializable]
	public class Grid : Container
	{
		public delegate void InitElementAction(int i, ref Element e);

		[AView.Exclude]
		public Element Prototype;

		public InitElementAction initElementAction;

		public int rows;

		public List<Element> elements = new List<Element>();

		public Grid()
		{
		}

		public Grid(Grid g) : base(g)
		{
			Prototype = g.Prototype;
			rows = g.rows;
		}

		protected override IEnumerable<AView> Children
		{
			get { return elements; }
		}

		public override void Init()
		{
			if (Prototype != null)
			{
				for (int i = 0; i < rows; i++)
				{
					Element e = (Element)Prototype.Clone();
					e.dimension = new Rect(0, (float)i / rows, 1, 1.0f / rows);
					if (initElementAction != null)
						initElementAction(i, ref e);
					elements.Add(e);
				}
			}
			base.Init();
		}

		public override AView Clone()
		{
			return new Grid(this);
		}
	}
}

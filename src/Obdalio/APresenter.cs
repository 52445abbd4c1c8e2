using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Obdalio
{
	/// <summary>
	/// A behaviour that draws its view fields. Live presenters are kept in a registry in the order
	/// they woke; views are set up on the first OnGUI of the enabled presenter.
	/// </summary>
	public abstract class APresenter : MonoBehaviour
	{
		public static SortedDictionary<int, APresenter> registry = new SortedDictionary<int, APresenter>();
		private static int next_id = 0;

		public int id;
		protected bool initialized = false;
		private List<AView> views_;

		/// <summary>
		/// The presenter's fields of view type, base class fields first, without those marked
		/// Exclude.
		/// </summary>
		protected List<AView> views
		{
			get
			{
				if (views_ == null)
					views_ = ViewFields(this);
				return views_;
			}
		}

		public static List<AView> ViewFields(object owner)
		{
			List<AView> result = new List<AView>();
			List<Type> types = new List<Type>();
			for (Type t = owner.GetType(); t != null && t != typeof(object); t = t.BaseType)
				types.Insert(0, t);
			foreach (Type t in types)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					AView view = f.GetValue(owner) as AView;
					if (view != null && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && !f.IsDefined(typeof(AView.ExcludeAttribute), true))
						result.Add(view);
				}
			return result;
		}

		public virtual void Awake()
		{
			id = ++next_id;
			registry[id] = this;
		}

		public virtual void OnDestroy()
		{
			registry.Remove(id);
		}

		protected virtual void Init()
		{
			initialized = true;
			foreach (AView view in views)
				view.Init();
		}

		public virtual void OnGUI()
		{
			if (!initialized)
				Init();
			UnityEngine.GUI.skin = App.Instance.skin;
			foreach (AView view in views)
				view.Draw();
		}
	}
}

using UnityEngine;

namespace Obdalio
{
	/// <summary>
	/// The application: its modules and the skin the GUI draws with.
	/// </summary>
	public class App
	{
		private static App instance;

		public static App Instance
		{
			get
			{
				if (instance == null)
					instance = new App();
				return instance;
			}
		}

		public Modules.Menu.Module Menu;

		/// <summary>
		/// Null until Init, which scene contexts check for.
		/// </summary>
		public Modules.Scene.Module Scene;

		public GUISkin skin;

		public void Init()
		{
			Menu = new Modules.Menu.Module();
			Scene = new Modules.Scene.Module();
			Menu.Init();
			Scene.Init();
		}
	}

	public abstract class AModule : IModule
	{
		public abstract string Name();
		public abstract void Init();
	}
}

/*
 * Routes request strings to controllers. Each AController exposes a regex Path. Module.Execute
 * runs every controller whose Path matches the whole request, passing the captured groups followed
 * by the caller's arguments.
 */
using System.Collections.Generic;

namespace Obdalio.Modules.Menu
{
	using UnityEngine;
	using Obdalio;

	[System.Serializable]
	public abstract class AController
	{
		public abstract string Path {get;}
		
		public abstract ExecutionResult Execute(params object[] args);
		
		public abstract void Init();
	}
	
	[System.Serializable]
	public class Module : AModule
	{
		protected List<AController> controllers;
		
		public Module()
		{
			controllers = new List<AController>();
		}
		
		public override string Name()
		{
			return "menu";
		}

		public List<AController> Controllers
		{
			get
			{
				return controllers;
			}
			
			set
			{
				controllers = value;
			}
		}
		
		public override void Init()
		{
			// Only controllers already added get Init; controllers added later are not initialized
			// here.
			foreach(AController c in controllers)
				c.Init();
		}
		
		public Module Add(AController c)
		{
			controllers.Add(c);
			return this;
		}
		
		public ExecutionResult Execute(string request, params object[] args)
		{
			ExecutionResult result = ExecutionResult.NotFound;
			
			foreach(AController c in controllers)
			{
				string[] rargs = PathRouter.match(request, c.Path);
				
				if (rargs == null) continue;
				
				List<object> a = new List<object>(rargs);
				a.AddRange(args);
				
				// Every match runs and overwrites result, so the last matching controller's result
				// is returned, always with Found set. For example, test/22/view against MC1 calls
				// Execute with 22 and view.
				result = ExecutionResult.Found | c.Execute(a.ToArray());
			}
			
			if((result & ExecutionResult.Found) == 0)
			{
				Singleton<Platform>.Instance.LogWarning("No controller found that matches \""+request+"\"");
				Singleton<Platform>.Instance.LogWarning("available URIs are:");
				
				foreach(AController c in controllers)
				{
					Singleton<Platform>.Instance.LogWarning(c.Path+"  "+c.GetType().ToString());
				}
			}
			
			return result;
		}
	}
	
	public static class AppExtMenu
	{
		/// <summary>
		/// Returns the singleton's menu module, not one read from the app argument.
		/// </summary>
		public static Module MenuExtTest(this App app)
		{
			return App.Instance.Menu;
		}
	}
}

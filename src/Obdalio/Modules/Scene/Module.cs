/*
 * Loads scenes one at a time. Load records the level, callback and arguments and starts an async
 * load. OnLevelWasLoaded, forwarded by Context, runs the callback once that level arrives.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
 
namespace Obdalio.Modules.Scene
{
	using Obdalio;
	
	public class Module : AModule
	{
		public delegate void OnPreLoadLevelDelegate(string level, AsyncOperation asop);
		public static OnPreLoadLevelDelegate OnPreLoadLevel;
	
		private State currentState;
		private KeyValuePair<string, Func<object[], bool>> current;
		private object[] currentArgs;
		
		public Module()
		{ 
			
		}
		
		public State CurrentState
		{
			get
			{
				return currentState;
			}
		}
		
		public override string Name()
		{
			return "scene";
		}
		
		public override void Init()
		{
			
		}

		public bool Load(string level, Func<object[], bool> callback, object[] args)
		{
			// While a load is in progress, new requests are refused with false.
			if (currentState == State.loading) {
				return false;
			}
			
			// Asking again for the current level skips loading and returns the callback's result
			// directly.
			if (current.Key == level) {
				return callback(args);
			}
			
			current = new KeyValuePair<string, Func<object[], bool>>(level, callback);
			currentArgs = args;
			currentState = State.loading;
			AsyncOperation asop = Application.LoadLevelAsync (level);

			if(OnPreLoadLevel != null)
			{
				OnPreLoadLevel(level, asop);
			}
			
			return false;
		}
		
		public void OnLevelWasLoaded(int level)
		{
			// Scenes not requested through Load are logged and leave the state unchanged.
			if(Application.loadedLevelName != current.Key)
			{
				Singleton<Platform>.Instance.LogWarning("Unknown scene loaded: "+Application.loadedLevelName);
				return;
			}

			currentState = State.running;
			current.Value(currentArgs!=null?currentArgs:(new object[]{}));
		}
	}

}

/*
 * Routes level paths to the Level scene and configures the shared LevelBehaviour by mode. Story
 * and custom set the level to load, survival clears it, and complete hands the last story level on
 * to the story route.
 */
using Obdalio;
using Obdalio.Modules.Scene;
using UnityEngine;

public class LevelSceneController : MenuController
{
    /// <summary>
    /// This is kept on the controller between scene loads, so a later complete call knows which
    /// story level finished.
    /// </summary>
    private Models.Chapter.Level currentStoryLevel;
	public override string Path { get { return "/level/((survival)|(complete)|(story)|(custom)/([ A-Za-z0-9/_]+))"; } }
	public override string Scene { get { return "Level"; } }
	
	public override bool OnSceneLoaded(object[] args)
	{
		int i = 0;
		foreach (var arg in args) UnityHelpers.updateStats(arg.GetType().FullName + " " + arg.ToString(), "Argument " + i++);

		LevelBehaviour level = LevelBehaviour.instance;
		var mode = (string)args[1];
		switch (mode)
		{
		case "story":
			// Story and custom need a third argument; without it they fall through to the error
			// case.
			if (args.Length < 3) goto default;
			currentStoryLevel = (Models.Chapter.Level)args[2];
			level.level_name = currentStoryLevel.path;
			break;

		case "custom":
			if (args.Length <3) goto default;
			var custompath = (string)args[2];
			level.level_name = custompath;
			break;

		case "complete":
			if (currentStoryLevel != null)
				App.Instance.Menu.Execute("/story/completed", currentStoryLevel);
			else
				UnityHelpers.updateStats("Don't know what to do :(", "Warning");
			break;

		case "survival":
            Singleton<Platform>.Instance.Log("Entering survival Mode!");
			level.level_name = string.Empty;
			break;

		default:
            Singleton<Platform>.Instance.Log("Could not resolve Level");
			UnityHelpers.updateStats("Could not resolve Level", "Fatal Error");
			break;
		}

		return true;
	}

	public override void Init()
	{
	}
}

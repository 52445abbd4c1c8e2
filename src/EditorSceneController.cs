/*
 * Routes editor paths to the Editor scene. It stores the command, the level name and, for new
 * levels, the parsed city in static fields, which outlive the scene change.
 */
using UnityEngine;
using System;
using Models;

public class EditorSceneController : Obdalio.Modules.Scene.MenuController
{
    public static Models.Level.eCity city;

    public static string command = string.Empty, level_name = string.Empty;

	public override string Path { get { return "/editor/((new)/([ A-Za-z0-9/_]+)/([A-Z_]+)|(load)/([ A-Za-z0-9/_]+))"; } }
	public override string Scene { get { return "Editor"; } }

	public override bool OnSceneLoaded(object[] args)
	{
		int i = 0;
		foreach (string arg in args)
			UnityHelpers.updateStats(arg, "Argument " + i++);

        command = (string)args[1];
        level_name = (string)args[2];
        if (command == "new")
            city = (Level.eCity)Enum.Parse(typeof(Level.eCity), (string)args[3]);

		return true;
	}

	public override void Init()
	{
	}
}

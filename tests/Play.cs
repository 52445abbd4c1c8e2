using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A run of the game through the host, with a fresh data folder and the log it writes.
/// </summary>
public sealed class Play
{
	public readonly string data = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
	public readonly List<string> log = new List<string>();

	public Play(RuntimePlatform platform = RuntimePlatform.LinuxPlayer, bool editor = false, SystemLanguage language = SystemLanguage.English)
	{
		Debug.output = log.Add;
		Game.Start(data, platform, editor, language);
	}

	/// <summary>Starts the player again on the same data, as a restart of the program.</summary>
	public void Restart(RuntimePlatform platform = RuntimePlatform.LinuxPlayer)
	{
		Game.Start(data, platform);
	}

	/// <summary>Runs host commands, one a line; fails on a command that names nothing.</summary>
	public string Do(params string[] lines)
	{
		string output = string.Empty;
		foreach (string line in lines)
		{
			string said = Game.Command(line);
			Assert.False(said.StartsWith("nothing") || said.StartsWith("unknown"), said);
			output += said;
		}
		return output;
	}

	public string Screen() { return Game.Command("screen"); }

	public List<string> Drawn() { return GUI.drawn.Select(d => d.text).Where(t => t.Length > 0).ToList(); }

	public string Scene { get { return Application.loadedLevelName; } }

	public void NoExceptions() { Assert.Empty(Engine.exceptions.Select(e => e.ToString())); }

	public static GameObject Find(string prefix)
	{
		return Engine.Objects().FirstOrDefault(g => g.name.StartsWith(prefix, StringComparison.Ordinal));
	}

	/// <summary>Clicks the world where the object is drawn (or where it is, when it draws nothing).</summary>
	public void ClickOn(GameObject g, bool right = false)
	{
		Renderer r = g.GetComponentInChildren<Renderer>();
		Vector3 p = r != null ? r.bounds.center : g.transform.position;
		Game.ClickWorld(p.x, p.y, right);
	}

	/// <summary>Clicks the piece of the editor's palette with that name.</summary>
	public void ClickPalette(string name)
	{
		Do("frames 60");
		ClickOn(Engine.Objects().First(g => g.name == name && g.transform.parent != null && g.transform.parent.name == "Prefab Visualisations"));
	}
}
